/*
 * Succeeds once the agent is warned, or when CheckEventCondition passes while the character at
 * index 2 of fHandleEvent is '1'; otherwise it keeps running.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class CheckPlayerFire : HCanInterruptAction
{
    bool flag = false;
    public override void OnStart()
    {
        flag = _aiAgent._botAIConfig.fHandleEvent[2] == '1';
    }
    public override TaskStatus OnUpdate()
    {
        if (_aiAgent.WarningTriger)
            return TaskStatus.Success;

        if (CheckEventCondition() && flag)
            return TaskStatus.Success;
        return TaskStatus.Running;
    }
}
