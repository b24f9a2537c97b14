/*
 * Succeeds while the agent's own pawn is alive and fails once it is not, checked on every update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

/// <summary> 
/// 自己是否活着
/// </summary> 
[TaskCategory("HFire")]
[TaskDescription("自己是否活着")]
public class IsSelfAlive : HConditional
{
    public override TaskStatus OnUpdate()
    {
        if (_aiAgent.AcOwner.IsAlived)
            return TaskStatus.Success;

        return TaskStatus.Failure;
    }
}
