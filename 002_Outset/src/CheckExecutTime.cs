/*
 * Keeps running until the configured execution time in seconds has passed since OnStart, then
 * succeeds; a time of zero or less succeeds on the first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Outset;

public class CheckExecutTime : HConditional
{
    private float _startTime;
    private float _time;

    public override void OnStart()
    {
        _startTime = Time.time;
        _time = _aiAgent._botAIConfig.fExecutTime;
    }

    public override TaskStatus OnUpdate()
    {
        if (Time.time - _startTime >= _time)
            return TaskStatus.Success;
        else
            return TaskStatus.Running;
    }
}
