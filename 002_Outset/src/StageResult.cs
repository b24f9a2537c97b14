using System.Collections.Generic;

/// <summary>
/// The player's stored result on one stage level (a player_stage_level row).
/// </summary>
public class StageResult
{
    public StageResultSrvData srvData { get; private set; }

    public void Init(StageResultSrvData data)
    {
        srvData = data;
    }

    /// <summary>
    /// StageEndService sets status 1 when the stage is won; StageStartService creates it at 0.
    /// </summary>
    public bool IsStageWin()
    {
        return srvData.status == 1;
    }

    public int GetStageLeveId()
    {
        return srvData.id;
    }

    /// <summary>
    /// The star flags (1 = earned) in the stored order, or null when the stage has none yet.
    /// </summary>
    public List<int> GetHistoryResult()
    {
        if (srvData.stars == null)
        {
            return null;
        }
        return new List<int>(srvData.stars.Values);
    }
}
