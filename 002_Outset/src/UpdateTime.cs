/// <summary>
/// State of a countdown: Update while it runs, Complete once it has reached zero.
/// </summary>
public enum TimeState
{
    Update,
    Complete,
}

/// <summary>
/// One countdown of TimeManager, ending at a Unix time in seconds.
/// </summary>
public class UpdateTime
{
    public int TimeID;
    public int endTime;
    public TimeState timeState;

    public UpdateTime(int id, int end)
    {
        TimeID = id;
        endTime = end;
        timeState = GetOverTime() > 0 ? TimeState.Update : TimeState.Complete;
    }

    /// <summary>
    /// Seconds left, never below zero.
    /// </summary>
    public int GetOverTime()
    {
        int left = endTime - ToolUtil.getNowUtcSeconds();
        return left > 0 ? left : 0;
    }
}
