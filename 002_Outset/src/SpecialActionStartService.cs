/*
 * Answers a stage-start request locally. It reads the player row, may deduct energy, and builds a
 * server-style JSON reply that DataManager.handleData processes as if it came from the server.
 * Both public entry points share start and differ only in whether energy is spent. The fail and
 * sysFail callbacks are not used; errors go to succ through handleData as an ec code.
 */
using System;
using System.Collections.Generic;
using Outset;
using LitJson;

/// <summary>
/// Starts a blacklist (special action) stage: like StageStartService, but the stage record is the
/// player_gve_stage row, which is created here on the first attempt so the end service finds it.
/// </summary>
public class SpecialActionStartService
{
    private static SpecialActionStartService _instance;

    public static SpecialActionStartService Instance
    {
        get
        {
            // The instance is created on first access and reused after that.
            if (_instance == null)
            {
                _instance = new SpecialActionStartService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Costs 2 energy in the blacklist mode (mode 2), 1 otherwise.
    /// </summary>
    public void stageStart(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        start(requestParam, succ, true);
    }

    /// <summary>
    /// Same reply as stageStart, but no energy is spent.
    /// </summary>
    public void stageStartAD(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        start(requestParam, succ, false);
    }

    private void start(Dictionary<string, string> requestParam, Action<JsonData> succ, bool costEp)
    {
        FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
        JsonData data = new JsonData();
        string idStr;
        requestParam.TryGetValue("id", out idStr);
        string pidStr;
        requestParam.TryGetValue("pid", out pidStr);
        string modeStr;
        requestParam.TryGetValue("mode", out modeStr);
        // A missing or empty id or pid gives ec 10000. A missing mode is allowed:
        // Convert.ToInt32(null) returns 0, so it costs 1 energy.
        if (string.IsNullOrEmpty(idStr) || string.IsNullOrEmpty(pidStr))
        {
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        int playerId = Convert.ToInt32(pidStr);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", playerId });
        if (player == null)
        {
            // ec 2 means no player row exists for pid.
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        int mode = Convert.ToInt32(modeStr);
        int id = Convert.ToInt32(idStr);
        if (costEp)
        {
            // Example: mode 2 with ep 5 leaves ep at 3. Mode 2 with ep 1 deducts nothing, yet the
            // reply still succeeds.
            int cost = mode == 2 ? 2 : 1;
            // No energy is taken while PushgitManager reports IsMaxEp.
            if (!FrameWork.Singleton<PushgitManager>.Instance.IsMaxEp && player.ep >= cost)
            {
                player.ep -= cost;
            }
            // GA is told about zero energy whenever ep is 0 at this point, including when it was
            // already 0 and nothing was deducted.
            if (player.ep == 0)
            {
                SDK.SniperSDKMgr.GetInstance().gaManager.EPisZero(id);
            }
        }

        T_PlayerGveStage gveStage = DAO<T_PlayerGveStage>.GetInfoWithCondition(Constant.tbl_gve_level, new object[] { "player_id", playerId, "stage_id", id });
        if (gveStage == null)
        {
            // A first attempt gets a fresh row with count 0 and score 0. It is not stored here; it
            // reaches the client data through the sync update below.
            gveStage = new T_PlayerGveStage();
            Dictionary<string, object> row = new Dictionary<string, object>();
            row.Add("player_id", playerId);
            row.Add("stage_id", id);
            row.Add("count", 0);
            row.Add("score", 0);
            gveStage.InitWithAttributes(row);
        }

        // Success reply: ec 0, empty em, and sync.update as a list of {tbl, data} entries, stage
        // row first and player row second, each row in its ToString form.
        data["ec"] = 0;
        data["em"] = string.Empty;
        JsonData array = new JsonData();
        JsonData stageData = new JsonData();
        stageData["tbl"] = Constant.tbl_gve_level;
        stageData["data"] = gveStage.ToString();
        array.Add(stageData);
        JsonData playerData = new JsonData();
        playerData["tbl"] = Constant.tbl_player;
        playerData["data"] = player.ToString();
        array.Add(playerData);
        JsonData update = new JsonData();
        update["update"] = array;
        data["sync"] = update;
        DataManager.Instance.handleData(data, true, false, succ);
    }
}
