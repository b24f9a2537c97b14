using System.Collections.Generic;
using Outset;

/// <summary>
/// The player's score of a stage for its end report: it counts the enemies that die (by the
/// killing hit's body part) and the held breaths, and scores each kill by its victim's level.
/// </summary>
public static class LevelScoreManager
{
    public static int TotalScore;
    public static int HeadShootCount;
    public static int killNum;
    public static int ChestkillCount;
    public static int LimbaKillCount;
    public static int HoldBreath;
    public static int GemKillCount;

    private static bool _registered;

    public static void Init(int levelId)
    {
        TotalScore = 0;
        HeadShootCount = 0;
        killNum = 0;
        ChestkillCount = 0;
        LimbaKillCount = 0;
        HoldBreath = 0;
        GemKillCount = 0;
        if (!_registered)
        {
            EventDispatcher.RegEvent(EventKeys.OnUnitDead.ToString(), OnUnitDead);
            _registered = true;
        }
    }

    private static object[] OnUnitDead(bool hasCallback, params object[] options)
    {
        ActionController victim = options.Length > 0 ? options[0] as ActionController : null;
        if (victim == null || victim._aiAgent == null || victim._aiAgent._groupId != GROUP_ID.Enemy)
        {
            return null;
        }
        killNum++;
        AIBehaviorAgent agent = victim._aiAgent as AIBehaviorAgent;
        bool head = agent != null && agent.IsHeadshot;
        if (head)
        {
            HeadShootCount++;
        }
        else if (agent != null && agent.IsChestshot)
        {
            ChestkillCount++;
        }
        else if (agent != null && agent.IsLimbashot)
        {
            LimbaKillCount++;
        }
        if (victim.ConfigData != null)
        {
            LeveLScore row = DAO<LeveLScore>.GetById(victim.ConfigData.level);
            if (row != null)
            {
                int score = row.fKilledScore + (head ? row.fShootHeadScore : 0);
                TotalScore += (int)(score * victim.ConfigData.rewardScoreFactor);
            }
        }
        return null;
    }

    public static void OnHoldBreath()
    {
        HoldBreath++;
    }

    private static BattleDataManager Data
    {
        get { return FrameWork.Singleton<PVEGameManager>.Instance.DataManager; }
    }

    // The best kill combo of the stage ("0" without kills).
    public static string CombosCountStringForSrv
    {
        get { return Data != null ? Data.MaxCombo.ToString() : "0"; }
    }

    public static string GemKillStringForSrv
    {
        get { return GemKillCount.ToString(); }
    }

    /// <summary>
    /// The kill-award entries "id=value" by Clearing row: 1 kills, 2 headshots, 3 chest kills,
    /// 4 limb kills, 5 best combo, 6 best headshot chain.
    /// </summary>
    public static string GoldAwardData
    {
        get
        {
            List<string> list = new List<string>();
            list.Add("1=" + killNum);
            list.Add("2=" + HeadShootCount);
            list.Add("3=" + ChestkillCount);
            list.Add("4=" + LimbaKillCount);
            list.Add("5=" + (Data != null ? Data.MaxCombo : 0));
            list.Add("6=" + (Data != null ? Data.MaxHeadshootCombo : 0));
            return string.Join(",", list.ToArray());
        }
    }
}
