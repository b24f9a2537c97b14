using System;
using System.Collections.Generic;
using Outset;
using LitJson;

/// <summary>
/// Grants gold and diamonds won from a rewarded video to the current player.
/// </summary>
public class DGAddService
{
    private static DGAddService _instance;

    public static DGAddService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DGAddService();
            }
            return _instance;
        }
    }

    public void AddReward(int gold, int gem, Action<AddMoney> callback)
    {
        JsonData rn = new JsonData();
        int pid = UserRoleManager.Instance.userRoleInfo.srvData.id;
        T_PlayerMoney playerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", pid);
        if (playerMoney == null)
        {
            rn["ec"] = 2;
            DataManager.Instance.handleData(rn, true, false, null);
            return;
        }
        playerMoney.Gold += gold;
        playerMoney.Diamond += gem;

        JsonData tblData = new JsonData();
        tblData["tbl"] = Constant.tbl_player_money;
        tblData["data"] = playerMoney.ToString();
        JsonData updateArray = new JsonData();
        updateArray.Add(tblData);
        JsonData sync = new JsonData();
        sync["update"] = updateArray;

        rn["ec"] = 0;
        rn["sync"] = sync;
        DataManager.Instance.handleData(rn, true, false, delegate (JsonData succ)
        {
            if (callback != null)
            {
                callback(new AddMoney(gold, gem));
            }
        });
    }
}
