/// <summary>
/// player_daily_task.status; 0 is a task not opened yet.
/// </summary>
public enum DailyTaskStatus
{
    Ongoing = 1,
    ToBeDone = 2,
    Done = 3,
}
