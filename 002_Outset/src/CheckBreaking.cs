/*
 * Succeeds for a boss agent only when the boss's pending event equals the chosen flag, and
 * consumes that event so it counts once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

/// <summary> 
/// 检测只有当flag的标志位为true时,才返回成功
/// </summary> 
[TaskCategory("HFire")]
[TaskDescription("检测只有当flag的标志位为true时,才返回成功")]
public class CheckBreaking : HConditional
{
    public HAIEventFlag_Boss _flag;
    protected bool _checkResult;

    public override void OnStart()
    {
        _checkResult = false;
        // The matched event is set back to None, so later checks for the same flag fail until the
        // boss raises it again.
        HAIEventFlag_Boss ev = (_aiAgent as BossAgent).BossEvent;
        if (ev == _flag)
        {
            _checkResult = true;
            (_aiAgent as BossAgent).BossEvent = HAIEventFlag_Boss.None;
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (!_checkResult)
            return TaskStatus.Failure;

        return TaskStatus.Success;
    }
}
