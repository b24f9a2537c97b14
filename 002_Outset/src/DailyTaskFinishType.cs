/// <summary>
/// DailyTask.progress_type: 0 keeps the best value, Normal adds each progress up.
/// </summary>
public enum DailyTaskFinishType
{
    Normal = 1,
}
