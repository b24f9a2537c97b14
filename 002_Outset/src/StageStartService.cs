/*
 * Answers stage start requests on the client, building a JSON reply with ec, em and sync fields
 * and passing it to DataManager.Instance.handleData with the success callback. Both entry points
 * read id, pid and mode from the request, reject missing ids, and load the player from the local
 * table. They then get the player's record for that stage from getPlayerStageLevel and return it
 * with the player record under sync.update. Only stageStart deducts energy before building the
 * reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Outset;
using DataManager = FrameWork.Singleton<NetBase.ClientNet>;
using LitJson;

public class StageStartService
{
    /// <summary>
    /// Created on the first read of Instance; the constructor is public, so other instances can
    /// still exist.
    /// </summary>
    private static StageStartService _instance;
    public StageStartService() { }

    /** Get instance */
    public static StageStartService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new StageStartService();
            }

            return _instance;
        }
    }

    public void stageStart(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        // Shows the wait view before any check, so error replies are also sent after it appears.
        FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
        JsonData data = new JsonData();
        string idStr;
        requestParam.TryGetValue("id", out idStr);
        string pidStr;
        requestParam.TryGetValue("pid", out pidStr);
        string modeStr;
        requestParam.TryGetValue("mode", out modeStr);

        // Only id and pid are required; a missing mode gives a null string, which Convert.ToInt32
        // turns into 0, so the request is charged like mode 0.
        if (string.IsNullOrEmpty(idStr) || string.IsNullOrEmpty(pidStr))
        {
            data["ec"] = 10000;
            // Error replies carry only ec, go through the same handler as success, and have no
            // sync block.
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        int playerId = Convert.ToInt32(pidStr);
        // The player is looked up by the numeric pid; ec 2 is returned when no row matches.
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", playerId });

        if (player == null)
        {
            data["ec"] = 2;     //player invalid error
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        int mode = Convert.ToInt32(modeStr);
        int id = Convert.ToInt32(idStr);

        #region 减少能量值消耗

        // Stage 100001 and the IsMaxEp state both skip the energy charge. Modes 0 and 1 cost 1 and
        // any other mode costs 2.
        if (id != 100001)
        {
            if (!FrameWork.Singleton<PushgitManager>.Instance.IsMaxEp)
            {
                if (mode == 0)
                {
                    if (player.ep >= 1)
                    {
                        player.ep -= 1;
                    }
                }
                else if (mode == 1)
                {
                    if (player.ep >= 1)
                    {
                        player.ep -= 1;
                    }
                }
                else
                {
                    // The charge is skipped rather than partly taken when ep is too low: ep 1 with
                    // mode 2 stays 1.
                    if (player.ep >= 2)
                    {
                        player.ep -= 2;
                    }
                }
            }
        }

        // Checked after the charge, so the event also fires when ep was already 0 before the
        // request or the stage was free.
        if (player.ep == 0)
        {
            SDK.SniperSDKMgr.GetInstance().gaManager.EPisZero(id);

        }
        #endregion

        // May return a new default record when the player has no row for this stage yet.
        T_PlayerStageLevel playerLevelModify = getPlayerStageLevel(playerId, id);

        data["ec"] = 0;
        data["em"] = string.Empty;
        // sync.update lists the stage level record first and then the player record, each as a
        // table name plus the record's ToString text. In stageStart the player text already
        // includes the lowered ep.
        JsonData array = new JsonData();
        JsonData playerLevel = new JsonData();
        playerLevel["tbl"] = Constant.tbl_stage_level;
        playerLevel["data"] = playerLevelModify.ToString();
        array.Add(playerLevel);
        JsonData playerData = new JsonData();
        playerData["tbl"] = Constant.tbl_player;
        playerData["data"] = player.ToString();
        array.Add(playerData);

        JsonData update = new JsonData();
        update["update"] = array;

        data["sync"] = update;
        DataManager.Instance.handleData(data, true, false, succ);
    }

    /// <summary>
    /// Follows the same steps as stageStart, including the wait view, error codes and reply layout,
    /// but never changes ep and sends no zero-energy event.
    /// </summary>
    public void stageStartAD(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
        JsonData data = new JsonData();
        string idStr;
        requestParam.TryGetValue("id", out idStr);
        string pidStr;
        requestParam.TryGetValue("pid", out pidStr);
        string modeStr;
        requestParam.TryGetValue("mode", out modeStr);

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
            data["ec"] = 2;     //player invalid error
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        int mode = Convert.ToInt32(modeStr);
        int id = Convert.ToInt32(idStr);

        T_PlayerStageLevel playerLevelModify = getPlayerStageLevel(playerId, id);

        data["ec"] = 0;
        data["em"] = string.Empty;
        JsonData array = new JsonData();
        JsonData playerLevel = new JsonData();
        playerLevel["tbl"] = Constant.tbl_stage_level;
        playerLevel["data"] = playerLevelModify.ToString();
        array.Add(playerLevel);
        JsonData playerData = new JsonData();
        playerData["tbl"] = Constant.tbl_player;
        playerData["data"] = player.ToString();
        array.Add(playerData);

        JsonData update = new JsonData();
        update["update"] = array;

        data["sync"] = update;
        DataManager.Instance.handleData(data, true, false, succ);
    }

    public T_PlayerStageLevel getPlayerStageLevel(int playerId, int levelId)
    {
        // Matches on both player_id and stage_level_id, so each player has at most one looked-up
        // record per stage.
        T_PlayerStageLevel playerLevel = DAO<T_PlayerStageLevel>.GetInfoWithCondition(Constant.tbl_stage_level, new object[] { "player_id", playerId, "stage_level_id", levelId });

        if (playerLevel == null)
        {
            // The default record has status, times, score and Sc set to 0, empty stars and today's
            // day of year. This method builds it but does not store it.
            playerLevel = new T_PlayerStageLevel();
            playerLevel.Player_id = playerId;
            playerLevel.Stage_level_id = levelId;
            playerLevel.Status = 0;
            playerLevel.Stars = string.Empty;
            playerLevel.Times = 0;
            playerLevel.Score = 0;
            playerLevel.Day = TimeUtil.GetDayOfYear();
            playerLevel.Reset = playerLevel.Reset;
            playerLevel.Sc = 0;
        }

        return playerLevel;
    }
}
