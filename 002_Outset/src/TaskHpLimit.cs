using Outset;
using UnityEngine;

/// <summary>
/// Completes once the player's hit points fall below param1 percent; meant as a fail row (ctype 2).
/// </summary>
public class TaskHpLimit : Task
{
    public override bool IsComplete
    {
        get
        {
            ActionController player = ActorManager.Instance.LocalPlayer;
            return data != null && player != null && player.HpPercent * 100f < data.param1;
        }
    }
}
