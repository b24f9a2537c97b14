/*
 * Changes a player's equipped decorations in three slots: type 1 is skin, 2 is hat and 3 is mask.
 * The "id" parameter is split by ToolUtil.SplitByEquals into pairs that the loops read as slot
 * type mapped to prop id. A first pass checks every pair, and only if all pass does a second pass
 * write them, so one bad pair leaves the player unchanged. The changed player row is returned as
 * the "update" in "sync".
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Outset;
using FrameWork;
using System;
using LitJson;

public class ChangeDecorationService
{
    /// <summary>
    /// Created lazily on the first read of Instance and reused by every call after that.
    /// </summary>
    private static ChangeDecorationService _instance;

    public static ChangeDecorationService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChangeDecorationService();
            }
            return _instance;
        }
    }

    public void changeDecoration(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData jd = new JsonData();
        string id;
        requestParam.TryGetValue("id", out id);
        string pid;
        requestParam.TryGetValue("pid", out pid);

        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid))
        {
            jd["ec"] = ErrorCode.DATA_ERROR;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }

        // Each key is taken as a slot type and each value as a prop id; both are converted with
        // Convert.ToInt32, which throws on non-numeric text.
        Dictionary<string, string> idCount = ToolUtil.SplitByEquals(id);

        int playerid = Convert.ToInt32(pid);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", playerid });
        if (player == null)
        {
            jd["ec"] = ErrorCode.USER_NOT_FOUND;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }

        foreach (KeyValuePair<string, string> valuePair in idCount)
        {
            int propid = Convert.ToInt32(valuePair.Value);
            // A prop id of 0 clears the slot and needs no owned decoration; any other id must have
            // a player_decoration row for this player.
            if (propid != 0)
            {
                T_PlayerDecoration currentDecoration = DAO<T_PlayerDecoration>.GetInfoWithCondition("player_decoration", new object[] { "player_id", playerid, "prop_id", propid });
                if (currentDecoration == null)
                {
                    jd["ec"] = ErrorCode.NO_SET_THIS_DECORATION;
                    DataManager.Instance.handleData(jd, true, false, succ);
                    return;
                }
            }

            int type = Convert.ToInt32(valuePair.Key);
            // The ownership check runs before the type check, so an unowned prop in a bad slot
            // still gets the same NO_SET_THIS_DECORATION code.
            if (type < 1 || type > 3)
            {
                jd["ec"] = ErrorCode.NO_SET_THIS_DECORATION;
                DataManager.Instance.handleData(jd, true, false, succ);
                return;
            }

        }

        // The type is already known to be 1 to 3 here, so every pair hits exactly one of the three
        // fields.
        foreach (KeyValuePair<string, string> valuePair in idCount)
        {
            int type = Convert.ToInt32(valuePair.Key);
            if (type == 1)
            {
                player.skin = Convert.ToInt32(valuePair.Value);
            }
            else if (type == 2)
            {
                player.hat = Convert.ToInt32(valuePair.Value);
            }
            else if (type == 3)
            {
                player.mask = Convert.ToInt32(valuePair.Value);
            }

        }

        // Unlike AddAndSubEpService, only "sync" is filled; no "data" key is set.
        jd["ec"] = ErrorCode.OK;
        JsonData updateData = new JsonData();
        JsonData playerData = new JsonData();
        playerData["tbl"] = Constant.tbl_player;
        playerData["data"] = player.ToString();
        updateData.Add(playerData);

        JsonData syncData = new JsonData();
        syncData["update"] = updateData;
        jd["sync"] = syncData;
        DataManager.Instance.handleData(jd, true, false, succ);

    }
}
