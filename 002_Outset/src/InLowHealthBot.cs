/*
 * Succeeds once the agent is warned, or when its own pawn is below lowHeathPercent health and the
 * character at index 4 of fHandleEvent is '1'; in that case it also raises the warning state and
 * stops movement. Otherwise it keeps running, or fails when ReturnFailure is set.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

[TaskCategory("HFire")]
[TaskDescription("是否自己的血量低于lowHeathPercent")]
public class InLowHealthBot : HConditional
{
    public bool ReturnFailure = false;
    /// <summary> 低血量百分比 </summary>
    [BehaviorDesigner.Runtime.Tasks.Tooltip("低血量百分比")]
    public float lowHeathPercent = 0.9f;
    bool flag = false;
    public override void OnStart()
    {
        flag = _aiAgent._botAIConfig.fHandleEvent[4] == '1';
    }
    public override TaskStatus OnUpdate()
    {
        if (_aiAgent.WarningTriger)
            return TaskStatus.Success;

        if (_aiAgent.AcOwner.IsInLowHealth(lowHeathPercent) && flag)
        {
            _aiAgent.WarningTriger = true;
            _aiAgent._botMoveAgent.StopMove();
            return TaskStatus.Success;
        }
        return ReturnFailure ? TaskStatus.Failure : TaskStatus.Running;
    }
}
