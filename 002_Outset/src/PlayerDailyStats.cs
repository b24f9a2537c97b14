/// <summary>
/// The player's gacha counters of the day (a player_daily_stats row).
/// </summary>
public class PlayerDailyStats
{
    public int ggacha_time;
    public int ggacha_count;
    public int dgacha_time;
    public int dgacha_count;
}
