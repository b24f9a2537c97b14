/*
 * Waits for an OnAttackStart broadcast after the task starts. It succeeds if another pawn started
 * the attack and fails if this agent's own pawn did. The listener registered in OnStart is removed
 * when OnUpdate sees the event.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class CheckFight : HConditional
{
    private bool _startFight;
    private bool _selfFire;
    public override void OnStart()
    {
        EventDispatcher.RegEvent(EventKeys.OnAttackStart.ToString(), OnAttackStartEvent);
    }

    object[] OnAttackStartEvent(bool hasCallBack, object[] options)
    {
        if (options.Length > 0)
        {
            Pawn attacker = options[0] as Pawn;
            // With no options, the attacker is unknown and the previous _selfFire value is kept.
            _selfFire = _aiAgent.AcOwner.Equals(attacker);
        }
        _startFight = true;
        return null;
    }

    public override TaskStatus OnUpdate()
    {
        if (_startFight)
        {
            EventDispatcher.UnRegEvent(EventKeys.OnAttackStart.ToString(), OnAttackStartEvent);
            _startFight = false;
            return _selfFire ? TaskStatus.Failure : TaskStatus.Success;
        }
        return TaskStatus.Running;
    }

}
