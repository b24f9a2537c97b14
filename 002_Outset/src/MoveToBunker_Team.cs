/*
 * Has no behavior of its own: each update calls the base update and then reports Running, so it
 * never finishes by itself.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class MoveToBunker_Team : HAction
{
    protected bool _isMoving;
    public override void OnStart()
    {
    }
    
    public override TaskStatus OnUpdate()
    {
        base.OnUpdate();
        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}
