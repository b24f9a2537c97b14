using Outset;
using UnityEngine;

/// <summary>
/// Completes once every wave has spawned and no spawned bot is left alive.
/// </summary>
public class TaskKillAll : Task
{
    public override bool IsComplete
    {
        get { return data != null && TaskLevel.Instance != null && TaskLevel.Instance.IsFinishSpawn && TaskLevel.Instance.AlivedBots == 0; }
    }
}
