/// <summary>
/// The player's PvP rank figures, read from player_pvp_rank.
/// </summary>
public class UserRankData
{
    public int pvpXp;
    public int pvpRank;
    public int rankXp;
    public int rankLevel;
    public int todayRankXp;
    public int todayPvpRankXp;
    public int todayWinTime;
    public int totalWinTime;
    public int killCount;
    public int deadCount;
    public string last20;

    public string RankName { get; private set; }
    public string PvpRankName { get; private set; }

    /// <summary>
    /// Runs once every field is read; sets the display names of the two ranks.
    /// </summary>
    public void Init()
    {
        RankName = "Lv." + rankLevel;
        PvpRankName = "Lv." + pvpRank;
    }

    public string DescRankLv()
    {
        return rankXp.ToString();
    }

    public string DescPvpRankLv()
    {
        return pvpXp.ToString();
    }
}
