/*
 * Succeeds once the agent is already warned or has noticed a bullet, and noticing a bullet also
 * raises the warning state. Otherwise it keeps running, or fails when ReturnFailure is set; ending
 * clears the bullet flag.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class CheckFoundBullet : HConditional
{
    public bool ReturnFailure = false;
    public override TaskStatus OnUpdate()
    {
        if (_aiAgent.WarningTriger)
            return TaskStatus.Success;

        if (_aiAgent.FoundBullet)
        {
            _aiAgent.WarningTriger = true;
            return TaskStatus.Success;
        }
        return ReturnFailure? TaskStatus.Failure : TaskStatus.Running;
    }

    public override void OnEnd()
    {
        _aiAgent.FoundBullet = false;
    }
}
