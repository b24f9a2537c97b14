/*
 * Plays a gesture chosen by the agent's _gestureType and waits for its length before succeeding.
 * OnStart switches the state machine and gets the wait time from OnAnimStart. OnEnd returns the
 * agent to Idle whenever the task ends.
 */
using UnityEngine;

using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;


[TaskCategory("HFire")]
[TaskDescription("非常骚的手势")]
public class ShowGesture : HAction
{
    private float _startTime;

    private float _duration = 3f;

    public float OnAnimStart()
    {
        if (_aiAgent._gestureType == GestureType.Threaten)
        {
            _aiAgent.StateMech.SetNextState(AI_STATE.Gesture, false);
            // Threaten plays the Gesture state for 1.7 s, and Roger plays the Roger state for 1 s.
            return 1.7f;
        }
        else if (_aiAgent._gestureType == GestureType.Roger)
        {
            _aiAgent.StateMech.SetNextState(AI_STATE.Roger, false);
            return 1f;
        }
    
        // Any other gesture type leaves the state unchanged but still waits 1 s.
        return 1f;
    }

    public void OnAnimEnd()
    {
        _aiAgent.StateMech.SetNextState(AI_STATE.Idle, false);
    }

    public override void OnEnd()
    {
        OnAnimEnd();
    }

    public override void OnStart()
    {
        _startTime = Time.time;
        _duration = OnAnimStart();
    }

    public override TaskStatus OnUpdate()
    {
        if (Time.time - _startTime < _duration)
        {
            return TaskStatus.Running;
        }

        return TaskStatus.Success;
    }
}
