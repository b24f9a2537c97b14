/*
 * Buys one or more shop entries for gold or diamonds. shopPurchase parses the id parameter into an
 * item-id to count map, loads the matching PurchaseItem rows, checks per-item purchase limits,
 * totals the discounted cost, and expands each entry into [item id, amount, rev id] triples,
 * rolling random amounts for loot packages. After the balance checks it deducts the cost, grants
 * the triples through ServiceUtil.addItem into shared per-table pools, builds the sync update from
 * those pools, records limit usage and free-draw stats, and replies through
 * DataManager.handleData. setItemVal and getItemListFromLootItem both read the six item slots of a
 * PurchaseItem.
 */
using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using FrameWork;
using SDK;
using LitJson;
using UnityEngine.SceneManagement;
public class ShopPurchaseService{

	/// <summary>
	/// Lazily created by Instance and reused afterwards.
	/// </summary>
	private static ShopPurchaseService _instance;
	public ShopPurchaseService ()
	{
	}
	public static ShopPurchaseService Instance{

		get{ 
			if (_instance == null) {
				_instance = new ShopPurchaseService();
			}
			return _instance;
		}
	}
	/// <summary>
	/// Request keys: id (the item map text), pid, Type (1 charges gold, 2 charges diamonds, other
	/// values charge nothing) and optional discount. Error codes: 10000 missing parameter, 2
	/// unknown player, 703 purchase limit exceeded, 104 too little gold, 105 too few diamonds.
	/// </summary>
	public void shopPurchase(Dictionary<string,string> requestParam,Action<JsonData> succ,Action<int> fail=null,Action<int> sysFail=null){
		JsonData rn = new JsonData();
		string purchaseItem=null;
		requestParam.TryGetValue ("id", out purchaseItem);
		string pid = null;
		requestParam.TryGetValue ("pid", out pid);
		string type = null;
		requestParam.TryGetValue ("Type", out type);
		string discountStr;
		requestParam.TryGetValue ("discount", out discountStr);
		if (string.IsNullOrEmpty (purchaseItem) || string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(type)) {
			rn["ec"] = 10000;
			DataManager.Instance.handleData(rn,true,false,succ,null);
			return;
		}
		// Keys are read as item ids and values as the counts to buy, as the lookups below show.
		Dictionary<string,string>  MapS = ToolUtil.SplitByEquals(purchaseItem);
		int playerId = System.Convert.ToInt32(pid);
		int purType = System.Convert.ToInt32 (type);
		T_Player playerInfo = DAO<T_Player>.GetInfoWithCondition ("player", "id", playerId);
		if (playerInfo == null) {
			rn ["ec"] = 2;
			DataManager.Instance.handleData (rn, true, false, succ, null);
			return;
		}
		T_PlayerMoney playerMoneyInfo = DAO<T_PlayerMoney>.GetInfoWithCondition ("player_money"
			,"player_id", pid);
		List<string> itemIds = new List<string>();
		// Only keys that parse as integers go into the IN list, so it holds digits and commas
		// only.
		foreach (string key in MapS.Keys) {
			int itemId;
			if (int.TryParse (key, out itemId)) {
				itemIds.Add (itemId.ToString ());
			}
		}
		string[] itemArr = itemIds.ToArray ();
		string sql = "select * from PurchaseItem where id in(" + string.Join (",", itemArr) + ")";
		List<PurchaseItem> purItemList = DAO<PurchaseItem>.GetInfosWithSql (sql);
		int consumeGold = 0;
		int consumeDiamond = 0;
		List<int[]>items = new List<int[]>();
		// One pass per returned row prices the line and expands it into grant triples; ids absent
		// from the table simply produce no row.
		foreach (PurchaseItem purchaseItemInfo in purItemList) {
			int count = int.Parse(MapS [purchaseItemInfo.id.ToString ()]);
			// A limit of 0 means unlimited. With a start/end window, a record whose buyTime lies
			// in [start, end) counts toward the limit, while a record outside the window is
			// deleted at once so counting restarts. Without a window the record always counts.
			// Example: limit 5, totalNum 3, count 3 gives 6 > 5, so ec 703.
			if (purchaseItemInfo.limit != 0) {
				T_PlayerPuchaseLimitRecord pplr = DAO<T_PlayerPuchaseLimitRecord>.GetInfoWithCondition ("player_puchase_limit_record", 
					                                  "player_id", pid, "prop_id", purchaseItemInfo.id);
				if (purchaseItemInfo.start != 0 && purchaseItemInfo.end != 0) {	
					if (pplr != null) {
						if (pplr.buyTime >= purchaseItemInfo.start && pplr.buyTime < purchaseItemInfo.end) {
							if (purchaseItemInfo.limit < (pplr.totalNum + count)) {
								rn ["ec"] = 703;
								DataManager.Instance.handleData (rn, true, false, succ, null);
								return;
							}
						} else {
							string delSql="delete from player_puchase_limit_record where player_id="+playerId+" and prop_id="+purchaseItemInfo.id;
							DataStoreSinge.Instance.excuteSql(delSql);
						}
					}
				} else {
					if (pplr != null) {
						if (purchaseItemInfo.limit < (pplr.totalNum + count)) {
							rn ["ec"] = 703;
							DataManager.Instance.handleData (rn, true, false, succ, null);
							return;
						}
					}
				}
			}
			// The discount scales the line price and the cast truncates toward zero: price 30,
			// count 3, discount 0.5 gives 90 then 45; 25 at 0.9 gives 22.5 then 22.
			float disCount = 1f;
			if (!string.IsNullOrEmpty(discountStr)) {
				disCount = System.Convert.ToSingle (discountStr);
			}
			int consumePrice = purchaseItemInfo.price * count;
			consumePrice = (int)(consumePrice * disCount);
			if (purType == 1) {
				consumeGold += consumePrice;
			} else if (purType == 2) {
				consumeDiamond += consumePrice;
			}

			int itemType = purchaseItemInfo.store_type;
			int shopType= purchaseItemInfo.shop_type;

			// Package entries: the slot ids, repeated by their slot counts, are resolved to
			// LootItem rows, and each row gets a random amount between its min and max.
			if (itemType == Constant.storeType && shopType == Constant.awardTye) {
				List<int> lootItems =getItemListFromLootItem (purchaseItemInfo, purchaseItemInfo.id,count);
				List<LootItem> pkgInfo=ServiceUtil.Instance.getpkgLootitem (lootItems);
				for (int i = 0; i < pkgInfo.Count; i++) {
					LootItem li = pkgInfo [i];
					int num=ToolUtil.getRateInRange (li.min, li.max);
					int[] ints = new int[3];
					ints [0] = li.item_id;
					ints [1] = num;
					ints [2] = li.item_rev_id;
					items.Add (ints);
				}
			} else {
				// Fixed bundles add one triple per filled slot, scaled by the purchase count.
				setItemVal (items, purchaseItemInfo, count);
			}
		}
		// Balances are checked only after every line is totalled, so nothing is deducted or
		// granted when either currency falls short; limit-record deletes from the first pass have
		// already run by then.
		if (playerMoneyInfo.Gold < consumeGold) {
			rn ["ec"] = 104;
			DataManager.Instance.handleData (rn, true, false, succ, null);
			return;
		}
		if (playerMoneyInfo.Diamond < consumeDiamond) {
			rn ["ec"] = 105;
			DataManager.Instance.handleData (rn, true, false, succ, null);
			return;
		}
		// The cost is taken from playerMoneyInfo in memory before that object is handed to addItem
		// and getItemInfoSyncMap.
		playerMoneyInfo.Gold = playerMoneyInfo.Gold - consumeGold;
		playerMoneyInfo.Diamond = playerMoneyInfo.Diamond - consumeDiamond;

		rn ["ec"] = 0;
		JsonData data = new JsonData ();
		JsonData updateData = new JsonData ();
		// These pools and syncStatus are shared by every addItem call, so getItemInfoSyncMap can
		// build one update covering all granted items.
		Dictionary<string,T_PlayerConsumable> poolPC=new Dictionary<string,T_PlayerConsumable>();
		Dictionary<string,T_PlayerMaterial> poolPMa=new Dictionary<string,T_PlayerMaterial>();
		Dictionary<string,T_PlayerFragment> poolPF=new Dictionary<string,T_PlayerFragment>();
		Dictionary<string,T_PlayerWeapon> poolPW=new Dictionary<string,T_PlayerWeapon>();
		Dictionary<string,bool> syncStatus=new Dictionary<string,bool>();
		Dictionary<string,T_PlayerSkill> poolS=new Dictionary<string,T_PlayerSkill>();
		Dictionary<string,T_PlayerDecoration> poolD=new Dictionary<string, T_PlayerDecoration>();
		Dictionary<string,T_PlayerLansq> poolL=new Dictionary<string, T_PlayerLansq>();
		Dictionary<string,T_PlayerLansqForce> poolLF=new Dictionary<string, T_PlayerLansqForce>();

		foreach (int[] item in items) {
			ServiceUtil.Instance.addItem (playerInfo, playerMoneyInfo, poolPC, poolPMa, poolPF, poolPW, item
				, playerId,syncStatus,poolS,poolD,poolL,poolLF);
		}
		// Gold and diamond are always flagged for sync because the cost was taken from the money
		// row above, even when a total is 0.
		if (!syncStatus.ContainsKey (Constant.addGold)) {
			syncStatus.Add (Constant.addGold, true);
		} else {
			syncStatus [Constant.addGold] = true;
		}
		if (!syncStatus.ContainsKey (Constant.addDiamond)) {
			syncStatus.Add (Constant.addDiamond, true);
		} else {
			syncStatus [Constant.addDiamond] = true;
		}
		updateData=ServiceUtil.Instance.getItemInfoSyncMap (playerInfo, playerMoneyInfo, poolPC, poolPMa, poolPF, poolPW
			, poolS, poolD, poolL, poolLF, syncStatus);
		// updateItemRelatedAchive fills oldAchiveList; each entry is merged into updateData just
		// before the reply.
		List<T_PlayerAchivement> oldAchiveList=new List<T_PlayerAchivement>();
		ServiceUtil.Instance.updateItemRelatedAchive (poolPW, poolS, poolD, poolL, playerId, oldAchiveList);
		// Limit usage is recorded only after the purchase succeeded: a missing record (including
		// one deleted in the first pass) is inserted with the count, otherwise the count is added
		// to total_num and buy_time becomes now.
		foreach (PurchaseItem purchaseItemInfo in purItemList) {
			int count = int.Parse(MapS [purchaseItemInfo.id.ToString ()]);
			if (purchaseItemInfo.limit != 0) {
				T_PlayerPuchaseLimitRecord pplr = DAO<T_PlayerPuchaseLimitRecord>.GetInfoWithCondition ("player_puchase_limit_record", 
					                                  "player_id", pid, "prop_id", purchaseItemInfo.id);
				string sql_limit = string.Empty;
				if (pplr == null) {
					sql_limit = "insert into player_puchase_limit_record(player_id,prop_id,total_num,buy_time) values(" + playerId + "," + purchaseItemInfo.id + "," + count + "," + ToolUtil.getTimeNow () + ")";
				} else {
					sql_limit = "update player_puchase_limit_record set total_num=total_num+" + count + ", buy_time=" + ToolUtil.getTimeNow () + " where player_id=" + playerId + " and prop_id=" + purchaseItemInfo.id;
				}
				DataStoreSinge.Instance.excuteSql (sql_limit);
			}
		}
		// A free draw (discount 0) starts its timer and uses up one of the day's free draws:
		// ggacha for gold, dgacha for diamonds.
		if (discountStr == "0" && (purType == 1 || purType == 2)) {
			string gacha = purType == 1 ? "ggacha" : "dgacha";
			// The check compares raw text, so only exactly "0" counts as a free draw; the column
			// prefix is one of two fixed strings, while the timestamp and player id are bound as
			// parameters.
			DBManager.Instance.executeUpdate ("update player_daily_stats set " + gacha + "_time=?, " + gacha + "_count=" + gacha + "_count+1 where player_id=?", (int)TimeUtil.GetLocalTS (), playerId);
		}

		// data lists every granted triple as {id, count, rev}, including rolled loot amounts.
		foreach (int[] item in items) {
			JsonData data_item = new JsonData ();
			data_item ["id"] = item [0];
			data_item ["count"] = item [1];
			data_item ["rev"] = item [2];
			data.Add (data_item);
		}

		rn ["data"] = data;
		foreach (T_PlayerAchivement oldAchive in oldAchiveList) {
			ServiceUtil.Instance.addPlayerAchiveToSync (oldAchive, updateData);
		}
		rn ["sync"] = updateData;

		DataManager.Instance.handleData (rn, true, false, succ, null);
	}
	/// <summary>
	/// Appends one triple per slot with a positive id, using slot count × num as the amount; e.g.
	/// slot 1 with id 11 and num 2, bought 3 times, adds [11, 6, rev]. Slots with id 0 are skipped
	/// whatever their count.
	/// </summary>
	private void setItemVal(List<int[]> itemList,PurchaseItem pinfo, int num){
		if(pinfo.item1_id>0){
			int[] ints = new int[3];
			ints[0]=pinfo.item1_id;
			ints[1]=pinfo.item1_num*num;
			ints[2]=pinfo.item1_rev_id;
			itemList.Add(ints);
		}
		if(pinfo.item2_id>0){
			int[] ints = new int[3];
			ints[0]=pinfo.item2_id;
			ints[1]=pinfo.item2_num*num;
			ints[2]=pinfo.item2_rev_id;
			itemList.Add(ints);
		}
		if(pinfo.item3_id>0){
			int[] ints = new int[3];
			ints[0]=pinfo.item3_id;
			ints[1]=pinfo.item3_num*num;
			ints[2]=pinfo.item3_rev_id;
			itemList.Add(ints);
		}
		if(pinfo.item4_id>0){
			int[] ints = new int[3];
			ints[0]=pinfo.item4_id;
			ints[1]=pinfo.item4_num*num;
			ints[2]=pinfo.item4_rev_id;
			itemList.Add(ints);
		}
		if(pinfo.item5_id>0){
			int[] ints = new int[3];
			ints[0]=pinfo.item5_id;
			ints[1]=pinfo.item5_num*num;
			ints[2]=pinfo.item5_rev_id;
			itemList.Add(ints);
		}
		if(pinfo.item6_id>0){
			int[] ints = new int[3];
			ints[0]=pinfo.item6_id;
			ints[1]=pinfo.item6_num*num;
			ints[2]=pinfo.item6_rev_id;
			itemList.Add(ints);
		}
	}
	/// <summary>
	/// Returns the player's row for unlockAchive with Status set to 1, creating it if missing;
	/// nothing is saved here. For the listed counting types a new row starts Param1 at the highest
	/// Param1 the player already holds on any achievement of the same type, e.g. existing values 30
	/// and 50 give 50. The pve-level type starts at 0, and Param2 and Param3 start at 0.
	/// </summary>
	private T_PlayerAchivement unlockAchivement(Achivement unlockAchive,T_PlayerAchivement lastAchive){
		T_PlayerAchivement playerAchieve = DAO<T_PlayerAchivement>.GetInfoWithCondition ("player_achivement","player_id"
			,lastAchive.Player_id,"achive_id",unlockAchive.id);

		if (playerAchieve == null) {
			playerAchieve = new T_PlayerAchivement ();
			playerAchieve.Player_id = lastAchive.Player_id;
			playerAchieve.Achive_id = unlockAchive.id;
			int type = unlockAchive.type;
			if (type == Constant.achieve_bless || 
				type == Constant.achieve_weapon_collect_num || 
				type == Constant.achieve_headshot || 
				type == Constant.achieve_kill_enemy || 
				type == Constant.achieve_collect_decoration||
				type == Constant.achieve_challenge_score ||
				type == Constant.achieve_actor_level ||
				type == Constant.achieve_lans_level  ||
				type == Constant.achieve_weapon_level ||
				type == Constant.achieve_to_challenge_level 
			)
			{
				List<Achivement> alist=DAO<Achivement>.GetInfosWithCondition ("Achivement", "type",type);
				int param1=0;
				foreach (Achivement al in alist) {
					int altype = al.id;
					T_PlayerAchivement playerAchieve_old = DAO<T_PlayerAchivement>.GetInfoWithCondition ("player_achivement","player_id"
						,lastAchive.Player_id,"achive_id",altype);
					if (playerAchieve_old != null) {
						if (playerAchieve_old.Param1 > param1) {
							param1 = playerAchieve_old.Param1;
						}
					}
				}
				playerAchieve.Param1 = param1;
			} else if (type == Constant.achieve_to_pve_level) {
				playerAchieve.Param1 = 0;
			}
			playerAchieve.Param2 = 0;
			playerAchieve.Param3 = 0;
		}
		playerAchieve.Status = 1;
		return playerAchieve;
	}
	/// <summary>
	/// Flattens the slots into a list in which each slot id appears once per unit of its count:
	/// slot 1 (id 7, num 2) and slot 2 (id 9, num 1) give [7, 7, 9]. A null pie gives an empty
	/// list.
	/// </summary>
	public List<int> getItemListFromLootItem(PurchaseItem pie,int id,int num){
		List<int>result=new List<int>();
		if(pie!=null){
			if (pie.item1_id > 0) {
				if (pie.item1_num > 0) {
					for (int i = 0; i < pie.item1_num; i++) {
						result.Add(pie.item1_id);
					}
				}
			} 
			if (pie.item2_id > 0) {
				if (pie.item2_num > 0) {
					for (int i = 0; i < pie.item2_num; i++) {
						result.Add(pie.item2_id);
					}
				}
			}
			if (pie.item3_id > 0) {
				if (pie.item3_num > 0) {
					for (int i = 0; i < pie.item3_num; i++) {
						result.Add(pie.item3_id);
					}
				}
			}
			if (pie.item4_id > 0) {
				if (pie.item4_num > 0) {
					for (int i = 0; i < pie.item4_num; i++) {
						result.Add(pie.item4_id);
					}
				}
			}
			if (pie.item5_id > 0) {
				if (pie.item5_num > 0) {
					for (int i = 0; i < pie.item5_num; i++) {
						result.Add(pie.item5_id);
					}
				}
			}
			if (pie.item6_id > 0) {
				if (pie.item6_num > 0) {
					for (int i = 0; i < pie.item6_num; i++) {
						result.Add(pie.item6_id);
					}
				}
			}
		}
		return result;
	}
}
