/*
 * Turns the agent to face the WayPoint of its current move bunker before it moves, while the state
 * machine plays the RotatAniamtion state. The level facing is worked out once in OnStart. OnUpdate
 * turns toward it by a fixed step and succeeds once the gap drops below rotationEpsilon.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("HFire")]
[TaskDescription("AI移动前转向使用通常是SeekBunker后MoveTo前使用")]
public class RotateAnimation : HAction
{
    [Tooltip("转向目标")]
    protected WayPoint wayPoint;

    private Quaternion rotation;

    private bool isRotating;

    [Tooltip("")]
    public float rotationEpsilon = 0.3f;
    [Tooltip("转向速度")]
    public float maxLookAtRotationDelta = 20;

    public override void OnStart()
    {
        base.OnStart();
        isRotating = false;
        wayPoint = _aiAgent._curMovBunker.GetComponent<WayPoint>();
        Vector3 localPlayerPos = wayPoint.GetPosition() - transform.position;
        // Zeroing y limits the turn to yaw.
        localPlayerPos.y = 0;
        rotation = Quaternion.LookRotation(localPlayerPos);
        isRotating = true;
        _aiAgent.StateMech.SetNextState(AI_STATE.RotatAniamtion, false);
    }

    public override TaskStatus OnUpdate()
    {
        float angle = Quaternion.Angle(transform.rotation, rotation);

        if (angle < rotationEpsilon)
        {
            return TaskStatus.Success;
        }
        // Turns up to maxLookAtRotationDelta degrees per update. The angle check above runs first,
        // so success comes on the update after the last step.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, maxLookAtRotationDelta);

        return TaskStatus.Running;
    }
}
