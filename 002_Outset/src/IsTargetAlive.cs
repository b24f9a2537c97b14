/*
 * Succeeds only when the agent has a target pawn and that pawn is alive; a missing target fails
 * instead of throwing.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

/// <summary> 
/// 目标是否活着
/// </summary> 
[TaskCategory("HFire")]
[TaskDescription("目标是否活着")]
public class IsTargetAlive : HConditional
{    
    public override TaskStatus OnUpdate()
    {
        Pawn pawn = _aiAgent.Target;
        if (pawn != null && pawn.IsAlived)
            return TaskStatus.Success;

        return TaskStatus.Failure;
    }
}
