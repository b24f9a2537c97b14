/*
 * Three handlers change a player's energy (ep) and energy cap (ep_update) in memory, then return
 * the player row as a single "update" entry. The cap comes from the current VIP card's energyMax
 * when VipController reports VIP, and from the static EnergyMax value otherwise. AddTotalEp resets
 * the cap, AddEpCallBack refills ep to the cap, and AddAndSubEp adds a signed amount with
 * clamping. Each handler puts the same update list in both "data" and "sync".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Outset;
using FrameWork;
using System;
using FrameWork.Commercialization;
using LitJson;

public class AddAndSubEpService
{
    /// <summary>
    /// Created lazily on the first read of Instance and reused by every call after that.
    /// </summary>
    private static AddAndSubEpService _instance;

    public static AddAndSubEpService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AddAndSubEpService();
            }
            return _instance;
        }
    }

    //添加总体力
    public void AddTotalEp(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        // Only a missing or empty pid is rejected; there is no check that the player row was
        // found.
        JsonData jd = new JsonData();
        string pidStr;
        requestParam.TryGetValue("pid", out pidStr);
        if (string.IsNullOrEmpty(pidStr))
        {
            jd["ec"] = ErrorCode.DATA_ERROR;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }

        JsonData updateData = new JsonData();
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", pidStr });

        // For VIP players the cap becomes the card maximum and ep is not clamped. For others ep is
        // also lowered to the new cap: for example, ep 120 with EnergyMax 100 becomes 100.
        if (VipController.Instance.isVip)
        {
            player.ep_update = (int)VipController.Instance.currentCard.energyMax;

        }
        else
        {
            player.ep_update = (int)StaticValueManager.Instance.GetStaticValue(StaticType.EnergyMax);
            if (player.ep > player.ep_update)
            {
                player.ep = player.ep_update;
            }
        }
        // The full player row is serialized with ToString and tagged with the player table name,
        // the same shape the other services use for updates.
        JsonData renewPlayerData = new JsonData();
        renewPlayerData["tbl"] = Constant.tbl_player;
        renewPlayerData["data"] = player.ToString();
        updateData.Add(renewPlayerData);

        jd["ec"] = ErrorCode.OK;
        JsonData syncData = new JsonData();
        syncData["update"] = updateData;

        // The same updateData object is placed under both "data" and "sync"."update".
        jd["data"] = updateData;
        jd["sync"] = syncData;

        DataManager.Instance.handleData(jd, true, false, succ);
    }

    public void AddEpCallBack(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        // Refills energy to the cap; fail and sysFail are never called, since errors also go
        // through succ.
        JsonData jd = new JsonData();
        string pidStr;
        requestParam.TryGetValue("pid", out pidStr);
        if (string.IsNullOrEmpty(pidStr))
        {
            jd["ec"] = ErrorCode.DATA_ERROR;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }

        JsonData updateData = new JsonData();
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", pidStr });

        // Only VIP refreshes ep_update from the card before the refill; non-VIP players are filled
        // to the cap already stored on the row.
        if (VipController.Instance.isVip)
        {
            player.ep_update = (int)VipController.Instance.currentCard.energyMax;
            player.ep = player.ep_update;
        }
        else
        {
            player.ep = player.ep_update;
        }      
        JsonData renewPlayerData = new JsonData();
        renewPlayerData["tbl"] = Constant.tbl_player;
        renewPlayerData["data"] = player.ToString();
        updateData.Add(renewPlayerData);

        jd["ec"] = ErrorCode.OK;
        JsonData syncData = new JsonData();
        syncData["update"] = updateData;

        jd["data"] = updateData;
        jd["sync"] = syncData;

        DataManager.Instance.handleData(jd, true, false, succ);
    }


    //加减体力
        public void AddAndSubEp(IDictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        // num may be negative, which subtracts energy; both parameters are required.
        JsonData jd = new JsonData();
        string numStr;
        requestParam.TryGetValue("num", out numStr);
        string pidStr;
        requestParam.TryGetValue("pid", out pidStr);
        if (string.IsNullOrEmpty(numStr) || string.IsNullOrEmpty(pidStr))
        {
            jd["ec"] = ErrorCode.DATA_ERROR;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }

        JsonData updateData = new JsonData();
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", pidStr });
        // energyMax is resolved the same way AddTotalEp sets the cap, but it is only compared
        // against, not written to ep_update.
        int energyMax = 0;
        if (VipController.Instance.isVip)
        {
            energyMax = (int)VipController.Instance.currentCard.energyMax;
        }
        else
        {
            energyMax = (int)StaticValueManager.Instance.GetStaticValue(StaticType.EnergyMax);
        }
        
        // The checks run in order and the first match wins. For example, with ep 30 and ep_update
        // 50, num 25 gives 55, which becomes 50; num -40 gives -10, which becomes 0; num 5 gives
        // 35. The energyMax branch is reached only when the sum is below ep_update, so it matters
        // only when energyMax is lower than ep_update.
        if (player.ep + int.Parse(numStr) >= player.ep_update)
        {
            player.ep = player.ep_update;
        }
        else if (player.ep + int.Parse(numStr) <= 0)
        {
            player.ep = 0;
        }
        else if(player.ep + int.Parse(numStr) >= energyMax)
        {
            player.ep = energyMax;
        }
        else
        {
            player.ep += int.Parse(numStr);
        }
        JsonData renewPlayerData = new JsonData();
        renewPlayerData["tbl"] = Constant.tbl_player;
        renewPlayerData["data"] = player.ToString();
        updateData.Add(renewPlayerData); 

        jd["ec"] = ErrorCode.OK;
        JsonData syncData = new JsonData();
        syncData["update"] = updateData;

        jd["data"] = updateData;
        jd["sync"] = syncData;

        DataManager.Instance.handleData(jd, true, false, succ);
    }



}
