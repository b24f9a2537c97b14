/*
 * Keeps returning Running until the agent reports being hit, then succeeds; it never fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class CheckBeHit : HConditional
{
    public override TaskStatus OnUpdate()
    {
        return _aiAgent.BeHit ? TaskStatus.Success : TaskStatus.Running;
    }
}
