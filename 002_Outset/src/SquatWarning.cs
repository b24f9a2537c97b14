/*
 * Movement subclass that starts a squat warning and listens for the Gesture event while active. A
 * gesture start stops the warning. OnStart skips the base start, and OnUpdate is inherited from
 * Movement.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Custom")]
public class SquatWarning : Movement
{



    public override void OnAwake()
    {
        base.OnAwake();
       
    }
    public override void OnStart()
    {
        /// 蹲伏播放完之后再继续执行
        agent.SquatWarning();
        agent.User.ObservHelper.AddObserver(HAIEventFlag.Gesture, OnPlayerShowGesture);
    }
    public override void OnEnd()
    {
        base.OnEnd();
        // Removes the handler added in OnStart, so gestures after the task ends no longer stop the
        // warning.
        agent.User.ObservHelper.DelObserver(HAIEventFlag.Gesture, OnPlayerShowGesture);
    }
    void OnPlayerShowGesture(bool isStart, object obj)
    {
        if (isStart)    /// 点击手势按钮
        {
            agent.StopWarning();
        }
    }
    public override void OnReset()
    {
        base.OnReset();
    }
    public override void OnPause()
    {
        if (!agent.IsMoving) return;

        base.OnPause();
    }

    public override void OnConditionalAbort(int childIndex)
    {
        OnStop();
    }
}
