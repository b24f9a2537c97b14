/*
 * Credits a recharge package to a player. It checks that the player exists, looks up the Recharge
 * row by the gp id, and adds its diamonds and derived gold to the player's money row. The response
 * goes out through DataManager.handleData, and the error codes use the same succ path: 10000 for a
 * missing parameter, 2 for a missing player or money row, and 1101 for an unknown recharge id.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;
public class DBuyService  {

	private static DBuyService _instance;
	public static DBuyService Instance 
	{
		get
		{
			if (_instance == null) {
				_instance = new DBuyService ();
			}
			return _instance;
		}
	}

	public void dBuy(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
	{
		JsonData data = new JsonData();
		string id,playerId,isFirstTime;
		requestParam.TryGetValue("gp", out id);
		requestParam.TryGetValue("playerId", out playerId);
		requestParam.TryGetValue("isFirstTime", out isFirstTime);
		if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty (playerId)||string.IsNullOrEmpty(isFirstTime))
		{
			data["ec"] = 10000;
			DataManager.Instance.handleData(data, true, false, succ);
			return;
		}
		// Convert.ToInt32 throws on a non-numeric playerId before any lookup runs.
		int Id = Convert.ToInt32 (playerId);
		T_Player player=DAO<T_Player>.GetInfoWithCondition("player","id",Id);
		if (player==null) {
			data["ec"] = 2;
			DataManager.Instance.handleData(data, true, false, succ);
			return ;
		}

		//获取充值对象
		Recharge rec = null;
		int rechargeId;
		// A gp value that is not an integer leaves rec null and falls through to ec 1101 instead
		// of throwing.
		if (int.TryParse (id, out rechargeId)) {
			rec=DAO<Recharge>.GetInfoWithSql ("select * from Recharge where id = " + rechargeId);
		}
		if (rec==null) {
			data["ec"] = 1101;
			DataManager.Instance.handleData(data, true, false, succ);
			return;
		}

		//获取数据配置的充值金额和钻石，
		//发放给 玩家
		int money = StaticVoidCtrl.MaxChapterAwardInt (rec.gold);
		int diamond=rec.diamond;

		int isDo=Convert.ToInt32(isFirstTime);
		// Only the value 1 doubles both amounts, so diamond 60 and gold 500 become 120 and 1000;
		// any other integer leaves them unchanged.
		if (isDo==1) {
			diamond+=diamond;
			money += money;
		}
		T_PlayerMoney tplayerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition (Constant.tbl_player_money, "player_id", playerId);		//get money info
		if (tplayerMoney == null) {
			data ["ec"] = 2;
			DataManager.Instance.handleData(data, true, false, succ);
			return;
		}
		tplayerMoney.Diamond +=diamond;
		tplayerMoney.Gold +=money;

		data ["ec"] = 0;
		JsonData sync=new JsonData ();
		JsonData updateArray=new JsonData ();
		sync=getDiamondInfoSyncMap (tplayerMoney);
		data ["sync"]=sync;

		HudManager.Instance.HideWaitView ();
		DataManager.Instance.handleData(data, true, false, succ);
	}

	public JsonData getDiamondInfoSyncMap(T_PlayerMoney pme)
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
/// <summary>
/// Plain pair of gold and gem amounts; the parameterless constructor leaves both at zero.
/// </summary>
public class AddMoney
{
	public int Gold;
	public int Gem;
	public AddMoney()
	{

	}
	public AddMoney(int _Gold,int _Gem)
	{
		Gold = _Gold;
		Gem = _Gem;
	}
}
