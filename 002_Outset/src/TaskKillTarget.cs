/*
 * Kill-count task: counts kills of pawns whose config tag equals data.param1 and completes once
 * the count reaches data.param2. Register hooks task start, which resets the count, and kill
 * events.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskKillTarget : Task
{
    public TaskKillTarget()
    {
    }

    public override bool IsComplete
    {
        get
        {
            int a = 1;
            if (data != null)
            {
                // A missing or non-positive param2 means a single kill is enough; param2 = 3 needs
                // three.
                a = data.param2 > 0 ? data.param2 : 1;
            }
            // Each read also sets TaskManager's IsNeedClose_Up to the same result.
            FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up = _count >= a;
            return _count >= a;
        }
    }

    public Pawn lastKilled;

    public void OnStart(TaskEventData eventData)
    {
        _count = 0;
    }

    public void OnKill(TaskEventData eventData)
    {
        if (eventData.victim is Pawn)
        {
            Pawn a = eventData.victim as Pawn;
            if (a.ConfigData.tag == data.param1)
            {
                ++_count;
                // Keeps the most recent matching victim.
                this.lastKilled = a;
            }
        }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onTaskStart += this.OnStart;
        FrameWork.Singleton<TaskManager>.Instance.onKill += this.OnKill;
    }
}
