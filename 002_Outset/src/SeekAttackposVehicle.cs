/*
 * Asks the local player's current bunker for a chase attack point for this agent. When one is
 * given, it stores the point on the melee agent and targets the player. Unlike the melee search,
 * it neither releases nor reserves a point. It fails when the agent is not a MeleeAgent or the
 * player holds no bunker.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using Outset;
using UnityEngine;

using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class SeekAttackposVehicle : HAction
{
    protected MeleeAgent _meleeAI;

    public override void OnAwake()
    {
        base.OnAwake();
        _meleeAI = _aiAgent as MeleeAgent;
    }

    public override TaskStatus OnUpdate()
    {
        if (_meleeAI != null && ActorManager.Instance.LocalPlayer._aiAgent.CurrentBunker != null)
        {
            MeleeAttackPoint meleeAckPoint = ActorManager.Instance.LocalPlayer._aiAgent.CurrentBunker.GetChaseAttackPoint(_meleeAI.gameObject);
            if (meleeAckPoint != null)
            {
                _meleeAI.CurrMeleeAttackPoint = meleeAckPoint;
                _meleeAI.SetTarget(ActorManager.Instance.LocalPlayer);
                return TaskStatus.Success;
            }
        }

        return TaskStatus.Failure;
    }
}
