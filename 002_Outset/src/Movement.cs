/*
 * Base movement task that other actions extend. While the actor has not arrived, OnUpdate reissues
 * GotoEndPoint whenever IsRemain is false and returns Running; on arrival it returns Success. If
 * an idle trigger is pending at start, OnStart plays it and stops the actor instead of recording
 * the start position.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Game Engine")]
public class Movement : HUtilityAction
{
    public SharedFloat movingDistance = 2f;
    public SharedFloat closeOffset = 1f;
    public SharedFloat turnningSpeed = 5f;


    Vector3 oldPos;
    Vector3 newPos;
	public override void OnAwake()
	{
        base.OnAwake();
	}

    public override void OnStart()
	{
        ///动画播放
        if (agent.PlayIdle && agent.IdleAnimatorTrigger != AnimatorHash.Trigger_None)
        {
            animator.SetTrigger(agent.IdleAnimatorTrigger);
            agent.Actor.Stop();
            agent.PlayIdle = false;
            return;
        }
        oldPos = gameObject.transform.position;
        
	}
    public override TaskStatus OnUpdate()
    {
        if( agent.Actor.IsArrived == false )
        {
            if (agent.Actor.IsRemain == false)
            {
                ///寻路到终点
                agent.Actor.GotoEndPoint();
            }
            return TaskStatus.Running;
        }

        return TaskStatus.Success;
    }
    public override void OnReset()
    {
        agent.PlayIdle = false;
        base.OnReset();
    }
    public override void OnPause()
    {
        // Once the actor has arrived, pausing returns early and skips the base OnPause.
        if( agent.Actor.IsArrived) return;

        base.OnPause();
    }
    
    public override void OnConditionalAbort(int childIndex)
    {
        OnStop();
    }
}
