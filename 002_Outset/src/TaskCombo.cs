/*
 * Keeps the highest combo level reported through the TaskManager's combo events and completes once
 * that best level reaches param1.
 */
using Outset;
using UnityEngine;

/// <summary>
/// Completes when the player reaches a kill combo of param1.
/// </summary>
public class TaskCombo : Task
{
    public override bool IsComplete
    {
        get { return data != null && _count >= data.param1; }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onComboKill += this.OnComboKill;
    }

    public void OnComboKill(TaskEventData eventData)
    {
        TaskEventComboData combo = eventData as TaskEventComboData;
        // Only combos whose killer's agent is an AIPlayerBase count, and _count keeps the best
        // level rather than a sum: levels 5 then 3 leave 5.
        if (combo != null && combo.killer != null && combo.killer._aiAgent is AIPlayerBase && combo.comboLevel > _count)
        {
            _count = combo.comboLevel;
        }
    }
}
