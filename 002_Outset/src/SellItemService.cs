/*
 * Sells a quantity of one prop back for gold. sellItem parses id, pid, cnt and the local row id
 * dbid, loads the player and the Props definition, and asks checkHasEoughNumOrWeaponLocked whether
 * the sale is allowed. It then lowers or removes the owned stock according to the prop type and
 * credits price × count gold. The reply goes through DataManager.handleData with an ec code and a
 * sync block split into update and delete lists of table rows.
 */
using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using FrameWork;
using SDK;
using LitJson;
using UnityEngine.SceneManagement;
public class SellItemService{
	/// <summary>
	/// Lazily created by Instance; later accesses reuse it.
	/// </summary>
	private static SellItemService _instance;
	public SellItemService ()
	{
	}
	public static SellItemService Instance{

		get{ 
			if (_instance == null) {
				_instance = new SellItemService();
			}
			return _instance;
		}
	}
	/// <summary>
	/// Rejects with ec 10000 when id, pid or cnt is missing, ec 2 for an unknown player, ec 701 for
	/// an unknown prop, ec 702 when the check returns 0 and ec 409 when it returns 1 or 3.
	/// int.Parse throws on non-numeric input instead of producing an error code.
	/// </summary>
	public void sellItem(Dictionary<string,string> requestParam,Action<JsonData> succ){
		string id=string.Empty;
		string pid=string.Empty;
		string num=string.Empty;
		// dbid is read only for types 1 and 12, where it names the single owned weapon or skill
		// row being sold.
		string localId=string.Empty;
		requestParam.TryGetValue ("id", out id);
		requestParam.TryGetValue ("pid", out pid);
		requestParam.TryGetValue ("cnt", out num);
		requestParam.TryGetValue ("dbid", out localId);

		JsonData rn = new JsonData();
		if(string.IsNullOrEmpty(id)||string.IsNullOrEmpty(pid)||string.IsNullOrEmpty(num)){
			rn["ec"]=10000;
			DataManager.Instance.handleData(rn,true,false,succ,null);
			return;
		}
		int playerId = int.Parse (pid);
		int propId = int.Parse (id);
		int count = int.Parse (num);
		T_Player playerInfo=DAO<T_Player>.GetInfoWithCondition("player","id",playerId);
		if (playerInfo == null) {
			rn["ec"]=2;
			DataManager.Instance.handleData(rn,true,false,succ,null);
			return;
		}
		Props propInfo=DAO<Outset.Props>.GetInfoWithCondition ("Props", "id", propId);
		if(propInfo==null){
			rn["ec"]=701;
			DataManager.Instance.handleData(rn,true,false,succ,null);
			return;
		}
		// Status values: 2 allows the sale, 0 means too little stock, a missing row or an
		// unhandled type, 1 means locked and 3 means equipped.
		int st=checkHasEoughNumOrWeaponLocked (playerId, count, propInfo, localId);
		if (st == 0) {
			rn["ec"]=702;
			DataManager.Instance.handleData(rn,true,false,succ,null);
			return;
		}else if (st == 1 || st == 3) {
			rn["ec"]=409;
			DataManager.Instance.handleData(rn,true,false,succ,null);
			return;
		}
		rn["ec"]=0;
		JsonData data = new JsonData ();
		JsonData updatedJson  = new JsonData ();
		JsonData deleteJson  = new JsonData ();

		// Dispatch by prop type: 3 and 5 subtract through ServiceUtil helpers, 4 and 8 subtract
		// here, and 1 and 12 queue the whole row for deletion. Every other type was already
		// rejected with 702 by the check, which returns 0 for it.
		int type = propInfo.type;

		if (type == 3) {
			T_PlayerConsumable ptc = ServiceUtil.Instance.minusConsume (playerId, count, propId) ;
			if (ptc != null) {
				JsonData jptc = new JsonData ();
				jptc ["tbl"] = Constant.tbl_player_consumable;
				jptc ["data"] = ptc.ToString ();
				if (jptc.Count > 0) {
					updatedJson.Add (jptc);
				} else {
					deleteJson.Add (jptc);
				}
			}

		} else if (type == 5) {
			T_PlayerMaterial pm = ServiceUtil.Instance.minusMaterial (playerId, count, propId);
			if (pm != null) {
				JsonData jpm = new JsonData ();
				jpm ["tbl"] = Constant.tbl_player_material;
				jpm ["data"] = pm.ToString ();
				if (jpm.Count > 0) {
					updatedJson.Add (jpm);
				} else {
					deleteJson.Add (jpm);
				}
			}
			

		} else if (type == 4) {
			T_PlayerFragment pf = DAO<T_PlayerFragment>.GetInfoWithCondition (Constant.tbl_player_fragment, "player_id", playerId, "prop_id", propId);
			// The check above guaranteed Count ≥ count, so the result is zero or more; a row left
			// at zero is still sent as an update.
			pf.Count = pf.Count - count;
			JsonData jpf = new JsonData ();
			jpf ["tbl"] = Constant.tbl_player_fragment;
			jpf ["data"] = pf.ToString ();
			updatedJson.Add (jpf);
		} else if (type == 8) {
			T_PlayerDecoration pd = DAO<T_PlayerDecoration>.GetInfoWithCondition (Constant.tbl_player_decoration, "player_id", playerId, "prop_id", propId);
			// Decorations pass the check only with count 1, so this always removes exactly one.
			pd.Count = pd.Count - count;
			JsonData jpd = new JsonData ();
			jpd ["tbl"] = Constant.tbl_player_decoration;
			jpd ["data"] = pd.ToString ();
			updatedJson.Add (jpd);
		} else if (type == 1) {
			// Weapons are sold one at a time (the check requires count 1) and their row, found by
			// local id, goes into the delete list.
			int weaponLid = int.Parse (localId);
			T_PlayerWeapon pm = DAO<T_PlayerWeapon>.GetInfoWithCondition (Constant.tbl_player_weapon, "id", weaponLid);
			JsonData jpm  = new JsonData ();
			jpm ["tbl"] = Constant.tbl_player_weapon;
			jpm ["data"] = pm.ToString ();
			deleteJson.Add (jpm);
		} else if (type == 12) {
			// Skills follow the same one-at-a-time, delete-by-local-id rule as weapons.
			int skillLid = int.Parse (localId);
			T_PlayerSkill pm = DAO<T_PlayerSkill>.GetInfoWithCondition (Constant.tbl_player_skill, "id", skillLid);
			JsonData jpm  = new JsonData ();
			jpm ["tbl"] = Constant.tbl_player_skill;
			jpm ["data"] = pm.ToString ();
			deleteJson.Add (jpm);
		}
		// Gold credited is the definition price times the count; e.g. price 50, count 3 adds 150
		// gold.
		int totalAddGold = propInfo.price * count;

		T_PlayerMoney pmy = DAO<T_PlayerMoney>.GetInfoWithCondition (Constant.tbl_player_money, "player_id", playerId);
		// The money row is synced in the update list after the stock change, so the reply carries
		// both sides of the sale.
		pmy.addGold (totalAddGold, false);

		JsonData jpmy = new JsonData ();
		jpmy ["tbl"] = Constant.tbl_player_money;
		jpmy ["data"] = pmy.ToString ();
		updatedJson.Add (jpmy);

		data ["update"] = updatedJson;
		string deleteT = deleteJson.ToJson ();
		if (deleteT.Length > 0) {
			data ["delete"] = deleteJson;
		}
		rn ["sync"] = data;
		DataManager.Instance.handleData(rn,true,false,succ,null);
	}
	/// <summary>
	/// Decides whether playerid may sell num units of prop. Counted types 3, 4 and 5 need an owned
	/// row whose Count is at least num. Weapons (1) and skills (12) are looked up by dbId and pass
	/// only for num 1 when neither locked nor equipped; otherwise locked gives 1, then equipped
	/// gives 3, else 0. Example: a weapon with locked 1 and equiped 2 returns 1, because locked is
	/// tested first.
	/// </summary>
	private int checkHasEoughNumOrWeaponLocked(int playerid,int num,Props prop,string dbId){
		int propId = prop.id;
		int propType = prop.type;
		if (propType == 3) {
			T_PlayerConsumable pc = Outset.DAO<T_PlayerConsumable>.GetInfoWithCondition (Constant.tbl_player_consumable
				, "player_id", playerid, "prop_id", propId);
			if (pc != null) {
				if (pc.Count >= num) {
					return 2;//材料足够
				} else {
					return 0;//材料不够
				}
			} else {
				return 0;
			}
		}else if (propType == 4) {
			T_PlayerFragment pf = Outset.DAO<T_PlayerFragment>.GetInfoWithCondition (Constant.tbl_player_fragment
				, "player_id", playerid, "prop_id", propId);
			if (pf != null) {
				if (pf.Count >= num) {
					return 2;//材料足够
				} else {
					return 0;//材料不够
				}
			} else {
				return 0;
			}
		}else if (propType == 5) {
			T_PlayerMaterial pe = Outset.DAO<T_PlayerMaterial>.GetInfoWithCondition (Constant.tbl_player_material
				, "player_id", playerid, "prop_id", propId);
			if (pe != null) {
				if (pe.Count >= num) {
					return 2;//材料足够
				} else {
					return 0;//材料不够
				}
			} else {
				return 0;
			}
		}else if (propType == 1) {
			// An absent or non-numeric dbId makes int.Parse throw here.
			int dbIdNum=int.Parse(dbId);
			T_PlayerWeapon pe = Outset.DAO<T_PlayerWeapon>.GetInfoWithCondition (Constant.tbl_player_weapon
				, "id",dbIdNum);
			if (pe != null) {
				if(num==1&&pe.locked==0&&pe.equiped==0){
					return 2;
				}

				if (pe.locked==1) {
					return 1;
				}
				if (pe.equiped!=0) {
					return 3;
				}
				return 0;
			} else {
				return 0;
			}
		}else if (propType == 12) {
			int dbIdNum=int.Parse(dbId);
			T_PlayerSkill pe = Outset.DAO<T_PlayerSkill>.GetInfoWithCondition (Constant.tbl_player_skill
				, "id",dbIdNum);
			if (pe != null) {
				if (num == 1 && pe.locked == 0 && pe.equiped == 0) {
					return 2;
				}

				if (pe.locked==1) {
					return 1;
				}
				if (pe.equiped!=0) {
					return 3;
				}
				return 0;
			} else {
				return 0;
			}
		}else if (propType == 8) {
			T_PlayerDecoration pe = Outset.DAO<T_PlayerDecoration>.GetInfoWithCondition (Constant.tbl_player_decoration
				, "player_id",playerid, "prop_id",propId);
			if (pe != null) {
				// Only a single-unit sale passes for decorations.
				if (num==1) {
					return 2;
				}
				return 0;
			} else {
				return 0;
			}
		}
		return 0;
	}
}
