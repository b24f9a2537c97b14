using UnityEngine;

/// <summary>
/// The player's kill streaks in a battle: the current combo and headshot chain, the best combo,
/// and the assess score that fills the rank meter (it drains while the combo UI shows).
/// </summary>
public class BattleDataManager
{
    // Assess score of a full meter; the rank goes B, A, S, SS, SSS over it. The callers add a bot's hit, headshot or kill score
    // (BotBase: tens for a hit, a hundred or more for a kill), so a step takes a run of hits.
    public const float AssessScoreFull = 400f;

    public BattleData ClientData;
    public float Assess_Score;

    public int CurrentCombo { get; private set; }
    public int CurHeadshootCombo { get; private set; }
    public int MaxCombo { get; private set; }
    public int MaxHeadshootCombo { get; private set; }
    // Kills and headshots of the current combo, and whether the last kill was a headshot (1).
    public int KillCount { get; private set; }
    public int HeadShot { get; private set; }
    public int OnHeadShot { get; private set; }
    public int RankLevel { get; private set; }

    // A kill within the combo time goes on with the combo.
    public void OnPlayerCombo(bool isHeadshot)
    {
        CurrentCombo++;
        KillCount++;
        CountHeadshot(isHeadshot);
        MaxCombo = Mathf.Max(MaxCombo, CurrentCombo);
    }

    // A kill after the combo time starts a new combo.
    public void ResetCombo(bool isHeadshot)
    {
        CurrentCombo = 1;
        KillCount = 1;
        HeadShot = 0;
        CountHeadshot(isHeadshot);
        MaxCombo = Mathf.Max(MaxCombo, CurrentCombo);
    }

    private void CountHeadshot(bool isHeadshot)
    {
        if (isHeadshot)
        {
            HeadShot++;
        }
        OnHeadShot = isHeadshot ? 1 : 0;
    }

    public void OnPlayerComboHeadShoot()
    {
        CurHeadshootCombo++;
        MaxHeadshootCombo = Mathf.Max(MaxHeadshootCombo, CurHeadshootCombo);
    }

    public void ResertPlayerComboHeadShoot()
    {
        CurHeadshootCombo = 1;
        MaxHeadshootCombo = Mathf.Max(MaxHeadshootCombo, CurHeadshootCombo);
    }

    /// <summary>
    /// Adds to the assess score; a higher rank reached on the meter is told to the goals.
    /// </summary>
    public void RefreshAssessScore(int score)
    {
        Assess_Score += score;
        int rank = System.Math.Min(5, System.Math.Max(1, 1 + (int)(Assess_Score / AssessScoreFull * 4f)));
        if (rank > RankLevel)
        {
            RankLevel = rank;
            TaskEventRankLevel data = new TaskEventRankLevel();
            data.Ranklevel = rank;
            FrameWork.Singleton<TaskManager>.Instance.OnRanklevel(data);
        }
    }

    // The damage of each shot is not kept.
    public void OnPlayerShot(int damage)
    {
    }

    public void ResetTempData()
    {
        Assess_Score = 0f;
        CurrentCombo = 0;
        CurHeadshootCombo = 0;
        MaxCombo = 0;
        MaxHeadshootCombo = 0;
        KillCount = 0;
        HeadShot = 0;
        OnHeadShot = 0;
        RankLevel = 0;
    }
}
