/*
 * Turns the agent to an orientation taken from shared variables. That is the forward direction of
 * targetTransform when it holds a value, and otherwise the Euler angles in targetRotation.
 */
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("HFire")]
[TaskDescription("根据设置的共享变量，旋转到某个朝向")]
public class RotateTowards : HAction
{
    public float maxLookAtRotationDelta;
    public BehaviorDesigner.Runtime.SharedTransform targetTransform;
    public BehaviorDesigner.Runtime.SharedVector3 targetRotation;

    private Quaternion rotation;

    public float rotationEpsilon = 0.5f;

    public override void OnStart()
    {
        // && binds tighter than ||, so this returns when targetTransform itself is null, or when
        // its value and targetRotation are both null. rotation then keeps its earlier value.
        if (targetTransform == null || targetTransform.Value == null && targetRotation == null)
        {
            return;
        }

        if (targetTransform == null || targetTransform.Value == null)
        {
            rotation = Quaternion.Euler(targetRotation.Value);
        }
        else
        {
            // Looking along the target's forward copies its heading and pitch but not its roll.
            rotation = Quaternion.LookRotation(targetTransform.Value.forward);
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (Quaternion.Angle(transform.rotation, rotation) < rotationEpsilon)
        {
            return TaskStatus.Success;
        }

        // With maxLookAtRotationDelta left at zero the transform never turns, and the task keeps
        // returning Running unless it already faces within rotationEpsilon.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, maxLookAtRotationDelta);

        return TaskStatus.Running;
    }
}
