using Outset;
using UnityEngine;

/// <summary>
/// Counts bombs blown up and completes at param1 (at least one).
/// </summary>
public class TaskBombboom : Task
{
    public override bool IsComplete
    {
        get { return data != null && _count >= Mathf.Max(1, data.param1); }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onBombBoom += this.OnBombBoom;
    }

    public void OnBombBoom(TaskEventData eventData)
    {
        ++_count;
    }
}
