using Outset;
using UnityEngine;

/// <summary>
/// Counts headshot kills and completes at param1.
/// </summary>
public class TaskHeadshot : Task
{
    public override bool IsComplete
    {
        get { return data != null && _count >= data.param1; }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onHeadshoot += this.OnHeadShoot;
    }

    public void OnHeadShoot(TaskEventData eventData)
    {
        ++_count;
    }
}
