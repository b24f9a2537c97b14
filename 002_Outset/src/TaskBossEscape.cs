using Outset;
using UnityEngine;

/// <summary>
/// Completes when the boss escapes; as a fail row (ctype 2) this loses the stage.
/// </summary>
public class TaskBossEscape : Task
{
    public override bool IsComplete
    {
        get { return _count > 0; }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onBossEscape += this.OnBossEscape;
    }

    public void OnBossEscape(TaskEventData eventData)
    {
        ++_count;
    }
}
