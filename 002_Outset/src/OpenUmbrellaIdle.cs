/*
 * Action that waits a random 1 to 3 seconds. OnStart zeroes the timer and picks the duration.
 * OnUpdate adds each frame's deltaTime and succeeds once the total reaches the duration. For
 * example, with 2.0 chosen at 60 frames per second, success comes at about the 120th update.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Custom")]
public class OpenUmbrellaIdle : HUtilityAction
{
    public float randomTime;

    float idleTime;
    float time;
    Actor actor;

    public override void OnAwake()
    {
        base.OnAwake();
    }
    public override void OnStart()
    {
        time = 0;
        randomTime = UnityEngine.Random.Range(1.0f, 3.0f);
    }
    public override void OnReset()
    {
        time = 0;
        base.OnReset();
    }
    public override void OnPause()
    {
        base.OnPause();
    }

    public override TaskStatus OnUpdate()
    {
      

        time = time + Time.deltaTime;
        if (time >= randomTime)
        {
            return TaskStatus.Success;
        }   
        return TaskStatus.Running;
    }
}
