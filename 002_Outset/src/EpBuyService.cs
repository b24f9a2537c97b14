using System;
using System.Collections.Generic;
using UnityEngine;
using Outset;
using FrameWork.Commercialization;
using LitJson;

/// <summary>
/// Refills energy to the cap for diamonds: 5 for the first purchase ("IsFirst"), the FullEp static
/// value afterwards.
/// </summary>
public class EpBuyService
{
    private static EpBuyService _instance;

    public static EpBuyService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EpBuyService();
            }
            return _instance;
        }
    }

    public void EpBuy(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData jd = new JsonData();
        string pidStr;
        requestParam.TryGetValue("pid", out pidStr);
        string isFirstStr;
        requestParam.TryGetValue("IsFirst", out isFirstStr);
        if (string.IsNullOrEmpty(pidStr) || string.IsNullOrEmpty(isFirstStr))
        {
            jd["ec"] = ErrorCode.DATA_ERROR;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }

        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", pidStr });
        T_PlayerMoney playerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, new object[] { "player_id", pidStr });
        if (player == null || playerMoney == null)
        {
            jd["ec"] = 2;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }

        bool isFirst = Convert.ToBoolean(isFirstStr);
        int cost = isFirst ? 5 : (int)StaticValueManager.Instance.GetStaticValue(StaticType.FullEp);
        if (playerMoney.Diamond < cost)
        {
            jd["ec"] = 105;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        playerMoney.Diamond -= cost;

        if (VipController.Instance.isVip)
        {
            player.ep_update = (int)VipController.Instance.currentCard.energyMax;
        }
        player.ep = player.ep_update;
        if (isFirst)
        {
            // the first-purchase price is offered only once
            PlayerPrefs.SetFloat("IsFirstBuyEP", 1);
        }

        JsonData updateData = new JsonData();
        JsonData playerData = new JsonData();
        playerData["tbl"] = Constant.tbl_player;
        playerData["data"] = player.ToString();
        updateData.Add(playerData);
        JsonData moneyData = new JsonData();
        moneyData["tbl"] = Constant.tbl_player_money;
        moneyData["data"] = playerMoney.ToString();
        updateData.Add(moneyData);

        jd["ec"] = ErrorCode.OK;
        JsonData syncData = new JsonData();
        syncData["update"] = updateData;
        jd["data"] = updateData;
        jd["sync"] = syncData;
        DataManager.Instance.handleData(jd, true, false, succ);
    }
}
