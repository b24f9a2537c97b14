using Outset;
using UnityEngine;

/// <summary>
/// Completes when the battle rank reaches param1 (1 B, 2 A, 3 S, 4 SS, 5 SSS).
/// </summary>
public class TaskBattleRank : Task
{
    public override bool IsComplete
    {
        get { return data != null && _count >= data.param1; }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onRanklevel += this.OnRanklevel;
    }

    public void OnRanklevel(TaskEventData eventData)
    {
        TaskEventRankLevel rank = eventData as TaskEventRankLevel;
        if (rank != null && rank.Ranklevel > _count)
        {
            _count = rank.Ranklevel;
        }
    }
}
