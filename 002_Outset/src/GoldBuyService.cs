/*
 * Exchanges diamonds for gold. It reads the purchase type and player id from the request, and for
 * type 0 takes the exchange rate from the GoldBuy row with id 1 and the balances from the player's
 * player_money row. The changed money row goes into a sync update list, and the gained amount goes
 * into data. Every outcome, including error codes, goes to DataManager.Instance.handleData with
 * the success callback. The class is reached through a shared instance created on first use.
 */
using System;
using System.Collections.Generic;
using Outset;
using LitJson;

public class GoldBuyService
{
    /// <summary>
    /// Set on the first read of Instance and returned on every later read.
    /// </summary>
    private static GoldBuyService _instance;
	
    public GoldBuyService()
    {
    }
    public static GoldBuyService Instance
    {
        get
        {
            if (GoldBuyService._instance == null)
            {
                GoldBuyService._instance = new GoldBuyService();
            }
            return GoldBuyService._instance;
        }
    }


    public void GoldBuy(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData json = new JsonData();

        string strType;
        // TryGetValue leaves the string null when the key is absent, and the check below catches
        // that.
        requestParam.TryGetValue("type", out strType);
	    string strId;
	    requestParam.TryGetValue("pid", out strId);

	    // A missing or empty type or pid replies with error code 10000 before any lookup.
	    if (string.IsNullOrEmpty(strType) || string.IsNullOrEmpty(strId))
	    {
		    json["ec"] = 10000;
		    DataManager.Instance.handleData(json, true, false, succ);
		    return;
	    }
        JsonData tblDataList = new JsonData();
        JsonData tblData = new JsonData();

	    // Convert.ToInt32 throws a FormatException for a non-numeric type string.
	    int type = Convert.ToInt32(strType);
	    if (type == 0)
	    {
		    Outset.GoldBuy goldBuy = DAO<Outset.GoldBuy>.GetInfoWithCondition("GoldBuy", "id", 1);

		    int usediamond = goldBuy.diamond;
		    int gainGold = goldBuy.gold;

		    T_PlayerMoney playerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", strId);

		    // Too few diamonds replies with error code 105 before either balance is changed.
		    if (playerMoney.Diamond < usediamond)
		    {
			    json["ec"] = 105;
			    DataManager.Instance.handleData(json, true, false, succ);
			    return;
		    }
		    // Example: 25 diamonds and 100 gold, with a cost of 10 and a gain of 500, become 15
		    // diamonds and 600 gold.
		    playerMoney.Diamond = playerMoney.Diamond - usediamond;
		    playerMoney.Gold = playerMoney.Gold + gainGold;

		    JsonData tblPlayerMoneyData = new JsonData();
		    // The row is tagged with the player_money table constant so the sync update knows
		    // where it belongs.
		    tblPlayerMoneyData["tbl"] = Constant.tbl_player_money;
		    tblPlayerMoneyData["data"] = playerMoney.ToString();
		    tblDataList.Add(tblPlayerMoneyData);
		
		    /**
		     * count --> 购买金币数量
		     * crit --> 是否暴击 1-暴击 0-普通
		     */
		    JsonData dataExt = new JsonData();
		    dataExt["count"] = gainGold;
		    dataExt["crit"] = 1;
		    tblData.Add(dataExt);
	    }

	    // A type other than 0 skips the purchase and still replies with code 0, with empty update
	    // and data lists.
	    json["ec"] = 0;
	    JsonData sync = new JsonData();
	    sync["update"] = tblDataList;
	    json["data"] = tblData;
	    json["sync"] = sync;
	    DataManager.Instance.handleData(json, true, false, succ);
    }
}
