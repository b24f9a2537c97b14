/*
 * Action that keeps running: each update refreshes the actor's position. At start, a callback
 * passed to ActiveTargetMinDis turns the actor to the player and calls opener.CloseDispose.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
[TaskCategory("Custom")]
public class Riding : HUtilityAction
{
    public override void OnAwake()
    {
        base.OnAwake();
    }

    public override void OnStart()
    {
        agent.ActiveTargetMinDis(() =>
        {
            agent.Actor.TurnToPlayer();
            opener.CloseDispose();
        });
    }

    public override TaskStatus OnUpdate()
    {
        agent.Actor.UpdateActorPos();
        return TaskStatus.Running;
    }
}
