/*
 * Behavior Designer idle action. OnStart picks randomTime between agent.IdleTimes[0] and
 * agent.IdleTimes[1]. When PlayIdle is set and a trigger other than Trigger_None is stored, it
 * instead fires that trigger, sets randomTime to 3 and clears PlayIdle so the trigger plays once.
 * It then calls HandleIdleStatus.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Custom")]
public class Idle : HUtilityAction
{
    public float randomTime;

    float idleTime;
    Actor actor;

    public override void OnAwake()
    {
        base.OnAwake();
    }
    public override void OnStart()
    {
        // IdleTimes must hold at least two entries, read here as the minimum and maximum.
        randomTime = UnityEngine.Random.Range(agent.IdleTimes[0], agent.IdleTimes[1]);
        if (agent.PlayIdle && agent.IdleAnimatorTrigger != AnimatorHash.Trigger_None)
        {
            randomTime = 3f;
            animator.SetTrigger(agent.IdleAnimatorTrigger);
            agent.PlayIdle = false;
        }
        agent.Actor.HandleIdleStatus();
    }
    public override void OnReset()
    {
        base.OnReset();
    }
    public override void OnPause()
    {
        base.OnPause();
    }


}
