/*
 * Backs up the local player tables to cloud storage through the SDK and restores them from a cloud
 * string. Each save method reads twelve player tables through DAO, turns every row into a {tbl,
 * data} object in the shared updateArray, and sends {"update": [...]} as JSON to the SDK's Save.
 * Restoring goes through GetData. Depending on loadtype and the local data, it either keeps local
 * data or empties the same twelve tables and replays the cloud JSON through DataManager. AutoLogin
 * stores a callback and sets LoginLoad, and GetData later runs that callback once through the
 * LoginCallBack property.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;
using UnityEngine;
/// <summary>
/// Tells GetData whether non-empty cloud data always overwrites the local tables (ManualLoad) or
/// does so only when local stage progress is missing (LoginLoad).
/// </summary>
public enum LoadType{
	ManualLoad,
	LoginLoad
}
public class CloudSaveService
{
	
	/// <summary>
	/// Shared buffer of {tbl, data} row objects; every save method replaces it with a fresh
	/// JsonData before SaveJsonObject appends to it, so rows from an earlier save never carry over.
	/// </summary>
	private JsonData updateArray=new JsonData();
	/// <summary>
	/// Reused across saves; only its "update" key is set, and each save overwrites it with the
	/// current updateArray.
	/// </summary>
	private JsonData SaveJson=new JsonData();
	private LoginType loginType;
	/// <summary>
	/// Starts as ManualLoad, the enum's first value, until AutoLogin sets LoginLoad or LoadDate
	/// sets ManualLoad again.
	/// </summary>
	private LoadType loadtype;
	private static CloudSaveService _instance;
	/// <summary>
	/// Created on first access and shared by every caller afterward.
	/// </summary>
	public static CloudSaveService Instance {
		get {
			if (_instance == null) {
				_instance = new CloudSaveService ();
			}
			return _instance;
		}
	}

	private T_PlayerMoney tplayerMoney;
	private T_PlayerForce tplayerForce;
	private T_PlayerStageLevel tplayerStageLevel;
	private T_PlayerGveStage tplayerGveStage;
	private T_PlayerMouduleStatus tplayerMouduleStatus;
	private T_PlayerPuchaseLimitRecord tplayerPurchaseLimitRecord;
	private T_PlayerConsumable tplayerConsumable;
	private T_Player tplayer;
	private T_PlayerWeapon tplayerWeapon;
	private T_PlayerSkill tplayerSkill;

	//Client switch	
	//auto save on off
	private bool IsAutoSave;
	private System.Action loginCallBack;
	/// <summary>
	/// Reading this property runs the callback stored by AutoLogin and clears it, so the getter
	/// returns null every time; the checks in GetData and AutoDeletePlayerData fire the callback
	/// just by reading it, at most once per AutoLogin.
	/// </summary>
	public System.Action LoginCallBack
	{
		get{if (loginCallBack != null) {
				loginCallBack ();
				loginCallBack = null;
			}
			return loginCallBack;
		}

}
	/// <summary>
	/// Persisted in PlayerPrefs under "IsAutoSave": the getter treats 0 or a missing key as off and
	/// any other int as on, refreshing the field on every read; the setter stores 1 or 0.
	/// </summary>
	public bool _IsAutoSave {
		get { 
			if (PlayerPrefs.GetInt ("IsAutoSave", 0)==0) {
				IsAutoSave = false;
			}
			else {
				IsAutoSave = true;
			}
			return IsAutoSave;
		}
		set { 
			IsAutoSave = value;
			int num = 0;
			if (IsAutoSave) {
				num = 1;
			}
			else {
				num = 0;
			}
			PlayerPrefs.SetInt ("IsAutoSave", num);
		}
	}



	//save data
	public void GetSaveDate()
	{
		// Auto-save path only; ManualSaveDate and RestManualSaveDate run the same steps without
		// this check.
		if (!_IsAutoSave) {
			return;
		}
		// Drop rows left from the previous save before the twelve appends below.
		updateArray = new JsonData();
		// The player table is filtered on id while the other eleven tables are filtered on
		// player_id, all against the same value.
		List<T_Player> tplayerInfo = DAO<T_Player>.GetInfosWithCondition (Constant.tbl_player, "id", 39+"");

		List<T_PlayerWeapon> tplayerWeaponInfo = DAO<T_PlayerWeapon>.GetInfosWithCondition (Constant.tbl_player_weapon, "player_id", 39+"");
		List<T_PlayerSkill> tplayerSkillInfo = DAO<T_PlayerSkill>.GetInfosWithCondition (Constant.tbl_player_skill, "player_id", 39+"");

		List<T_PlayerStageLevel> tplayerStageLevelInfo = DAO<T_PlayerStageLevel>.GetInfosWithCondition (Constant.tbl_stage_level, "player_id", 39+"");
		List<T_PlayerMoney> tplayerMoneyInfo = DAO<T_PlayerMoney>.GetInfosWithCondition (Constant.tbl_player_money, "player_id", 39+"");
		List<T_PlayerForce> tplayerForceInfo = DAO<T_PlayerForce>.GetInfosWithCondition (Constant.tbl_player_force, "player_id", 39+"");
		List<T_PlayerGveStage> tplayerGveStageInfo = DAO<T_PlayerGveStage>.GetInfosWithCondition (Constant.tbl_gve_level, "player_id", 39+"");
		List<T_PlayerMouduleStatus> tplayerMouduleStatusInfo = DAO<T_PlayerMouduleStatus>.GetInfosWithCondition (Constant.tbl_player_module_status, "player_id", 39+"");
		List<T_PlayerPuchaseLimitRecord> tplayerPurchaseLimitRecordInfo = DAO<T_PlayerPuchaseLimitRecord>.GetInfosWithCondition (Constant.tbl_player_purchaseLimit_record, "player_id", 39+"");
		List<T_PlayerConsumable> tplayerConsumableInfo = DAO<T_PlayerConsumable>.GetInfosWithCondition (Constant.tbl_player_consumable, "player_id", 39+"");
		List<T_PlayerAchivement> tplayerAchivementInfo = DAO<T_PlayerAchivement>.GetInfosWithCondition (Constant.tbl_player_achivement, "player_id", 39+"");
		List<T_PlayerDailyTask> tplayerTaskInfo=DAO<T_PlayerDailyTask>.GetInfosWithCondition(Constant.tbl_player_daily_task,"player_id",39+"");

		//save  data  by json
		SaveJsonObject<T_Player> (tplayerInfo, Constant.tbl_player);
		SaveJsonObject<T_PlayerWeapon> (tplayerWeaponInfo, Constant.tbl_player_weapon);
		SaveJsonObject<T_PlayerSkill> (tplayerSkillInfo, Constant.tbl_player_skill);
		SaveJsonObject<T_PlayerStageLevel> (tplayerStageLevelInfo, Constant.tbl_stage_level);
		SaveJsonObject<T_PlayerMoney> (tplayerMoneyInfo, Constant.tbl_player_money);
		SaveJsonObject<T_PlayerForce> (tplayerForceInfo, Constant.tbl_player_force);
		SaveJsonObject<T_PlayerGveStage> (tplayerGveStageInfo, Constant.tbl_gve_level);
		SaveJsonObject<T_PlayerMouduleStatus> (tplayerMouduleStatusInfo, Constant.tbl_player_module_status);
		SaveJsonObject<T_PlayerPuchaseLimitRecord> (tplayerPurchaseLimitRecordInfo, Constant.tbl_player_purchaseLimit_record);
		SaveJsonObject<T_PlayerConsumable> (tplayerConsumableInfo, Constant.tbl_player_consumable);
		SaveJsonObject<T_PlayerAchivement>(tplayerAchivementInfo,Constant.tbl_player_achivement);
		SaveJsonObject<T_PlayerDailyTask>(tplayerTaskInfo,Constant.tbl_player_daily_task);
		// Example: one player row and two weapon rows yield a three-element update array with the
		// player object first, because the appends follow the query order above.
		SaveJson ["update"] = updateArray;
		Debug.Log ("Start Save!!!"+SaveJson.ToJson());
		// Hands the whole serialized object to the SDK's Save; nothing here waits for or checks
		// the result.
		SDK.SniperSDKMgr.GetInstance ().MyGoogleBillingSDK.Save (SaveJson.ToJson ());

	}

	/// <summary>
	/// Same steps as GetSaveDate but ignores the auto-save switch, so it uploads even when
	/// auto-save is off.
	/// </summary>
	public void ManualSaveDate()
	{
		updateArray = new JsonData();
		List<T_Player> tplayerInfo = DAO<T_Player>.GetInfosWithCondition (Constant.tbl_player, "id", 39+"");

		List<T_PlayerWeapon> tplayerWeaponInfo = DAO<T_PlayerWeapon>.GetInfosWithCondition (Constant.tbl_player_weapon, "player_id", 39+"");
		List<T_PlayerSkill> tplayerSkillInfo = DAO<T_PlayerSkill>.GetInfosWithCondition (Constant.tbl_player_skill, "player_id", 39+"");

		List<T_PlayerStageLevel> tplayerStageLevelInfo = DAO<T_PlayerStageLevel>.GetInfosWithCondition (Constant.tbl_stage_level, "player_id", 39+"");
		List<T_PlayerMoney> tplayerMoneyInfo = DAO<T_PlayerMoney>.GetInfosWithCondition (Constant.tbl_player_money, "player_id", 39+"");
		List<T_PlayerForce> tplayerForceInfo = DAO<T_PlayerForce>.GetInfosWithCondition (Constant.tbl_player_force, "player_id", 39+"");
		List<T_PlayerGveStage> tplayerGveStageInfo = DAO<T_PlayerGveStage>.GetInfosWithCondition (Constant.tbl_gve_level, "player_id", 39+"");
		List<T_PlayerMouduleStatus> tplayerMouduleStatusInfo = DAO<T_PlayerMouduleStatus>.GetInfosWithCondition (Constant.tbl_player_module_status, "player_id", 39+"");
		List<T_PlayerPuchaseLimitRecord> tplayerPurchaseLimitRecordInfo = DAO<T_PlayerPuchaseLimitRecord>.GetInfosWithCondition (Constant.tbl_player_purchaseLimit_record, "player_id", 39+"");
		List<T_PlayerConsumable> tplayerConsumableInfo = DAO<T_PlayerConsumable>.GetInfosWithCondition (Constant.tbl_player_consumable, "player_id", 39+"");
		List<T_PlayerAchivement> tplayerAchivementInfo = DAO<T_PlayerAchivement>.GetInfosWithCondition (Constant.tbl_player_achivement, "player_id", 39+"");
		List<T_PlayerDailyTask> tplayerTaskInfo=DAO<T_PlayerDailyTask>.GetInfosWithCondition(Constant.tbl_player_daily_task,"player_id",39+"");

		//save  data  by json
		SaveJsonObject<T_Player> (tplayerInfo, Constant.tbl_player);
		SaveJsonObject<T_PlayerWeapon> (tplayerWeaponInfo, Constant.tbl_player_weapon);
		SaveJsonObject<T_PlayerSkill> (tplayerSkillInfo, Constant.tbl_player_skill);
		SaveJsonObject<T_PlayerStageLevel> (tplayerStageLevelInfo, Constant.tbl_stage_level);
		SaveJsonObject<T_PlayerMoney> (tplayerMoneyInfo, Constant.tbl_player_money);
		SaveJsonObject<T_PlayerForce> (tplayerForceInfo, Constant.tbl_player_force);
		SaveJsonObject<T_PlayerGveStage> (tplayerGveStageInfo, Constant.tbl_gve_level);
		SaveJsonObject<T_PlayerMouduleStatus> (tplayerMouduleStatusInfo, Constant.tbl_player_module_status);
		SaveJsonObject<T_PlayerPuchaseLimitRecord> (tplayerPurchaseLimitRecordInfo, Constant.tbl_player_purchaseLimit_record);
		SaveJsonObject<T_PlayerConsumable> (tplayerConsumableInfo, Constant.tbl_player_consumable);
		SaveJsonObject<T_PlayerAchivement>(tplayerAchivementInfo,Constant.tbl_player_achivement);
		SaveJsonObject<T_PlayerDailyTask>(tplayerTaskInfo,Constant.tbl_player_daily_task);
		SaveJson ["update"] = updateArray;
		Debug.Log ("Start Save!!!"+SaveJson.ToJson());
		SDK.SniperSDKMgr.GetInstance ().MyGoogleBillingSDK.Save (SaveJson.ToJson ());

	}


	/// <summary>
	/// Identical to ManualSaveDate step for step.
	/// </summary>
	public void RestManualSaveDate()
	{
		updateArray = new JsonData();
		List<T_Player> tplayerInfo = DAO<T_Player>.GetInfosWithCondition (Constant.tbl_player, "id", 39+"");

		List<T_PlayerWeapon> tplayerWeaponInfo = DAO<T_PlayerWeapon>.GetInfosWithCondition (Constant.tbl_player_weapon, "player_id", 39+"");
		List<T_PlayerSkill> tplayerSkillInfo = DAO<T_PlayerSkill>.GetInfosWithCondition (Constant.tbl_player_skill, "player_id", 39+"");

		List<T_PlayerStageLevel> tplayerStageLevelInfo = DAO<T_PlayerStageLevel>.GetInfosWithCondition (Constant.tbl_stage_level, "player_id", 39+"");
		List<T_PlayerMoney> tplayerMoneyInfo = DAO<T_PlayerMoney>.GetInfosWithCondition (Constant.tbl_player_money, "player_id", 39+"");
		List<T_PlayerForce> tplayerForceInfo = DAO<T_PlayerForce>.GetInfosWithCondition (Constant.tbl_player_force, "player_id", 39+"");
		List<T_PlayerGveStage> tplayerGveStageInfo = DAO<T_PlayerGveStage>.GetInfosWithCondition (Constant.tbl_gve_level, "player_id", 39+"");
		List<T_PlayerMouduleStatus> tplayerMouduleStatusInfo = DAO<T_PlayerMouduleStatus>.GetInfosWithCondition (Constant.tbl_player_module_status, "player_id", 39+"");
		List<T_PlayerPuchaseLimitRecord> tplayerPurchaseLimitRecordInfo = DAO<T_PlayerPuchaseLimitRecord>.GetInfosWithCondition (Constant.tbl_player_purchaseLimit_record, "player_id", 39+"");
		List<T_PlayerConsumable> tplayerConsumableInfo = DAO<T_PlayerConsumable>.GetInfosWithCondition (Constant.tbl_player_consumable, "player_id", 39+"");
		List<T_PlayerAchivement> tplayerAchivementInfo = DAO<T_PlayerAchivement>.GetInfosWithCondition (Constant.tbl_player_achivement, "player_id", 39+"");
		List<T_PlayerDailyTask> tplayerTaskInfo=DAO<T_PlayerDailyTask>.GetInfosWithCondition(Constant.tbl_player_daily_task,"player_id",39+"");

		//save  data  by json
		SaveJsonObject<T_Player> (tplayerInfo, Constant.tbl_player);
		SaveJsonObject<T_PlayerWeapon> (tplayerWeaponInfo, Constant.tbl_player_weapon);
		SaveJsonObject<T_PlayerSkill> (tplayerSkillInfo, Constant.tbl_player_skill);
		SaveJsonObject<T_PlayerStageLevel> (tplayerStageLevelInfo, Constant.tbl_stage_level);
		SaveJsonObject<T_PlayerMoney> (tplayerMoneyInfo, Constant.tbl_player_money);
		SaveJsonObject<T_PlayerForce> (tplayerForceInfo, Constant.tbl_player_force);
		SaveJsonObject<T_PlayerGveStage> (tplayerGveStageInfo, Constant.tbl_gve_level);
		SaveJsonObject<T_PlayerMouduleStatus> (tplayerMouduleStatusInfo, Constant.tbl_player_module_status);
		SaveJsonObject<T_PlayerPuchaseLimitRecord> (tplayerPurchaseLimitRecordInfo, Constant.tbl_player_purchaseLimit_record);
		SaveJsonObject<T_PlayerConsumable> (tplayerConsumableInfo, Constant.tbl_player_consumable);
		SaveJsonObject<T_PlayerAchivement>(tplayerAchivementInfo,Constant.tbl_player_achivement);
		SaveJsonObject<T_PlayerDailyTask>(tplayerTaskInfo,Constant.tbl_player_daily_task);
		SaveJson ["update"] = updateArray;
		Debug.Log ("Start Save!!!"+SaveJson.ToJson());
		SDK.SniperSDKMgr.GetInstance ().MyGoogleBillingSDK.Save (SaveJson.ToJson ());

	}



	/// <summary>
	/// Appends one {tbl, data} object per row to the shared updateArray. It returns null for a null
	/// or empty list and otherwise updateArray itself, and the callers ignore the return value.
	/// </summary>
	private JsonData SaveJsonObject<T>(List<T> sqllist,string tableName)
	{
		JsonData insertNewArray = new JsonData();
		if (sqllist == null||sqllist.Count==0) {
			return null;
		}
		for (int i = 0; i < sqllist.Count ; i++) {
			JsonData newObject = new JsonData ();
			newObject ["tbl"]=tableName;
			// The row goes in as its ToString text rather than as a nested JSON object.
			newObject ["data"]=sqllist[i].ToString();
			updateArray.Add (newObject);
		}
		return updateArray;
	}

	//load data
	public void GetData(string SaveData){
		//Cloud saved Data is empty  and  Auto load
		if (SaveData==null ||string.IsNullOrEmpty(SaveData ) ) {
			//Auto save switch on
			_IsAutoSave = true;
			// Empty cloud data keeps the local tables, switches auto-save on, and fires the login
			// callback through the property read.
			if (Instance.LoginCallBack != null) {
				Instance.LoginCallBack ();
			}
		} else {
			// ManualLoad always replaces the local tables with the cloud copy, and
			// DeletePlayerData ends with a popup that quits the app.
			if (loadtype == LoadType.ManualLoad) {
				_IsAutoSave = true;
				DeletePlayerData (SaveData);
				Debug.Log ("Write data!!!!!!!!!!!!!!!!!!!!"+loadtype);
			} else {
				// LoginLoad treats local stage-level rows as existing progress: any row keeps
				// local data and the cloud copy is ignored.
				List<T_PlayerStageLevel> tplayerStageLevelInfo = DAO<T_PlayerStageLevel>.GetInfosWithCondition (Constant.tbl_stage_level, "player_id", 39);
				if (tplayerStageLevelInfo != null&&tplayerStageLevelInfo.Count>0) {
					if (Instance.LoginCallBack != null) {
						Instance.LoginCallBack ();
					}
					Debug.Log ("Note data!!!!!!!!!!!!!!!!!!!!"+loadtype);
				}
				else{
					// With no local stage rows, the local tables are rebuilt from the cloud, and
					// the login callback runs inside AutoWriteData's success handler.
					AutoDeletePlayerData(SaveData);
					//AutoData on
					_IsAutoSave = true;
					Debug.Log ("0stage wirte data!!!!!!!!!!!!!!!!!!!!"+loadtype);
				}

			}

		}
		// Runs on every branch right after the chosen path returns; the write success handlers
		// also hide this view.
		HudManager.Instance.HideWaitViewFull();
	}

	/// <summary>
	/// Selects ManualLoad so the next non-empty GetData overwrites the local tables; call it before
	/// the load that should apply.
	/// </summary>
	public void LoadDate()
	{
		loadtype = LoadType.ManualLoad;
	}

	/// <summary>
	/// Empties the same twelve tables that the save methods read, then rebuilds them from SaveData.
	/// After a successful write the user sees a single-button popup whose handler calls
	/// Application.Quit.
	/// </summary>
	private void DeletePlayerData(string SaveData){
		//if save data  not null, then delete pc date  and load ..
		DBManager.Instance.execute("delete from "+ Constant.tbl_player);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_weapon);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_skill);
		DBManager.Instance.execute("delete from "+ Constant.tbl_stage_level);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_money);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_force);
		DBManager.Instance.execute("delete from "+ Constant.tbl_gve_level);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_module_status);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_purchaseLimit_record);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_consumable);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_achivement);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_daily_task);
		WriteData(SaveData,(JsonData json)=>{
			HudManager.Instance.HideWaitViewFull();
			HudManager.Instance.PopOneBtnCuStom (delegate() {
				Application.Quit ();

			}, "warn001", "set034", "Equip014",false);
		});
	}
	/// <summary>
	/// Same wipe as DeletePlayerData, but it writes through AutoWriteData and, instead of quitting,
	/// runs the login callback and hides the wait view.
	/// </summary>
	private void AutoDeletePlayerData(string SaveData){
		//if save data  not null, then delete pc date  and load ..
		DBManager.Instance.execute("delete from "+ Constant.tbl_player);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_weapon);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_skill);
		DBManager.Instance.execute("delete from "+ Constant.tbl_stage_level);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_money);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_force);
		DBManager.Instance.execute("delete from "+ Constant.tbl_gve_level);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_module_status);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_purchaseLimit_record);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_consumable);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_achivement);
		DBManager.Instance.execute("delete from "+ Constant.tbl_player_daily_task);
		AutoWriteData(SaveData,(JsonData json)=>{
			if (Instance.LoginCallBack != null) {
				Instance.LoginCallBack ();
			}
			HudManager.Instance.HideWaitViewFull();
		});

	}

	/// <summary>
	/// Wraps the parsed cloud JSON as {"sync": ..., "ec": 0}, the same shape CustomAdd and dBuy
	/// build, so DataManager.handleData applies it like a successful response; JsonMapper.ToObject
	/// throws on malformed SaveData.
	/// </summary>
	private void WriteData(string SaveData,System.Action<JsonData> Succeed){
		JsonData freeJson = new JsonData ();
		JsonData retData = JsonMapper.ToObject (SaveData);
		freeJson["sync"] = retData;
		freeJson ["ec"] = 0;
		DataManager.Instance.handleData (freeJson, true, false, delegate(JsonData json) {
			
			Succeed(json);
			},null);
	}
	/// <summary>
	/// Same wrapper as WriteData, but applied through handleDataOnlyForDB.
	/// </summary>
	private void AutoWriteData(string SaveData,System.Action<JsonData> Succeed){
		JsonData freeJson = new JsonData ();
		JsonData retData = JsonMapper.ToObject (SaveData);
		freeJson["sync"] = retData;
		freeJson ["ec"] = 0;
		DataManager.Instance.handleDataOnlyForDB (freeJson, true, false, delegate(JsonData json) {

			Succeed(json);
		},null);
	}

	/// <summary>
	/// Starts the SDK login and records ManualLogin; loadtype is left as it is.
	/// </summary>
	public void Login()
	{
		SDK.SniperSDKMgr.GetInstance ().MyGoogleBillingSDK.Login ();
		loginType = LoginType.ManualLogin;
	}

	/// <summary>
	/// Returns an AsyncLoadProcess that is already marked complete, so a caller waiting on it moves
	/// on at once; CallBack runs later, when GetData reads LoginCallBack.
	/// </summary>
	public FrameWork.AsyncLoadProcess AutoLogin(System.Action CallBack)
	{
		FrameWork.AsyncLoadProcess aw = new FrameWork.AsyncLoadProcess ();
		SDK.SniperSDKMgr.GetInstance ().MyGoogleBillingSDK.Login ();
		loadtype = LoadType.LoginLoad;
		loginType = LoginType.AutoLogin;
		loginCallBack = CallBack;
		aw.SetComplete ();
	
		return aw;
		
	}

	/// <summary>
	/// Repeats the SDK login without touching loginType, loadtype or the stored callback.
	/// </summary>
	public void ResetLogin()
	{
		SDK.SniperSDKMgr.GetInstance ().MyGoogleBillingSDK.Login ();
	}

	/// <summary>
	/// Reports the last value set by Login or AutoLogin; before either runs, it is the enum's
	/// default value.
	/// </summary>
	public LoginType GetLoginType()
	{
		return loginType;
	}

}
