/*
 * Settles a finished stage for one player and answers through a JsonData callback. stageEnd
 * validates the request and checks the consumable props that were used. On a win it grants gold
 * and experience, updates stars and score, adds kill gold, loot drops and the stage's six
 * configured awards, and collects every changed player row in per-kind dictionaries keyed by id
 * text. modifyDropItemNum is the shared step that rolls one award string and applies it, either
 * into those dictionaries or onto the player and money rows. getStageEndSyncData then turns the
 * same dictionaries into the "update" and "delete" lists of the sync payload, while a loss answers
 * with only the money row.
 */
using System;
using System.Collections.Generic;
using Outset;
using LitJson;
using FrameWork;
using UnityEngine;

/// <summary>
/// Used through the lazily created Instance; it holds no per-request state, so all request data
/// lives in locals passed between its methods.
/// </summary>
public class StageEndService
{
	private static StageEndService _instance;

	/// <summary>
	/// A single generator shared by the rate rolls in modifyDropItemNum and the candidate pick in
	/// getRandomId.
	/// </summary>
	private static readonly System.Random awardRandom = new System.Random ();

	public static StageEndService Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new StageEndService();
			}
			return _instance;
		}
	}
		
	/// <summary>
	/// Every answer, including the error answers, reaches succ through DataManager.handleData; fail
	/// is passed on only from the exception handler at the end.
	/// </summary>
	public void stageEnd (Dictionary<string, string> requestParam, Action<JsonData> succ,Action<int> fail = null,Action<int> sysFail = null)
	{
		try{

		JsonData jsonData = new JsonData();
		string idStr;
		requestParam.TryGetValue("id",out idStr);
		string win;
		requestParam.TryGetValue("win", out win);
		string result;
		requestParam.TryGetValue("result", out result);
		string score;
		requestParam.TryGetValue("score", out score);
		string hs;
		requestParam.TryGetValue("hs", out hs);					
		string pid;
		requestParam.TryGetValue ("pid", out pid);
		string kills;
		requestParam.TryGetValue ("kills", out kills);
		string killgem;
		requestParam.TryGetValue ("killgem", out killgem);
		string fid;

		requestParam.TryGetValue("fid", out fid);
		string props;
		requestParam.TryGetValue("props", out props);
		string mk1;
		string killAward;

		requestParam.TryGetValue("mk1",out mk1);
		requestParam.TryGetValue("killAward",out killAward);
		string chestkill,limbakill;
		requestParam.TryGetValue("chestkill",out chestkill);
		requestParam.TryGetValue("limbakill",out limbakill);
		string hb;
		requestParam.TryGetValue("HoldBreath",out hb);

		// Only these fields are required; score, hs, kills, killgem, props and fid may be missing,
		// and a missing numeric one later goes through Convert.ToInt32, which turns a null string
		// into 0.
		if (string.IsNullOrEmpty(idStr)  || string.IsNullOrEmpty(win) || string.IsNullOrEmpty(result) || string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(killAward) ||string.IsNullOrEmpty(mk1) || string.IsNullOrEmpty(chestkill) || string.IsNullOrEmpty(limbakill) || string.IsNullOrEmpty(hb)) {

			jsonData["ec"] = (int)ErrorCode.RequestError;
			DataManager.Instance.handleData (jsonData,true,false,succ);
			return;
		}
		// pid must be numeric text; any other value throws and ends in the catch block, which
		// answers RequestError.
		int playerId = Convert.ToInt32(pid);
		T_Player nowPlayer = DAO<T_Player>.GetInfoWithCondition ("player", new object[]{ "id", playerId });
		if (nowPlayer == null) {			
			jsonData["ec"] = (int)ErrorCode.PlayerNotExist;
			DataManager.Instance.handleData (jsonData,true,false,succ);
			return;			
		}
		T_PlayerMoney nowPlayerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition ("player_money", new object[]{ "player_id", playerId });
		// Pending changes for this request, keyed by prop id text for consumables, materials and
		// fragments and by generated row id for weapons and skills; modifyDropItemNum fills them
		// and getStageEndSyncData reads them, so a row touched twice stays a single entry.
		Dictionary<string,T_PlayerConsumable> updateConsumDic = new Dictionary<string, T_PlayerConsumable>();
		Dictionary<string,T_PlayerMaterial> updateMateriDic = new Dictionary<string, T_PlayerMaterial>();
		Dictionary<string,T_PlayerFragment> updateFragmeDic = new Dictionary<string, T_PlayerFragment>();
		Dictionary<string,T_PlayerWeapon> updateWeaponDic = new Dictionary<string, T_PlayerWeapon>();
		Dictionary<string,T_PlayerSkill> updateSkillrDic = new Dictionary<string, T_PlayerSkill>();
		int nowStageLevelID = Convert.ToInt32(idStr);
		// result holds one entry per star condition, and each value becomes an int list whose
		// element at index 2 is 1 when that star was earned, as read by the star count and by
		// getStarJsonData.
		Dictionary<string,string> resultDic  = ToolUtil.SplitByEquals(result);
		// killAward maps a kill category index to a count and is consumed by CalculateKillAward.
		Dictionary<string,string> killAwardDic = ToolUtil.SplitByEquals(killAward);
		Dictionary<string,List<int>> finalDic = new Dictionary<string, List<int>>();

		foreach(string key in resultDic.Keys) {
			string valueTemp;
			resultDic.TryGetValue(key,out valueTemp);
			List<int> valueListTemp = ToolUtil.splitByOr(valueTemp);

			finalDic.Add(key,valueListTemp);

		}

		Outset.StageLevel nowStgeLevel = DAO<StageLevel>.GetInfoWithCondition ("stagelevel", new object[]{ "id", nowStageLevelID });

		Dictionary<string,string> allPropInfoDic = new Dictionary<string, string>();
		List<string> propId = new List<string> ();
		// props maps a prop id to a value whose part before the first '|' is the amount used. Only
		// entries with a positive amount and a numeric key are kept, so "12=2|x" adds 12 -> "2",
		// while an amount of 0 or a non-numeric key is dropped and a non-numeric amount throws.
		if (!ToolUtil.isEmpty (props)) {
			
			Dictionary<string,string> propInfoDic = ToolUtil.SplitByEquals (props);
			foreach (string stringKey in propInfoDic.Keys) {
				string valueTemp = propInfoDic [stringKey];
				string [] propId_num = valueTemp.Split ('|');
				int propKeyId;
				if (int.Parse (propId_num [0]) > 0 && int.TryParse (stringKey, out propKeyId)) {
					allPropInfoDic.Add (stringKey, propId_num [0]);
					propId.Add (stringKey);

				}
			}
			                
				//消耗道具检查  新手暂无道具消耗
			if( GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillSecond && allPropInfoDic.Count > 0) {  //新手跳过此步骤
				// The player's current rows for the used props are keyed by prop id so
				// checkNumEnough can compare them with the requested amounts; this check is
				// skipped during the TutorialSkillSecond phase.
				Dictionary<string,T_PlayerConsumable> playerAllConsumeWhichWillBeUsed = new Dictionary<string, T_PlayerConsumable> ();

				List<T_PlayerConsumable> allConsumeInfoTemp = DAO<T_PlayerConsumable>.GetInfosWithSql ("select * from player_consumable where player_id=" + playerId + " and prop_id in (" + string.Join (",", propId.ToArray ()) + ")");


				foreach (T_PlayerConsumable playerConsumableTemp in allConsumeInfoTemp) {
					playerAllConsumeWhichWillBeUsed.Add (playerConsumableTemp.Prop_id.ToString (), playerConsumableTemp);
	
				}
				// A shortage stops the request with PropUseOut before anything is granted or
				// deducted.
				if(!ServiceUtil.Instance.checkNumEnough(allPropInfoDic, playerAllConsumeWhichWillBeUsed)){ //资源不足
					jsonData["ec"] = (int)ErrorCode.PropUseOut;
					DataManager.Instance.handleData (jsonData, true, false, succ);
					return;
				}

			}

		}
			//通关状态
		int checkStageFail = Convert.ToInt32(win);
		// Only win values 1 and 0 are handled; any other value leaves the request without a call
		// to succ.
		if (checkStageFail == 1) {
			T_PlayerStageLevel nowPlayerStageLevel = DAO<T_PlayerStageLevel>.GetInfoWithCondition (Constant.tbl_stage_level, new object[]{ "player_id", playerId, "stage_level_id", nowStageLevelID });

				// Daily task counters are bumped at the start of the win branch, and each callback
				// only raises the daily-task red-dot UI event.
				DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.TotalPassStageGameTime, 1, (jason) => 
				{
					EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
				});

	
				
				DailyTaskService.Instance.UpdateTargetDailyTaskService((end)=>{
					EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
				});

			JsonData awardsData = new JsonData ();
			JsonData killsData = new JsonData ();
			List<T_PlayerAchivement> nowpas = new List<T_PlayerAchivement> ();
			int killGoldAdd;
			int stargoldBase = nowStgeLevel.gold_base;
			// Kill gold is computed from the unscaled gold_base, before the repeat-pass ratio
			// below is applied, so replays lower only the base gold and not the kill bonus.
			JsonData killAds = CalculateKillAward (killAwardDic, out killGoldAdd,stargoldBase);
			float ratio;
			// Reset counts earlier clears of this stage. A positive count scales the base gold by
			// RepeatPassLevelAwardRate, for example base 200 with ratio 0.5 gives 100, and the int
			// cast drops any fraction.
			if (nowPlayerStageLevel.Reset > 0) {

				ratio = StaticValueManager.Instance.GetStaticValue (StaticType.RepeatPassLevelAwardRate); 
				stargoldBase = (int)(stargoldBase * ratio);
				AdvertisingManager.Instance.PlayAdvertisement (AdvertisementType.NotClickAd);
			} else {
				AdvertisingManager.Instance.PlayAdvertisement (AdvertisementType.FirstPass);
			}

			// Incremented after the check, so the first clear is seen with Reset 0 and every later
			// clear counts as a repeat.
			nowPlayerStageLevel.Reset += 1;

			int nowStar = 0 ;
			int slideAdd = 0;
			int stageGold =  stargoldBase;
			// Counts earned stars; every list in finalDic needs at least three elements, or the
			// index throws and the catch answers RequestError.
			foreach(string stringKey in finalDic.Keys) {
				List<int> killTemp;
				finalDic.TryGetValue (stringKey, out killTemp);

				if (killTemp [2] == 1) {
					nowStar++;
				}
			}

			int killedA = Convert.ToInt32 (hs);
			// Total gold is the base (scaled when this is a repeat) plus the kill gold, for
			// example 100 + 20 = 120. A total of zero or less grants nothing and adds no award
			// entry.
			stageGold += killGoldAdd;
			if (stageGold > 0) {				
				nowPlayerMoney.addGold (stageGold,true);				
				JsonData goldAdd = new JsonData ();
				goldAdd ["id"] = 900001;
				goldAdd ["count"] = stageGold;
				awardsData.Add (goldAdd);
			}



			if (nowStgeLevel.exp > 0) {
				JsonData playerExpData = new JsonData ();
				playerExpData ["id"] = 1003;
				playerExpData ["count"] = nowStgeLevel.exp;
				awardsData.Add (playerExpData);
				int oldLevel = nowPlayer.Level;
				// A positive result means levels were gained; a negative result ends the request
				// with DBOperatorFail before the stage record or any sync is sent.
				int TryLevelUp = nowPlayer.addExp (nowStgeLevel.exp, nowpas);
				if (TryLevelUp > 0) {
					nowPlayer.addEPByDaimond (); 
					int newLevel = nowPlayer.Level;
					int rewardAdd = 0;
					// Sums the ActorUpgrade reward of every level reached, for example old level 3
					// and new level 5 add the rewards of ids 4 and 5 as diamonds.
					for (int LoopItorator = oldLevel + 1; LoopItorator < newLevel + 1; LoopItorator++) {
						ActorUpgrade ActorUpgradeTemp = DAO<ActorUpgrade>.GetInfoWithCondition ("ActorUpgrade", new object[]{ 
										"id", LoopItorator });
						rewardAdd += ActorUpgradeTemp.reward;
					}
					nowPlayerMoney.adddDiamond (rewardAdd);

				}
				if(TryLevelUp < 0){ //无此操作数据库
					jsonData["ec"] = (int)ErrorCode.DBOperatorFail;
					DataManager.Instance.handleData (jsonData, true, false, succ);
					return;	
				}
			}

			string oldStar = nowPlayerStageLevel.Stars;

			// Status 1 marks the stage as cleared for this player.
			nowPlayerStageLevel.Status = 1;

			// Stars are stored as a JSON map from condition key to 0 or 1. The first clear stores
			// the current flags; a later clear replaces them only when it has at least as many
			// stars, so a tie takes the newest per-condition flags.
			if (string.IsNullOrEmpty (oldStar)) {
				JsonData jd = getStarJsonData (finalDic);
				nowPlayerStageLevel.Stars = jd.ToJson ();
			} else {
				int oldStarCount = 0;
				string oldStar_temp = nowPlayerStageLevel.Stars;
				Dictionary<string, int> oldstarDic = JsonMapper.ToObject<Dictionary<string, int>> (oldStar_temp);
				foreach (string stringKey in oldstarDic.Keys) {
					int tempStar;
					oldstarDic.TryGetValue (stringKey, out tempStar);
					if(tempStar == 1) {
						oldStarCount = oldStarCount + 1;
					}

				}
				//老数据比过去小，则更新
				if (nowStar >= oldStarCount) {
					JsonData jd = getStarJsonData (finalDic);

					nowPlayerStageLevel.Stars = jd.ToJson ();

				}
			}

			int newScore = Convert.ToInt32(score);
			// Only a higher score replaces the stored best; slideAdd stays 0 here.
			if (newScore + slideAdd > nowPlayerStageLevel.Score) {
				nowPlayerStageLevel.Score = newScore + slideAdd;
			}

			int killgemC = Convert.ToInt32 (killgem);
			// Deducts the used props. Rows not already pending are loaded into updateConsumDic and
			// minusConsumabe lowers their counts. Running this before the loot and award steps
			// lets an awarded prop that was also used reuse the same pending row, and rows left at
			// zero or below go to the delete list in getStageEndSyncData.
			if (allPropInfoDic != null && allPropInfoDic.Count > 0) {
				List<string> leftPropIds = new List<string> ();
				foreach (string stringKey in propId) {
					if (!updateConsumDic.ContainsKey (stringKey)) {
						leftPropIds.Add (stringKey);
					}
				}

				List<T_PlayerConsumable> allConsumeInfoTemp = DAO<T_PlayerConsumable>.GetInfosWithSql ("select * from player_consumable where player_id="+ playerId +" and prop_id in(" + string.Join (",", leftPropIds.ToArray ()) + ")");
			

				foreach (T_PlayerConsumable playerConsumableTemp in allConsumeInfoTemp) {
					updateConsumDic.Add (playerConsumableTemp.Prop_id.ToString (), playerConsumableTemp);
				}
				ServiceUtil.Instance.minusConsumabe (allPropInfoDic, updateConsumDic);
			}

			// Each loot item from the killed AI packages grants a count from getRateInRange over
			// its min and max. It is passed as "id;0;count" with random false, so the rate field
			// is ignored and the item is always applied. The JSON returned by modifyDropItemNum is
			// discarded, and beKilledAwData, which also carries rev, is listed instead.
			List<int> beKilledAiPkgIds = FrameWork.Singleton<DropDataManager> .Instance.GetAllBeKilledAiPkgId ();
			if (beKilledAiPkgIds != null && beKilledAiPkgIds.Count > 0) {
				List<LootItem> lootItems = ServiceUtil.Instance.getpkgLootitem (beKilledAiPkgIds);

				for(int i=0;i<lootItems.Count;i++){
					Outset.LootItem lootitem = lootItems[i];
					int numInRange = 0; 
					numInRange = ToolUtil.getRateInRange (lootitem.min, lootitem.max);
					int[] beKillArr = new int[]{ lootitem.item_id, numInRange, lootitem.item_rev_id };
					JsonData beKilledAwData = new JsonData ();
					beKilledAwData ["id"] = lootitem.item_id;
					beKilledAwData ["count"] = numInRange;
					beKilledAwData ["rev"] = lootitem.item_rev_id;
					string item_string=lootitem.item_id.ToString()+";0;"+numInRange.ToString();
					modifyDropItemNum (updateConsumDic, updateMateriDic, updateFragmeDic, updateWeaponDic, updateSkillrDic, item_string, playerId,false,nowPlayer,nowPlayerMoney);
					awardsData.Add (beKilledAwData);
				}
					
			}
			// The six stage awards are rolled last, so they add onto rows already pending from
			// deductions and drops.
			stageEndAward (nowStgeLevel,updateConsumDic, updateMateriDic, updateFragmeDic, updateWeaponDic, updateSkillrDic, playerId,awardsData,killgemC,nowPlayer,nowPlayerMoney);

			jsonData ["ec"] = (int)ErrorCode.RequestSucess;
			jsonData ["em"] = string.Empty;
			JsonData jdata = new JsonData ();
			jdata ["awards"] = awardsData;
			jdata ["killAwards"] = killAds;
			jsonData ["data"] = jdata;
			Outset.T_PlayerForce nowPlayerForce = DAO<T_PlayerForce>.GetInfoWithCondition (Constant.tbl_player_force, new object[]{ "player_id", playerId });
			int stageLevelId = nowStgeLevel.series_id;
			// Sync data is built before the achievement updates below, and the achievements
			// gathered in nowpas are appended to it afterwards.
			JsonData syncData = getStageEndSyncData(nowPlayer,nowPlayerMoney,updateConsumDic, updateMateriDic, updateFragmeDic,updateWeaponDic, updateSkillrDic, nowPlayerStageLevel,nowPlayerForce);
			Outset.Achivement sca = Outset.DAO<Outset.Achivement>.GetInfoWithCondition ("Achivement", new object[]{ "type",Constant.achieve_to_pve_level, "param2",stageLevelId });
			// The series achievement is advanced only when such an achievement row exists and the
			// three-star check for the series passes.
			if(sca != null && ServiceUtil.Instance.checkHasFinishAllThreeStarPassLevelAchive(playerId, stageLevelId)){
				ServiceUtil.Instance.updateAchivement(Constant.achieve_to_pve_level, 1, stageLevelId, playerId, nowpas);
			}
				
			int killedPlayer = Convert.ToInt32 (kills);
			//更新爆头达标次数成就
			string[] kills_temp_menu =  mk1.Split(',');
			int max_sigle = 0; 
			for(int i=0;i<kills_temp_menu.Length;i++){
				int killTempC = Convert.ToInt32 (kills_temp_menu [i]);

				if (max_sigle < killTempC) {
					max_sigle = killTempC;
				}

			}
			int chestkillC = Convert.ToInt32 (chestkill);
			int limbakillC = Convert.ToInt32 (limbakill);
			int holdBreathC = Convert.ToInt32 (hb);
			ServiceUtil.Instance.updateAchivement (Constant.achieve_headshot, killedA, 0, playerId, nowpas);
			ServiceUtil.Instance.updateAchivement (Constant.achieve_kill_enemy, killedPlayer, 0, playerId, nowpas);

			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.TotalZombieKillterPassGameTime, killedPlayer,(jason) => 
				{
					EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
				});

			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.TotalKillAmountTerPassGameTime, killedPlayer,(jason) => 
				{
					EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
				});
			
			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.TotalKillheadShootTerPassGameTime, killedA, (jason) => 
				{
					EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
				});
			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.MaxSingleKillPassGameTime, max_sigle, (jason) => 
			{
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});

			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.TotalKillHeavyHarmPassGameTime, chestkillC, (jason) => 
			{
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.TotalKillLimbGameTime, limbakillC, (jason) => 
			{
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.TotalBreathGameTime, holdBreathC, (jason) => 
			{
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});


			// Empty decoration and lansq maps are passed because this request changes only weapons
			// and skills among those item kinds.
			Dictionary<string,T_PlayerDecoration> nowDecorationMap_t  = new Dictionary<string, T_PlayerDecoration>();
			Dictionary<string,T_PlayerLansq> nowlansqMap_t = new Dictionary<string, T_PlayerLansq>();
			ServiceUtil.Instance.updateItemRelatedAchive (updateWeaponDic, updateSkillrDic, nowDecorationMap_t, nowlansqMap_t, playerId,nowpas);
			foreach (T_PlayerAchivement pat in nowpas) {
				ServiceUtil.Instance.addPlayerAchiveToSync (pat, syncData);
			}

			jsonData ["sync"] = syncData;
			// The response is sent only from inside AtmAward's callback, so the client gets no
			// answer until that callback runs.
			FrameWork.Singleton<ATMManager>.Instance.AtmAward (nowStgeLevel, () => {
				DataManager.Instance.handleData (jsonData, true, false, succ);
			});

		}else if (checkStageFail == 0) { //失败

			// A loss grants zero gold. The award list still holds one entry with count 0, and the
			// sync carries only the money row.
			int stageGold = nowStgeLevel.gold_base;

			int killGoldAdd = 0;
			nowPlayerMoney.addGold (killGoldAdd,true);
			JsonData goldAdd = new JsonData ();
			goldAdd ["id"] = 1000;
			goldAdd ["count"] = killGoldAdd;
			JsonData awardsDataM = new JsonData ();
			awardsDataM.Add (goldAdd);
			//推送数据
			JsonData successData = new JsonData ();
			successData ["awards"] = awardsDataM;

			JsonData syncData_t = new JsonData ();
			JsonData updateData = new JsonData ();

			JsonData updateData_t = new JsonData ();
			updateData_t ["tbl"] = Constant.tbl_player_money;
			updateData_t ["data"] = nowPlayerMoney.ToString();
			updateData.Add (updateData_t);


			syncData_t ["update"] = updateData;

			jsonData ["ec"] = (int)ErrorCode.RequestSucess;
			jsonData ["em"] = string.Empty;
			jsonData ["data"] = successData;

			jsonData ["sync"] = syncData_t;
			DataManager.Instance.handleData (jsonData, true, false, succ);
				
		}
		}
		catch (Exception ex){
			// Any exception, including parse failures of the numeric fields, answers RequestError,
			// and this is the only path that also hands fail to handleData.
			Debug.Log("stageEnd Exception:"+ex.Message);
			JsonData errData = new JsonData();
			errData["ec"] = (int)ErrorCode.RequestError;
			DataManager.Instance.handleData (errData,true,false,succ,fail);
		}
	}
	/// <summary>
	/// Each sync entry pairs a table name under "tbl" with the row's ToString text under "data".
	/// Player, stage level and force rows are always in the update list, and the money row is added
	/// when it was loaded.
	/// </summary>
	private JsonData getStageEndSyncData(T_Player pl, T_PlayerMoney pme,Dictionary<string,T_PlayerConsumable> consumeDic,Dictionary<string,T_PlayerMaterial> materialDic,Dictionary<string,T_PlayerFragment> fragmentDic,Dictionary<string,T_PlayerWeapon> weaponDic,Dictionary<string,T_PlayerSkill> skillDic,T_PlayerStageLevel psl, T_PlayerForce pf){
		JsonData syncData = new JsonData ();
		JsonData updateData = new JsonData ();
		JsonData deleteData = new JsonData ();

		//player
		JsonData playerUp = new JsonData ();
		playerUp ["tbl"] = Constant.tbl_player;
		playerUp ["data"] = pl.ToString ();
		updateData.Add (playerUp);

		//stagelevel
		JsonData stageUp = new JsonData ();
		stageUp ["tbl"] = Constant.tbl_stage_level;
		stageUp ["data"] = psl.ToString ();
		updateData.Add (stageUp);

		//player_money
		if (pme != null) {
			JsonData playerMoneyUp = new JsonData ();
			playerMoneyUp ["tbl"] = Constant.tbl_player_money;
			playerMoneyUp ["data"] = pme.ToString ();
			updateData.Add (playerMoneyUp);
		}
		// Consumables, materials and fragments with a count above zero become updates, and those
		// at zero or below become deletes.
		if (consumeDic.Count > 0) {
			foreach (KeyValuePair<string, T_PlayerConsumable> kv in consumeDic) {
				T_PlayerConsumable ptcu = kv.Value;
				JsonData consumeUp = new JsonData ();
				consumeUp ["tbl"] = Constant.tbl_player_consumable;
				consumeUp ["data"] = ptcu.ToString ();
				if (ptcu.Count > 0) {
					updateData.Add (consumeUp);
				} else {
					deleteData.Add (consumeUp);
				}
			}

		}

		if (materialDic.Count > 0) {
			foreach (KeyValuePair<string,T_PlayerMaterial> kv in materialDic) {
				T_PlayerMaterial ptm = kv.Value;
				JsonData mateUp = new JsonData ();
				mateUp ["tbl"] = Constant.tbl_player_material;
				mateUp ["data"] = ptm.ToString ();
				if (ptm.Count > 0) {
					updateData.Add (mateUp);
				} else {
					deleteData.Add (mateUp);
				}
			}
		}
		if (fragmentDic.Count > 0) {
			foreach (KeyValuePair<string,T_PlayerFragment> kv in fragmentDic) {
				T_PlayerFragment ptfr = kv.Value;
				JsonData mateUp = new JsonData ();
				mateUp ["tbl"] = Constant.tbl_player_fragment;
				mateUp ["data"] = ptfr.ToString ();
				if (ptfr.Count > 0) {
					updateData.Add (mateUp);
				} else {
					deleteData.Add (mateUp);
				}
			}
		}
		// Weapons and skills are always updates, since this request only creates or changes them.
		if (weaponDic.Count > 0) {
			foreach (KeyValuePair<string,T_PlayerWeapon> kv in weaponDic) {
				T_PlayerWeapon ptw = kv.Value;
				JsonData weaponUp = new JsonData ();
				weaponUp ["tbl"] = Constant.tbl_player_weapon;
				weaponUp ["data"] = ptw.ToString ();
				updateData.Add (weaponUp);
			}
		}

		if (skillDic.Count > 0) {
			foreach (KeyValuePair<string,T_PlayerSkill> kv in skillDic) {
				T_PlayerSkill ptsk = kv.Value;
				JsonData skillUp = new JsonData ();
				skillUp ["tbl"] = Constant.tbl_player_skill;
				skillUp ["data"] = ptsk.ToString ();
				updateData.Add (skillUp);
			}
		}
		// A force skill slot holding a prop id whose pending consumable count is exactly 0 is
		// reset to 0, which unequips a prop used up in this stage; props that are not pending are
		// left alone.
		if (consumeDic.Count > 0) {
			T_PlayerConsumable ppc = new T_PlayerConsumable ();

			if (consumeDic.TryGetValue((pf.Primaryskill).ToString(), out ppc)) {
				if (ppc.Count == 0) {
					pf.Primaryskill = 0;
				}
			}
			
			if (consumeDic.TryGetValue((pf.Secondaryskill).ToString(), out ppc)) {
				if (ppc.Count == 0) {
					pf.Secondaryskill = 0;
				}
			}

			if (consumeDic.TryGetValue((pf.TertiarySkill).ToString(), out ppc)) {
				if (ppc.Count == 0) {
					pf.TertiarySkill = 0;
				}
			}


		}
		JsonData forceUp = new JsonData ();
		forceUp ["tbl"] = Constant.tbl_player_force;
		forceUp ["data"] = pf.ToString ();
		updateData.Add (forceUp);


		syncData ["update"] = updateData;
		// The "delete" key is set only when deleteData serializes to non-empty text.
		string deleteData_t = deleteData.ToJson ();
		if (deleteData_t.Length > 0) {
			syncData ["delete"] = deleteData;
		}
		return syncData;
	}
	/// <summary>
	/// Maps each star condition key to the flag at index 2 of its list, so three conditions with
	/// flags 1, 0 and 1 give three keys with those values.
	/// </summary>
	public JsonData getStarJsonData(Dictionary<string,List<int>> finalDic){
		JsonData jsonData = new JsonData ();

		foreach(string stringKey in finalDic.Keys) {
			List<int> valueTemp;
			finalDic.TryGetValue (stringKey, out valueTemp);

			jsonData [stringKey] = valueTemp [2];

		}

		return jsonData;
	}
	/// <summary>
	/// Applies the stage's six award strings through modifyDropItemNum, each rolled independently
	/// with its own rate. Awards that return null are not listed, and the rest are appended in
	/// order s1 through s6.
	/// </summary>
	public void stageEndAward(Outset.StageLevel sl,Dictionary<string,T_PlayerConsumable> consumeDic,Dictionary<string,T_PlayerMaterial> materialDic,Dictionary<string,T_PlayerFragment> fragmentDic,Dictionary<string,T_PlayerWeapon> weaponDic,Dictionary<string,T_PlayerSkill> skillDic,int playerId,JsonData awardsData,int killgem ,T_Player p,T_PlayerMoney pm){
		string award1 = sl.award_s1;
		string award2 = sl.award_s2;
		string award3 = sl.award_s3;
		string award4 = sl.award_s4;
		string award5 = sl.award_s5;
		string award6 = sl.award_s6;
		JsonData addPropJsonData = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award1,playerId,true,p,pm);

		JsonData addPropJsonData_t = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award2,playerId,true,p,pm);

		JsonData addPropJsonData_m = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award3,playerId,true,p,pm);

		if (addPropJsonData != null) {
			awardsData.Add (addPropJsonData);
		}
		if (addPropJsonData_t != null) {
			awardsData.Add (addPropJsonData_t);
		}
		if (addPropJsonData_m != null) {
			awardsData.Add (addPropJsonData_m);
		}

		JsonData addPropJsonData_z = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award4,playerId,true,p,pm);
		if (addPropJsonData_z != null) {
			awardsData.Add (addPropJsonData_z);
		}

		JsonData addPropJsonData_f = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award5,playerId,true,p,pm);
		if (addPropJsonData_f != null) {
			awardsData.Add (addPropJsonData_f);
		}

		JsonData addPropJsonData_l = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award6,playerId,true,p,pm);
		if (addPropJsonData_l != null) {
			awardsData.Add (addPropJsonData_l);
		}

	}

	/// <summary>
	/// award1 has the form "propId;rate;count", for example "2001;0.3;5" grants 5 of prop 2001 with
	/// a 30% chance when random is true. The method returns null when the prop is unknown, the roll
	/// fails, no random candidate exists or a loot prop or revision is missing.
	/// </summary>
	public JsonData modifyDropItemNum(Dictionary<string,T_PlayerConsumable> consumeDic,Dictionary<string,T_PlayerMaterial> materialDic,Dictionary<string,T_PlayerFragment> fragmentDic,Dictionary<string,T_PlayerWeapon> weaponDic,Dictionary<string,T_PlayerSkill> skillDic,string award1,int playerId,bool random,T_Player p,T_PlayerMoney plm){
		JsonData  dd = new JsonData();

		//check is or not add into  entry according to random rate

		string[] propIdNum = award1.Split (';');
		int propId = Convert.ToInt32 (propIdNum [0]);
		// The Props lookup happens before the roll, so an unknown id returns null whatever its
		// rate.
		Outset.Props propInfo = DAO<Outset.Props> .GetInfoWithCondition ("Props", new object[]{ "id", propId });
		if (propInfo == null) {
			return null;
		}
		int nums = Convert.ToInt32 (propIdNum [2]);
		int type = propInfo.type;


		if (random) {
			// NextDouble lies in [0,1), and the award is kept only when the draw is below the
			// rate, so a rate of 0.3 keeps about 30%, 1 always keeps it and 0 never does.
			float randomRate = Convert.ToSingle (propIdNum [1]);
			double randomRateSys = awardRandom.NextDouble ();
			if (randomRateSys >= randomRate) {
				return null;
			}
		}
		// For types 3, 4 and 5, a pending row is reused, else the database row is loaded, else a
		// new row is created with count nums; only the first two add nums to an existing count. A
		// key is inserted only once, so repeated awards of the same prop accumulate on one object.
		if (type == 3) { //consumable
			dd ["id"] = propId;
			dd ["rev"] = 0;
			T_PlayerConsumable ptc = null;
			if (consumeDic.ContainsKey (propIdNum [0])) {
				consumeDic.TryGetValue(propIdNum[0],out ptc);
			} else {
				 ptc = DAO<T_PlayerConsumable>.GetInfoWithCondition (Constant.tbl_player_consumable, new object[]{ "player_id", playerId, "prop_id", propId });
			}
					
		
			if (ptc != null) {
				ptc.Count = ptc.Count + nums;
			} else {
				ptc = new T_PlayerConsumable ();
				ptc.Player_id = playerId;
				ptc.Prop_id = propId;
				ptc.Count = nums;
			}

			if (!consumeDic.ContainsKey (propIdNum [0])) {
				consumeDic.Add (propIdNum [0], ptc);
			}
		} else if (type == 4) { //fragment
			dd ["id"] = propId;
			dd ["rev"] = 0;
			T_PlayerFragment ptf = null; 
			if (fragmentDic.ContainsKey (propIdNum [0])) {
				fragmentDic.TryGetValue(propIdNum[0],out ptf);
			} else {
				ptf = DAO<T_PlayerFragment>.GetInfoWithCondition (Constant.tbl_player_fragment, new object[]{ "player_id", playerId, "prop_id", propId });
			}
				
				if (ptf != null) {
					ptf.Count = ptf.Count + nums;
				} else {
					ptf = new T_PlayerFragment ();
					ptf.Player_id = playerId;
					ptf.Prop_id = propId;
					ptf.Count = nums;
				}

			if (!fragmentDic.ContainsKey (propIdNum [0])) {
				fragmentDic.Add (propIdNum [0], ptf);
			}
			
		} else if (type == 5) { //material
			dd ["id"] = propId;
			dd ["rev"] = 0;
			T_PlayerMaterial ptm =null;
			if (materialDic.ContainsKey (propIdNum [0])) {
				materialDic.TryGetValue(propIdNum[0],out ptm);
			} else {
				ptm = DAO<T_PlayerMaterial>.GetInfoWithCondition (Constant.tbl_player_material, new object[]{ "player_id", playerId, "prop_id", propId });
			}
				 
				if (ptm != null) {
					ptm.Count = ptm.Count + nums;
				} else {
					ptm = new T_PlayerMaterial ();
					ptm.Player_id = playerId;
					ptm.Prop_id = propId;
					ptm.Count = nums;
				}
			if (!materialDic.ContainsKey (propIdNum [0])) {
				materialDic.Add (propIdNum [0], ptm);
			}
		} else if (type == Constant.random_widget ||type == Constant.random_equipment) {
			int color_m = propInfo.color;
			int id_t = getRandomId (type,color_m);

			if (id_t == -1) {//error data

				return null;
			} else {
				dd ["id"] = id_t;
				dd ["rev"] = 0;
				T_PlayerMaterial ptm =null;
				if (materialDic.ContainsKey (id_t.ToString ())) {
					materialDic.TryGetValue(id_t.ToString (),out ptm);
				} else {
					ptm = DAO<T_PlayerMaterial>.GetInfoWithCondition (Constant.tbl_player_material, new object[]{ "player_id", playerId, "prop_id", id_t });
				}
				if (ptm != null) {
					ptm.Count = ptm.Count + nums;
				} else {
					ptm = new T_PlayerMaterial ();
					ptm.Player_id = playerId;
					ptm.Prop_id = id_t;
					ptm.Count = nums;
				}
				if (!materialDic.ContainsKey (id_t.ToString ())) {
					materialDic.Add (id_t.ToString (), ptm);
				}
			}



		}else if(type == Constant.random_weapon_from_lootItem) {// random weapon or skill
			// Only the first loot item from getRateLootitem is used, and its own Props type
			// decides the path: type 1 makes nums weapons and type 12 makes nums skills from the
			// revision row. Each generated row is added under its generated id, while any other
			// type grants nothing yet still reports id and rev.
			List<LootItem> lootItems = ServiceUtil.Instance.getRateLootitem (propId);
			if (lootItems.Count > 0) {
				LootItem lootI = lootItems [0];
				int lootItem = lootI.item_id;
				int lootItemRev = lootI.item_rev_id;
				dd ["id"] = lootItem;
				dd ["rev"] = lootItemRev;
				Outset.Props min_prop = DAO<Outset.Props> .GetInfoWithCondition ("Props", new object[]{ "id", lootItem });
				if (min_prop == null) {
					return null;
				}
				int prop_type = min_prop.type;

				if (prop_type == 1) { //weapon
					
						Outset.PropsRev nextPropsRev = DAO<Outset.PropsRev>.GetInfoWithCondition ("PropsRev", new object[] { 
							"id", lootItemRev 
						});
					if (nextPropsRev == null) {
						return null;
					}
					for (int i = 0; i < nums; i++) {
						T_PlayerWeapon playerWeapon = ServiceUtil.Instance.generateWeaponByWeaponIdAndPropsrev (playerId, min_prop.id, nextPropsRev);
						weaponDic.Add (System.Convert.ToString (playerWeapon.id), playerWeapon);

					}

				} else if (prop_type == 12) { //skill

					Outset.PropsRev nextPropsRev = DAO<Outset.PropsRev>.GetInfoWithCondition ("PropsRev", new object[] { 
						"id", lootItemRev 
					});
					if (nextPropsRev == null) {
						return null;
					}
					for (int i = 0; i < nums; i++) {
						T_PlayerSkill playerSkill = ServiceUtil.Instance.generateSkillBySkillIdAndPropsrev (playerId, min_prop.id, nextPropsRev);
						skillDic.Add (System.Convert.ToString (playerSkill.id), playerSkill);
						
					}

				}


			}
		} else if (type == 0) {  //trans gold or diamond

			// Currency awards: 1000 adds gold, 1001 adds diamonds and 1011 adds ep directly on the
			// passed rows; any other id changes nothing but is still reported.
			if (propId == 1000) {
				plm.Gold = plm.Gold+nums;
			} else if(propId == 1001) {
				plm.Diamond = plm.Diamond+nums;
			}else if(propId == 1011) {
				p.ep = p.ep+nums;
			}
			dd ["id"] = propId;
			dd ["rev"] = 0;
		}
		// Every path that does not return null reports count as nums, including the weapon and
		// skill paths that create nums separate rows.
		dd ["count"] = nums;
		return dd;

	}
	/// <summary>
	/// Returns -1 when there is no candidate; otherwise Next(count) picks one candidate uniformly
	/// and its id is returned.
	/// </summary>
	public int getRandomId(int type,int color){
		int randomId = -1;
		List<Outset.Props> allMaterialId_t = getRandomPropsByTypeAndColor (type,color);
		if (allMaterialId_t == null || allMaterialId_t.Count == 0) { //error data

			return randomId;
		} else {
			int randomInRange = awardRandom.Next (allMaterialId_t.Count);
			return allMaterialId_t [randomInRange].id;

		}
	}

	/// <summary>
	/// Equipment candidates are Props of type 5 with sub_type 1 to 5 and the given color, and
	/// widget candidates are type 5 with sub_type 6 or above and the given color. Any other type
	/// value gives an empty list, and the whole Props table is loaded on each call.
	/// </summary>
	public  List<Outset.Props> getRandomPropsByTypeAndColor (int type,int color){

		List<Outset.Props> nowAllRandomProps = new List<Props> ();
		int subMin = -1;
		int subMax = -1;
		int typemin = -1;

		if (type == Constant.random_equipment) {
			subMin = 1;
			subMax = 5;
			typemin = 5;
		} else if(type == Constant.random_widget) {
			subMin = 6;
			subMax = 5;
			typemin = 5;
		}
		List<Outset.Props> allPropsTemp = Outset.DAO<Outset.Props> .GetAllInfos ("Props");

		foreach (Outset.Props tempProp in allPropsTemp) {
			if (type == Constant.random_widget) {
				if (tempProp.type == typemin && tempProp.sub_type >= subMin && tempProp.color == color) {

					nowAllRandomProps.Add (tempProp);
				}
			} else if( type == Constant.random_equipment){

				if (tempProp.type == typemin && tempProp.sub_type >= subMin && tempProp.sub_type <= subMax && tempProp.color == color) {

					nowAllRandomProps.Add (tempProp);
				}
			}
		}
		return nowAllRandomProps;
	}
    /// <summary>
    /// For each category index and count, gold is round(log base K2 of (count*K1 + 1) * K3 *
    /// goldBase) using that index's Clearing row. With K1 1, K2 2, K3 0.1, base 100 and count 3,
    /// log2(4) = 2 gives 2 * 0.1 * 100 = 20. Counts of 0, and a count of 1 for categories 5 and 6,
    /// are skipped; the sum goes out through KillAddGold and each granted entry is listed as id and
    /// count.
    /// </summary>
    private JsonData CalculateKillAward(Dictionary<string,string> KillAward,out int KillAddGold,int goldBase)
    {
       
        KillAddGold = 0;//临时金币
        JsonData jsonKillData = new JsonData();
        foreach (KeyValuePair<string, string> kv in KillAward)
        {
            int killIndex = Convert.ToInt32(kv.Key);
            int killValue = Convert.ToInt32(kv.Value);
            JsonData killAwardData = new JsonData();
            Outset.Clearing clearInfo = Outset.DAO<Outset.Clearing>.GetById(killIndex);
            int AddGold=0;
            
            if (killValue != 0)
            {
                if (killIndex == 6 || killIndex == 5)
                {
                    if (killValue != 1)
                    {
                        AddGold = Mathf.RoundToInt((float)(Math.Log(killValue * clearInfo.K1 + 1, clearInfo.K2) * clearInfo.K3*goldBase));
                        KillAddGold += AddGold;
                        killAwardData["id"] = killIndex;
                        killAwardData["count"] = AddGold;
                        jsonKillData.Add(killAwardData);
                    }  
                    
                }
                else
                {
                    AddGold = Mathf.RoundToInt((float)(Math.Log(killValue * clearInfo.K1 + 1, clearInfo.K2) * clearInfo.K3*goldBase));
                    KillAddGold += AddGold;
                    killAwardData["id"] = killIndex;
                    killAwardData["count"] = AddGold;
                    jsonKillData.Add(killAwardData);
                }
            }
        }
        return jsonKillData;
        
    }
    
}
