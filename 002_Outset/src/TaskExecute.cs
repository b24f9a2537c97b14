using Outset;
using UnityEngine;

/// <summary>
/// Counts executions (a single hit of 1000 damage or more) and completes at param1.
/// </summary>
public class TaskExecute : Task
{
    public override bool IsComplete
    {
        get { return data != null && _count >= data.param1; }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onExecute += this.OnExecute;
    }

    public void OnExecute(TaskEventData eventData)
    {
        ++_count;
    }
}
