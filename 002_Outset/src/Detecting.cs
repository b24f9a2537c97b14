/*
 * Behavior Designer action that looks around. OnStart sets the gesture parameters, fires the
 * detecting trigger, picks a limit of 2 to 3 seconds and allows two turns. OnUpdate turns the
 * actor one way while rotateNum is 2 and the other way after that. It succeeds after two finished
 * turns or once the limit has passed. OnEnd sets the same parameters and trigger again and then
 * calls actor.Turnning.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Custom")]
public class Detecting : HUtilityAction
{
    /// 环顾四周
    Actor actor;
    float detectingTime;
    float time;
    int rotateNum;

    public override void OnAwake()
    {
        base.OnAwake();

        
    }

    public override void OnStart()
    {
        detectingTime = UnityEngine.Random.Range(2.0f, 3.0f);
        time = 0;
        ///  其实是先向右看 再向左看 再面朝正前方
        rotateNum = 2;
        actor = agent.Actor;
        /// 方向
        animator.SetInteger("gesture_UD", 1);
        animator.SetInteger("gesture_RotDirection", 0);
        /// 动作
        animator.SetTrigger(AnimatorHash.Trigger_detecting);
    }

    public override void OnEnd()
    {
        /// 方向
        animator.SetInteger("gesture_UD", 1);
        animator.SetInteger("gesture_RotDirection", 0);
        /// 动作
        animator.SetTrigger(AnimatorHash.Trigger_detecting);
        actor.Turnning();
        base.OnEnd();
    }

    public override void OnReset()
    {
        time = 0;
        actor = null;
        base.OnReset();
    }
    public override void OnPause()
    {
        base.OnPause();
    }


    public override TaskStatus OnUpdate()
    {
        time += Time.deltaTime;

        actor.Rotating((rotateNum == 2) ? 1 : -1, 45);
        if (actor.IsTurning)
        {
            return TaskStatus.Running;
        }

        rotateNum--;
        // Each finished turn lowers rotateNum. The time limit is checked only between turns, so a
        // turn already under way is never cut short by it.
        if (rotateNum <= 0 || time >= detectingTime)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }
}
