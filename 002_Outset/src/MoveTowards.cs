/*
 * Slides the agent straight toward the WayPoint of its current move bunker by setting
 * transform.position each frame, without the nav mesh, then reports arrival to the agent. OnStart
 * resolves the target and the speed. isMoving gates OnUpdate, so a run with no bunker fails at
 * once.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using Outset;
using UnityEngine;

[TaskDescription("根据ShareObject设置目标移动点,佣兵用来移动到指定的位置")]
[TaskCategory("HFire")]
public class MoveTowards : HAction
{
    [Tooltip("黑板变量 目的攻击位置")]
    public float arriveDistance = 0.1f;

    protected float speed = 2f;

    protected Vector3 targetPos;

    protected WayPoint wayPointTarget;

    private bool isMoving;

    public override void OnStart()
    {
        isMoving = false;
        if (_aiAgent._curMovBunker == null)
        {
            return;
        }

        // If the bunker has no WayPoint, targetPos keeps the value it held from the previous run.
        wayPointTarget = _aiAgent._curMovBunker.GetComponent<WayPoint>();
        if (wayPointTarget != null)
        {
            targetPos = wayPointTarget.GetPosition();
        }

        // Speed comes from the owner's config, replacing the 2 set on the field.
        speed = _aiAgent.AcOwner.ConfigData.speed;
        isMoving = true;
    }

    public override TaskStatus OnUpdate()
    {
        if (!isMoving)
        {
            return TaskStatus.Failure;
        }

        Vector3 sqrMagnitude = transform.position - targetPos;
        // The squared distance is compared with arriveDistance, so the default 0.1 ends the move
        // within about 0.32 units.
        if (Vector3.SqrMagnitude(sqrMagnitude) < arriveDistance)
        {
            // The agent is told which bunker was reached before the task reports Success.
            _aiAgent.OnMoveEnd(_aiAgent._curMovBunker);
            return TaskStatus.Success;
        }

        transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        isMoving = false;
    }
}
