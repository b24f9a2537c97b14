/*
 * Fires the boss skill with id 15 at the current target's agent through the weapon manager. It
 * keeps running for the time that call returns, then succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Outset;

[TaskCategory("HFire")]
[TaskDescription("Boss技能:重踩践踏")]
public class Stomp : HAction
{
    public float _duration = 0.8f;

    private float startTime = 1;

    private AIAgent _aiPlayer;

    public override void OnStart()
    {
        startTime = Time.time;
        _aiPlayer = _aiAgent.Target.AIAgent;

        // The returned value replaces the 0.8 s default as the run time.
        _duration = _aiAgent._weaponManager.UseSkillByType(15, _aiPlayer.gameObject);
    }

    public override TaskStatus OnUpdate()
    {
        if (Time.time - startTime < _duration)
        {
            return TaskStatus.Running;
        }

        return TaskStatus.Success;
    }

    public override void OnEnd()
    {
        
    }
}
