/*
 * Works as a polled, delayed and optionally repeating trigger. ScheduleAfterDelay arms it, and
 * each OnTick switches it to triggered once the delay has elapsed, then ends or restarts the
 * triggered window after its duration. Callers read IsTrigger to see an active window and may
 * Reset it to consume the trigger. When a window ends, onTimeOver fires; a one-shot timer is fully
 * reset first, which also clears its target.
 */
using UnityEngine;

public class HEventTimer
{
    private float triggerDuration;
    private float triggerStartTime;
    private bool isCycle;
    private bool isTriggered;
    /// <summary>
    /// While this is false, OnTick returns at once, freezing both the delay and any active window.
    /// </summary>
    private bool isEnable = true;


    // For delay start trigger duration.
    private bool isInDelayDuration;
    private float delayDuration;
    private float delayStartTime;

    private Pawn attachment;
    public Pawn Target
    {
        get { return attachment; }
        // The setter stores the given value as the attachment.
        set
        {
            attachment = value;
        }
    }
    public delegate void OnTimeOverDelegate();
    public event OnTimeOverDelegate onTimeOver;

    public bool IsTrigger { get { return isTriggered; } }
    public void Enable(bool value = true)
    {
        isEnable = value;
    }
    public bool isWillTrigger()
    {
        return isInDelayDuration || isTriggered;
    }

    public void ScheduleAfterDelay(float seconds, float duration, bool scheduleForever = false, Pawn attach = null)
    {
        isCycle = scheduleForever;
        delayStartTime = Time.time;
        delayDuration = seconds;
        triggerDuration = duration;
        isInDelayDuration = true;
        attachment = attach;
    }

    public void Stop()
    {
        Reset();
    }

    /// <summary>
    /// Only extends an active window by timing its duration again from now; it does nothing while
    /// waiting or idle.
    /// </summary>
    public void Restart()
    {
        if (isTriggered)
        {
            triggerStartTime = Time.time;
        }
    }

    /// <summary>
    /// Sets all times to -1 and clears the target, but leaves isEnable and isCycle unchanged.
    /// </summary>
    public void Reset()
    {
        isTriggered = false;
        triggerDuration = -1;
        triggerStartTime = -1;
        isInDelayDuration = false;
        delayStartTime = -1;
        delayDuration = -1;
        attachment = null;
    }

    public void OnTick(int i)
    {
        if (!isEnable)
            return;

        if (isTriggered)
        {
            // Check is trigger over.
            float curTime = Time.time;
            // The comparison is strict: with duration 2 started at t=10, the window ends on the
            // first tick after t=12.
            if (curTime - triggerStartTime > triggerDuration)
            {
                if (!isCycle)
                {
                    isTriggered = false;
                    Reset();
                    isInDelayDuration = false;
                }
                else
                {
                    triggerStartTime = Time.time;
                }
                if (onTimeOver != null)
                    onTimeOver();
            }
        }
        else
        {
            // Check need start trigger.
            if (isInDelayDuration && Time.time - delayStartTime >= delayDuration)
            {
                // A delay of 0 makes the timer trigger on the first tick after scheduling.
                isTriggered = true;
                triggerStartTime = Time.time;
                isInDelayDuration = false;
            }
        }
    }
}
