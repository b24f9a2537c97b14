/*
 * Succeeds when the agent's event timer for the chosen flag has triggered, and consumes the
 * trigger by resetting that timer in OnStart. For PlayerTrigerWarning, a success also raises the
 * warning state and stops movement.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

/// <summary> 
/// 检测只有当flag的标志位为true时,才返回成功
/// </summary> 
[TaskCategory("HFire")]
[TaskDescription("检测只有当flag的标志位为true时,才返回成功")]
public class CheckEventFlag : HConditional
{
    public HAIEventFlag _flag;
    protected bool _checkResult;

    public override void OnStart()
    {

        _checkResult = false;
        // Timers are indexed by the flag's integer value, and an empty slot simply leads to
        // failure.
        HEventTimer evt = _aiAgent._evtTimers[(int)_flag];
        if (evt != null && evt.IsTrigger)
        {
            _checkResult = true;
            evt.Reset();
        }
    }
    public override TaskStatus OnUpdate()
    {
        if (!_checkResult)
            return TaskStatus.Failure;

        if (_flag == HAIEventFlag.PlayerTrigerWarning)
        {
            _aiAgent.WarningTriger = true;
            _aiAgent._botMoveAgent.StopMove();
        }
            
        return TaskStatus.Success;
    }

}
