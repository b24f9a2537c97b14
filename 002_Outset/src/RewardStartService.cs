/*
 * Handles a stage-start request on the client: it reads id, pid and mode from the request map,
 * loads the player row, and answers through DataManager.handleData with an ec code and a sync
 * block of updated table rows. stageStart may take one ep from the player before building the
 * reply, while stageStartAD builds the same reply without touching ep. Both raise the level-module
 * status counter and report the start to the SDK analytics manager. getPlayerStageLevel returns a
 * stored stage-level row, or an in-memory default one, for a player and level.
 */
using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using FrameWork;
using SDK;
using LitJson;
using UnityEngine.SceneManagement;
public class RewardStartService{

	/// <summary>
	/// Created on first access of Instance; every later access returns the same object.
	/// </summary>
	private static RewardStartService _instance;
	public RewardStartService ()
	{
	}
	public static RewardStartService Instance{

		get{ 
			if (_instance == null) {
				_instance = new RewardStartService();
			}
			return _instance;
		}
	}
	/// <summary>
	/// Request keys are id (stage), pid (player) and mode. A missing id or pid gives ec 10000 and
	/// an unknown player gives ec 2, both before anything changes. Errors and success alike are
	/// delivered through succ by handleData.
	/// </summary>
	public void stageStart(Dictionary<string,string> requestParam,Action<JsonData> succ,Action<int> fail=null,Action<int> sysFail=null){
		HudManager.Instance.PopWaitView ();
		JsonData rn = new JsonData();
		string idStr = null;
		requestParam.TryGetValue ("id", out idStr);
		string pid = null;
		requestParam.TryGetValue ("pid", out pid);
		string modeStr;
		requestParam.TryGetValue ("mode", out modeStr);
		if (string.IsNullOrEmpty (idStr) || string.IsNullOrEmpty (pid)) {
			rn["ec"] = 10000;//取不到关卡id参数
			DataManager.Instance.handleData(rn,true,false,succ,null);
			return;
		}
		// Convert.ToInt32 throws on non-numeric text, so a malformed pid fails here instead of
		// producing an error code.
		int playerId = Convert.ToInt32(pid);
		T_Player playerInfo=DAO<T_Player>.GetInfoWithCondition("player","id",playerId);
		if (playerInfo == null) {
			rn["ec"]=2;
			DataManager.Instance.handleData(rn,true,false,succ,null);
			return;
		}
		// modeStr may still be null, and Convert.ToInt32(null) returns 0, so a missing mode
		// behaves as mode 0.
		int mode = Convert.ToInt32 (modeStr);
		int id = Convert.ToInt32 (idStr);
		// Stage 100001 and the IsMaxEp state skip the deduction. Modes 0 and 1 each cost one ep
		// only when ep is at least 1; any other mode costs nothing, so ep never drops below zero
		// here. Example: ep 1, mode 0, id 200 gives ep 0, which then triggers the EPisZero report
		// below.
		if (id != 100001 && !PushgitManager.Instance.IsMaxEp) {
			if (mode == 0) {
				if (playerInfo.ep >= 1) {
					playerInfo.ep -= 1;
				}
			} else if (mode == 1) {
				if (playerInfo.ep >= 1) {
					playerInfo.ep -= 1;
				}
			}

		}
		// Checked after the deduction, so it also fires when ep was already 0 or the deduction was
		// skipped.
		if (playerInfo.ep == 0) {
			SniperSDKMgr.GetInstance().gaManager.EPisZero(id);
		}
		// The player's level-module status row; when it is absent only the player row is synced.
		T_PlayerMouduleStatus pms = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition ("player_module_status", "player_id",playerId
			,"type",Constant.levelMoudle
		);
		rn["ec"] = 0;
		rn["em"] = string.Empty;
		JsonData result = new JsonData ();
		if (pms != null) {
			// 记录次数
			pms.Int1 += 1;
			// Any result of 5 or more is clamped to 4, e.g. 4 becomes 5 and is stored as 4.
			if (pms.Int1 >= 5) {
				pms.Int1 = 4;
			}
			JsonData jpms = new JsonData();
			jpms["tbl"] = Constant.tbl_player_module_status;
			jpms["data"] = pms.ToString();
			result.Add(jpms);
		}

	 	// The player row is always synced, even when ep did not change.
	 	JsonData jPlayer = new JsonData();
		jPlayer ["tbl"] = Constant.tbl_player;
		jPlayer["data"] = playerInfo.ToString();
		result.Add(jPlayer);

		// Reply shape is {ec, em, sync:{update:[{tbl, data}, ...]}}, with data holding each row's
		// ToString text.
		JsonData sync = new JsonData();
		sync ["update"]= result;
		rn["sync"]=sync;
		SniperSDKMgr.GetInstance().gaManager.RewardStart(id,1);
		DataManager.Instance.handleData(rn,true,false,succ,null);
	}
	/// <summary>
	/// Same validation, counter update, analytics call and reply as stageStart, but ep is left as
	/// it is and no EPisZero report is sent.
	/// </summary>
	public void stageStartAD(Dictionary<string,string> requestParam,Action<JsonData> succ,Action<int> fail=null,Action<int> sysFail=null){
		HudManager.Instance.PopWaitView ();
		JsonData rn = new JsonData();
		string idStr = null;
		requestParam.TryGetValue ("id", out idStr);
		string pid = null;
		requestParam.TryGetValue ("pid", out pid);
		string modeStr;
		requestParam.TryGetValue ("mode", out modeStr);
		if (string.IsNullOrEmpty (idStr) || string.IsNullOrEmpty (pid)) {
			rn["ec"] = 10000;//取不到关卡id参数
			DataManager.Instance.handleData(rn,true,false,succ,null);
			return;
		}
		int playerId = Convert.ToInt32(pid);
		T_Player playerInfo=DAO<T_Player>.GetInfoWithCondition("player","id",playerId);
		if (playerInfo == null) {
			rn["ec"]=2;
			DataManager.Instance.handleData(rn,true,false,succ,null);
			return;
		}
		int mode = Convert.ToInt32 (modeStr);
		int id = Convert.ToInt32 (idStr);

		T_PlayerMouduleStatus pms = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition ("player_module_status", "player_id",playerId
			,"type",Constant.levelMoudle
		);

		rn["ec"] = 0;
		rn["em"] = string.Empty;
		JsonData result = new JsonData ();
		if (pms != null) {
			//记录次数
			pms.Int1 += 1;
			if (pms.Int1 >= 5) {
				pms.Int1 = 4;
			}
			JsonData jpms = new JsonData();
			jpms["tbl"] = Constant.tbl_player_module_status;
			jpms["data"] = pms.ToString();
			result.Add(jpms);

		}

		JsonData jPlayer = new JsonData();
		jPlayer ["tbl"] = Constant.tbl_player;
		jPlayer["data"] = playerInfo.ToString();
		result.Add(jPlayer);

		JsonData sync = new JsonData();
		sync ["update"]= result;
		rn["sync"]=sync;
		SniperSDKMgr.GetInstance().gaManager.RewardStart(id,1);
		DataManager.Instance.handleData(rn,true,false,succ,null);
	}


	/// <summary>
	/// Returns the stored row for this player and level; when none exists it returns a new object
	/// with zeroed status, times, score and Sc, empty Stars and today's day of year, which is not
	/// written to storage here.
	/// </summary>
	public T_PlayerStageLevel getPlayerStageLevel(int playerId,int levelId){
		T_PlayerStageLevel psl = DAO<T_PlayerStageLevel>.GetInfoWithCondition(Constant.tbl_stage_level,"player_id", playerId,"stage_level_id", levelId );
		if (psl == null) {
			psl = new T_PlayerStageLevel ();
			psl.Player_id = playerId;
			psl.Stage_level_id = levelId;
			psl.Status = 0;
			psl.Stars = string.Empty;
			psl.Times = 0;
			psl.Score = 0;
			psl.Day = TimeUtil.GetDayOfYear ();
			psl.Reset = psl.Reset;
			psl.Sc = 0;
		}
		return psl;
	}
}
