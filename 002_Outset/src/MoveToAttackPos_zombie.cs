/*
 * Moves a melee agent toward the MeleeAttackPoint held by the attackPos shared object, while the
 * base MoveToAttackPos update does the actual moving. OnStart looks the point up once per run.
 * Each OnUpdate first checks that the point and the local player still exist, now and then skips a
 * frame without moving, and restores a zero nav speed before it hands over to the base class.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine.AI;
using BehaviorDesigner.Runtime.Tasks.Movement;

public class MoveToAttackPos_zombie : MoveToAttackPos
{
    protected MeleeAgent _aiMelee;
    protected MeleeAttackPoint _meleeAckPoint;

    protected NavMeshAgent _navAgent;

    public float refreshAttackPointCycle = 2;

    private float currCycleStartTime;
    public override void OnAwake()
    {
        base.OnAwake();
        _navAgent = _aiAgent._botMoveAgent.NavAgent;
        _aiMelee = _aiAgent as MeleeAgent;
    }

    public override void OnStart()
    {
        base.OnStart();
        if (this.attackPos != null && this.attackPos.Value != null)
        {
            _meleeAckPoint = this.attackPos.Value.GetComponent<MeleeAttackPoint>();
        }

        // Starts the refresh cycle that OnUpdate measures against refreshAttackPointCycle.
        currCycleStartTime = Time.time;
    }

    public bool OnUpdateBegin()
    {
        if (_meleeAckPoint == null || Outset.ActorManager.Instance.LocalPlayer == null)
            return false;
        return true;
    }

    public override TaskStatus OnUpdate()
    {
        if (!OnUpdateBegin())
        {
            // With no attack point or no local player, movement is cancelled and the task fails.
            _aiMelee.OnCancelMove();
            return TaskStatus.Failure;
        }

        // Every refreshAttackPointCycle seconds, one update returns Running without calling the
        // base update and restarts the cycle. With 2 s and a start at t=10, the first frame after
        // t=12 is skipped this way.
        if (Time.time - currCycleStartTime > refreshAttackPointCycle)
        {
            currCycleStartTime = Time.time;
            return TaskStatus.Running;
        }


        // A speed of zero while in the Move state is reset to the move agent's defaultSpeed before
        // the base update runs.
        if (_aiAgent._botMoveAgent.NavAgent.speed == 0 && _aiAgent.StateMech.CurrentState == AI_STATE.Move) 
        {
            _aiAgent._botMoveAgent.NavAgent.speed = _aiAgent._botMoveAgent.defaultSpeed;
        }

        return base.OnUpdate();
    }
}
