using Outset;
using UnityEngine;

/// <summary>
/// Counts destroyed vehicles and completes at param1 (at least one).
/// </summary>
public class TaskDestroyVehicle : Task
{
    public override bool IsComplete
    {
        get { return data != null && _count >= Mathf.Max(1, data.param1); }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onKill += this.OnKill;
    }

    public void OnKill(TaskEventData eventData)
    {
        if (eventData.victim is VehicleController)
        {
            ++_count;
        }
    }
}
