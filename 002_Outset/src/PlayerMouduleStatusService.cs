/*
 * Handles a request to set a player's module status record. It reads playerID, type and int1 from
 * the request map and loads the row matching that player id and type. It then sets Int1 on the
 * loaded object, zeroes Int2 to Int6, and returns an error code with a client sync payload. Each
 * outcome, errors included, goes through DataManager.Instance.handleData with the success
 * callback.
 */
using System;
using System.Collections.Generic;
using Outset;

public class PlayerMouduleStatusService
{
    static PlayerMouduleStatusService _instance;

    public PlayerMouduleStatusService() { }

    /// <summary>
    /// Lazily creates one shared instance on first access, with no locking around the null check.
    /// </summary>
    public static PlayerMouduleStatusService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerMouduleStatusService();
            }
            return _instance;
        }
    }

    public void CustomPlayerModuleStatus(Dictionary<string, string> requestParam, Action<LitJson.JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        LitJson.JsonData retData = new LitJson.JsonData();
        string playerIdS;
        requestParam.TryGetValue("playerID", out playerIdS);
        string typeS;
        requestParam.TryGetValue("type", out typeS);
        string int1S;
       requestParam.TryGetValue("int1", out int1S);
        // If any of the three keys is absent or empty, the request ends with missing_param;
        // TryGetValue leaves the string null when a key is absent.
        if (string.IsNullOrEmpty(playerIdS) || string.IsNullOrEmpty(typeS) || string.IsNullOrEmpty(int1S))
        {
            retData[ActionCode.ErrorCode] = ErrorCode.missing_param;
            DataManager.Instance.handleData(retData, true, false, succ, null);
            return;
        }
        T_PlayerMouduleStatus tpms = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, "player_id", playerIdS, "type", typeS);

        // If no row exists for this player and type, the result is no_allow, and no row is created
        // here.
        if (tpms == null)
        {
            retData[ActionCode.ErrorCode] = ErrorCode.no_allow;
            DataManager.Instance.handleData(retData, true, false, succ, null);
            return;
        }
        // Convert.ToInt32 throws FormatException for non-numeric text, such as an int1 of "abc".
        tpms.Type = Convert.ToInt32(typeS);
        tpms.Int1 = Convert.ToInt32(int1S);
        tpms.Int2 = 0;
        tpms.Int3 = 0;
        tpms.Int4 = 0;
        tpms.Int5 = 0;
        tpms.Int6 = 0;
        retData[ActionCode.ErrorCode] = ErrorCode.normal;
        LitJson.JsonData PlayerModuleStatusSync = new LitJson.JsonData();
        LitJson.JsonData updateList = new LitJson.JsonData();
        updateList = GetPlayerModuleStatusSync(tpms);
        retData[ActionCode.SyncClientData] = updateList;
        DataManager.Instance.handleData(retData, true, false, succ, null);
    }

    public LitJson.JsonData GetPlayerModuleStatusSync(T_PlayerMouduleStatus pms)
    {
        // Builds {"update": [{tbl: status table name, data: record string}]}, a one-element update
        // list.
        LitJson.JsonData syncData = new LitJson.JsonData();
        LitJson.JsonData updateData = new LitJson.JsonData();
        LitJson.JsonData cardStageMapInfo = new LitJson.JsonData();
        cardStageMapInfo[Constant.tbl] = Constant.tbl_player_module_status;
        cardStageMapInfo[Constant.data] = pms.ToString();
        updateData.Add(cardStageMapInfo);
        syncData["update"] = updateData;
        return syncData;
    }
}
