/*
 * Handles a request to start a multiple-stage level. It reads the stage id, player id and mode
 * from the request, loads the player row and may deduct ep according to mode. It then replies
 * through DataManager.handleData with a sync payload whose update list holds the player's
 * multiple-stage record and the player row, each serialized with ToString. Error replies take the
 * same succ path, with only an error code set.
 */
using System;
using System.Collections.Generic;
using Outset;
using SDK;

public class MultipleStageStartService
{
    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    static MultipleStageStartService _instance;

    public MultipleStageStartService() { }

    public static MultipleStageStartService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MultipleStageStartService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Request keys are "id" for the stage level, "pid" for the player and "mode". Only id and pid
    /// are required: missing either gives missing_param, and an unknown player gives no_allow.
    /// </summary>
    public void stageStart(Dictionary<string, string> requestParam, Action<LitJson.JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        LitJson.JsonData retData = new LitJson.JsonData();


        string stageLevelId;
        requestParam.TryGetValue("id", out stageLevelId);

        string playerIdStr;
        requestParam.TryGetValue("pid", out playerIdStr);

        //0主角色，1伙伴

        string modeStr;
        requestParam.TryGetValue("mode", out modeStr);


        if (string.IsNullOrEmpty(stageLevelId) || string.IsNullOrEmpty(playerIdStr))
        {
            retData[ActionCode.ErrorCode] = ErrorCode.missing_param;
            DataManager.Instance.handleData(retData, true, false, succ, null);
            return;
        }

        // Only emptiness was checked above, so a non-numeric pid makes Convert.ToInt32 throw a
        // FormatException here.
        int playerId = Convert.ToInt32(playerIdStr);   
        T_Player pInfo = DAO<T_Player>.GetInfoWithCondition("player", ActionCode.Id, playerId);

        if (pInfo == null)
        {
            retData[ActionCode.ErrorCode] = ErrorCode.no_allow;
            DataManager.Instance.handleData(retData, true, false, succ, null);
            return;
        }

        // A missing mode arrives as null, which Convert.ToInt32 turns into 0, so it is treated
        // like mode 0.
        int mode = Convert.ToInt32(modeStr);
        int stagelevel = Convert.ToInt32(stageLevelId);
           

        // Stage id 100001 and the IsMaxEp state both skip the cost. Mode 0 costs 2 ep and mode 1
        // costs 1, and any other mode costs nothing. When the player has less than the cost, ep is
        // left as it is and the start still succeeds: with ep 1, mode 0 keeps ep at 1.
        if (stagelevel != 100001 && !PushgitManager.Instance.IsMaxEp)   //0主角色，1伙伴
        {
            if (mode == 0)
            {
                if (pInfo.ep >= 2)
                {
                    pInfo.ep = pInfo.ep - 2;
                }
            }
            else if (mode == 1)
            {
                if (pInfo.ep >= 1)
                {
                    pInfo.ep = pInfo.ep - 1;
                }
            }
        }

        // Checked after the possible deduction, so a player already at 0 is reported again on
        // every start.
        if (pInfo.ep == 0)
        {
            SniperSDKMgr.GetInstance().gaManager.EPisZero(stagelevel);
        }
        // sync json 构建
        T_PlayerMultipleStage pcl = getPlayerStageLevel(playerId, stagelevel);

        // 构建retdata 
        retData[ActionCode.ErrorCode] = ErrorCode.normal;
        retData[ActionCode.ErrorMsg] = string.Empty;
        LitJson.JsonData syncData = new LitJson.JsonData();

        // The update list is a JSON array built with Add, holding the stage record first and the
        // player row second.
        LitJson.JsonData updateData = new LitJson.JsonData();
        LitJson.JsonData cardStageMapInfo = new LitJson.JsonData();
        cardStageMapInfo[Constant.tbl] = Constant.tbl_multiple_level;       
        cardStageMapInfo[Constant.data] = pcl.ToString();        
        updateData.Add(cardStageMapInfo);

        LitJson.JsonData playerInfo = new LitJson.JsonData();
        playerInfo[Constant.tbl] = Constant.tbl_player;       
        playerInfo[Constant.data] = pInfo.ToString();
        updateData.Add(playerInfo);

        syncData["update"] = updateData;

        retData[ActionCode.SyncClientData] = syncData;

        DataManager.Instance.handleData(retData, true, false, succ, null);

    }

    /// <summary>
    /// Looks the record up by player_id and stage_level_id. When none exists, it returns a new
    /// in-memory record with Count 1, Win 0 and Lose 0, and this method does not store it.
    /// </summary>
    public T_PlayerMultipleStage getPlayerStageLevel(int playerId, int levelId)
    {
        T_PlayerMultipleStage plsl;
        plsl = DAO<T_PlayerMultipleStage>.GetInfoWithCondition(Constant.tbl_multiple_level, "player_id", playerId, "stage_level_id", levelId);
        if (plsl == null)
        {
            // insert
            plsl = new T_PlayerMultipleStage();
            plsl.Player_id = playerId;
            plsl.Stage_Level_ID = levelId;
            plsl.Count = 1;
            plsl.Win = 0;
            plsl.Lose = 0;
        }
        return plsl;
    }
}
