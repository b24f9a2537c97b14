/*
 * Checks once, at start, whether any alive pawn is below lowHeathPercent health. It then stays
 * Running for duration seconds before reporting that result as success or failure.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

/// <summary> 
/// 是否有血量低于lowHeathPercent的敌人
/// </summary> 
[TaskCategory("HFire")]
[TaskDescription("是否有血量低于lowHeathPercent的敌人")]
public class HasLowHealthBot : HConditional
{
    /// <summary> 该判断持续的时间 </summary>
    [BehaviorDesigner.Runtime.Tasks.Tooltip("该判断持续的时间")]
    public float duration = 1;
    /// <summary> 低血量百分比 </summary>
    [BehaviorDesigner.Runtime.Tasks.Tooltip("低血量百分比")]
    public float lowHeathPercent = 0.9f;

    bool isFindTarget;
    float startTime;
    public override void OnStart()
    {
        startTime = Time.time;
        isFindTarget = false;
        // The loop stops at the first match, and pawns whose health drops during the wait are not
        // seen.
        for (int i = 0, count = Pawn.AlivedPawns.Count; i < count; i++)
        {
            Pawn itr = Pawn.AlivedPawns[i];
            if (itr.IsInLowHealth(lowHeathPercent))
            {
                isFindTarget = true;
                break;
            }
        }    
    }

    public override TaskStatus OnUpdate()
    {
        // For example, with duration 1 started at t=5, the task runs until t=6 and then reports
        // the result.
        if (Time.time - startTime < duration)
            return TaskStatus.Running;

        if (isFindTarget)
            return TaskStatus.Success;

        return TaskStatus.Failure;
    }
}
