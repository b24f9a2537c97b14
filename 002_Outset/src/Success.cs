/*
 * A leaf task that reports Success on every update, so it ends on its first tick.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class Success : HAction
{
    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
