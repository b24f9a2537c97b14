/*
 * Adds an amount to one player's gold or diamond and returns the result through
 * DataManager.handleData as a response. The response carries ec 10000 for a missing parameter, ec
 * 2 when no money row exists, and otherwise ec 0 with a sync map of the updated row.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;
public class CustomAddG  {
	private static CustomAddG _instance;
	public static CustomAddG Instance 
	{
		get
		{
			if (_instance == null) {
				_instance = new CustomAddG ();
			}
			return _instance;
		}
	}

	public void CustomAdd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
	{
		JsonData data = new JsonData();
		string playerId,Money,MoneyType;
		requestParam.TryGetValue("playerId", out playerId);
		requestParam.TryGetValue("Money", out Money);
		requestParam.TryGetValue("MoneyType", out MoneyType);
		if (string.IsNullOrEmpty(playerId)||string.IsNullOrEmpty(Money)||
			string.IsNullOrEmpty(MoneyType))
		{
			data["ec"] = 10000;
			DataManager.Instance.handleData(data, true, false, succ);
			return;
		}
		// Convert.ToInt32 throws on non-numeric text, and a negative amount lowers the balance.
		int money = Convert.ToInt32 (Money);

		T_PlayerMoney tplayerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition (Constant.tbl_player_money, "player_id", playerId);		//get money info
		if (tplayerMoney == null) {
			data ["ec"] = 2;
			DataManager.Instance.handleData(data, true, false, succ);
			return;
		}
		// Only "gold" and "diamond" change a balance; any other type still returns ec 0 with the
		// unchanged row.
		if (MoneyType == "gold") {
			tplayerMoney.Gold +=money;
		} else if (MoneyType == "diamond") {
			tplayerMoney.Diamond +=money;
		}

		data ["ec"] = 0;
		JsonData sync=new JsonData ();
		JsonData updateArray=new JsonData ();
		sync=GetSyncMap (tplayerMoney);
		data ["sync"]=sync;
		DataManager.Instance.handleData(data, true, false, succ);
	}

	/// <summary>
	/// Builds {"update": [{tbl, data}]} holding only the money row, serialized by its ToString.
	/// </summary>
	private JsonData GetSyncMap(T_PlayerMoney pme)
	{
		JsonData ttp = new JsonData();			//sync data
		JsonData updateArray = new JsonData();
		JsonData newObject = new JsonData();
		newObject["tbl"] = Constant.tbl_player_money;
		newObject["data"] = pme.ToString();
		updateArray.Add(newObject);
		ttp["update"] = updateArray;
		return ttp;
	}
}
