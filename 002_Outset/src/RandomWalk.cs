/*
 * Movement subclass that walks the agent to a random position for a target. OnAwake caches the
 * default target. OnStart runs the base start and then calls GotoRandomWalkPos with the target and
 * distance. OnUpdate fails if the target is gone and otherwise succeeds once the agent arrives.
 * Pausing reaches the base only while the agent is moving.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Custom")]
public class RandomWalk : Movement
{
    public SharedFloat distance = 10f;
    public SharedFloat suitableDistance = 4.5f;


    SharedAgent targetAgent;

    public override void OnAwake()
    {
        base.OnAwake();
        targetAgent = (SharedAgent)GetDefaultTarget();
    }


    Vector3 oldPos;
    Vector3 newPos;
    public override void OnStart()
    {
        base.OnStart();

        if (IsTargetNone())
        {
           
            return;
        }
        agent.GotoRandomWalkPos(targetAgent.Value, distance.Value);
    }

    /// <summary>
    /// Unlike Movement, this update never calls the base update, so GotoEndPoint is never issued
    /// from here.
    /// </summary>
    public override TaskStatus OnUpdate()
    {
        if (IsTargetNone())
        {
            OnStop();
            return TaskStatus.Failure;
        }

        return agent.IsArrived ? TaskStatus.Success : TaskStatus.Running;
    }



    public override void OnReset()
    {
        base.OnReset();
    }
    public override void OnPause()
    {
        if (!agent.IsMoving) return;

        base.OnPause();
    }

    public override void OnConditionalAbort(int childIndex)
    {
        OnStop();
    }
}
