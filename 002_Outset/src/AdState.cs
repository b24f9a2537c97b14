/// <summary>
/// player_daily_task.param3: non-zero once the task's ad was watched, which doubles its reward.
/// </summary>
public enum AdState
{
    AffiliateHaveFinish = 1,
}
