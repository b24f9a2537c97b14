/*
 * Settles the end of a multi-stage level for one player and reports back through
 * DataManager.handleData with an "ec" result code. stageEnd reads string request parameters,
 * rejects missing ones, loads the player and money rows, checks that any used props are owned, and
 * then branches on win or loss. A win pays base gold (reduced on repeat clears) plus kill-bonus
 * gold, stage experience with level-up diamonds, AI drop loot and six configured stage awards,
 * then updates achievements and daily tasks and builds a sync payload. The per-kind item
 * dictionaries created in stageEnd are passed to every helper, so each item row is loaded once and
 * changed in place before being serialized. A loss pays only the kill-bonus gold.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;
using System;
using FrameWork;

public class MultipleStageEndService
{
	/// <summary>
	/// Created on the first read of Instance and reused afterwards.
	/// </summary>
	private static MultipleStageEndService _instance;
	/// <summary>
	/// One shared generator serves every award roll and random prop pick, so separate Random
	/// objects created close together cannot repeat the same sequence.
	/// </summary>
	private static readonly System.Random awardRandom = new System.Random();
	public static MultipleStageEndService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MultipleStageEndService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Result codes sent through handleData: 10000 for a missing required parameter, 2 for an
    /// unknown player, 702 when the used props are not owned in sufficient number, 5 when adding
    /// experience fails, and 0 on success. On both success paths the response also carries "data"
    /// with the awards and a "sync" object.
    /// </summary>
    public void stageEnd(Dictionary<string, string> requestParam, System.Action<LitJson.JsonData> succ, System.Action<int> fail = null, System.Action<int> sysFail = null)
    {
		LitJson.JsonData data = new LitJson.JsonData();
        string stageId = "";
        // TryGetValue sets the out variable to null when the key is absent, so the empty-string
        // initializers do not survive a missing key; the IsNullOrEmpty check below relies on this.
        requestParam.TryGetValue("id", out stageId);
        string result = "";
        requestParam.TryGetValue("win", out result);
        string resultString = "";
        requestParam.TryGetValue("result", out resultString);
        string score = "";
        requestParam.TryGetValue("score", out score);
        string destroyCar = "";
        requestParam.TryGetValue("hs", out destroyCar);
        string destroyEnemy = "";
        requestParam.TryGetValue("kills", out destroyEnemy);
        string playerId = "";
        requestParam.TryGetValue("pid", out playerId);
        string killGem = "";
        requestParam.TryGetValue("killgem", out killGem);
        string forceId = "";
        requestParam.TryGetValue("fid", out forceId);
        string itemPick = "";
        requestParam.TryGetValue("props", out itemPick);
        string killAward = "";
        requestParam.TryGetValue("killAward", out killAward);
        string ChestKill = string.Empty;
        string mk1 = string.Empty;

        string limbaKill = string.Empty;

        requestParam.TryGetValue("chestkill", out ChestKill);
        requestParam.TryGetValue("mk1", out mk1);

        requestParam.TryGetValue("limbakill", out limbaKill);

        string HoldBreath = string.Empty;
        requestParam.TryGetValue("HoldBreath", out HoldBreath);

        // Only these nine values are required. score, hs, kills, killgem, fid and props may be
        // absent, and Convert.ToInt32 turns a null string into 0, so a missing hs, kills or
        // killgem counts as zero later.
        if (string.IsNullOrEmpty(stageId) ||
            string.IsNullOrEmpty(result)  ||
            string.IsNullOrEmpty(resultString)  ||
            string.IsNullOrEmpty(playerId)  ||
            string.IsNullOrEmpty(killAward) ||
            string.IsNullOrEmpty(mk1) || 
            string.IsNullOrEmpty(ChestKill) ||
            string.IsNullOrEmpty(limbaKill) ||
            string.IsNullOrEmpty(HoldBreath))
        {
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ, null);
            return;
        }

        // A non-numeric pid makes Convert.ToInt32 throw a FormatException instead of producing an
        // error code.
        int pid = Convert.ToInt32(playerId);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", pid);
        if (player == null)
        {
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ, null);
            return;
        }

        // This money row is loaded once and changed by every gold and diamond award below. It is
        // then serialized into the sync data.
        T_PlayerMoney pm = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", pid);

        // These dictionaries collect every item row touched during settlement. Consumables,
        // materials and fragments are keyed by prop id as a string. Weapons and skills are keyed
        // by the id of the generated row. getStageEndSyncData later turns each entry into an
        // update or delete record.
        Dictionary<string, T_PlayerConsumable> consumeDic = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerMaterial> materialDic =new  Dictionary<string, T_PlayerMaterial>();
        Dictionary<string, T_PlayerFragment> fragmentDic = new Dictionary<string, T_PlayerFragment>();
        Dictionary<string, T_PlayerWeapon> weaponDic = new Dictionary<string, T_PlayerWeapon>();
        Dictionary<string, T_PlayerSkill> skillDic = new Dictionary<string, T_PlayerSkill>();

        int levelId = Convert.ToInt32(stageId);
        // resultString and killAward are each turned into a key-to-value map. Every result value
        // is then split into a list of ints.
        Dictionary<string, string> resultDic = ToolUtil.SplitByEquals(resultString);

        Dictionary<string, string> killAwardDic = ToolUtil.SplitByEquals(killAward);

        Dictionary<string, List<int>> finalResultDic = new Dictionary<string, List<int>>();
        // Later code reads element 2 of each list, so each result value must yield at least three
        // numbers.
        foreach (string key in resultDic.Keys)
        {
            string starstr = "";
            resultDic.TryGetValue(key, out starstr);
            List<int> stararray = ToolUtil.splitByOr(starstr);
            finalResultDic.Add(key, stararray);
        }

        {
            // The stage configuration row provides base gold, experience, the six award strings
            // and the series id used below.
            StageLevel sl = DAO<StageLevel>.GetInfoWithCondition("StageLevel", "id", levelId);
            // 处理道具数在数据库
            Dictionary<string, string> propResultDic = new Dictionary<string, string>();
			{
				// propKeysList holds exactly the keys put into propResultDic. The win branch
				// reuses it to reload the same consumable rows.
				List<string> propKeysList = new List<string>();
	            if (!ToolUtil.isEmpty(itemPick))
	            {
	                Dictionary<string, string> itemPickDic = ToolUtil.SplitByEquals(itemPick);
	                foreach (string key in itemPickDic.Keys)
	                {
	                    // Only the part before the first '|' is used as the count, so "3|1" means
	                    // 3. A non-numeric first part makes int.Parse throw. Entries with a zero
	                    // or negative count, or a non-numeric key, are dropped.
	                    string numUsed = itemPickDic[key];
	                    string[] arr = numUsed.Split('|');
	                    int num = int.Parse(arr[0]);
	                    int propKeyId;
	                    if (num > 0 && int.TryParse(key, out propKeyId))
	                    {
	                        propResultDic.Add(key, arr[0]);
	                        propKeysList.Add(key);
	                    }
	                }
	                if (propResultDic.Count > 0)
	                {
	                    Dictionary<string, T_PlayerConsumable> consumeablePropsDic = new Dictionary<string, T_PlayerConsumable>();
	                    // The IN list is built only from keys that passed int.TryParse, so it
	                    // holds plain integers joined by commas.
	                    string consumeSql = "select * from player_consumable where player_id=" + pid + " and prop_id in (" + string.Join(",", propKeysList.ToArray()) + ")";
	                    List<T_PlayerConsumable> playerConsumePropList = DAO<T_PlayerConsumable>.GetInfosWithSql(consumeSql);
	                    foreach (T_PlayerConsumable pc in playerConsumePropList)
	                    {
	                        // Rows are keyed by Prop_id as a string to match the keys of
	                        // propResultDic. A second row with the same Prop_id would make Add
	                        // throw.
	                        consumeablePropsDic.Add(pc.Prop_id + "", pc);
	                    }
	                    // This check runs before anything is changed, and on both the win and the
	                    // loss path. Returning 702 here therefore leaves every row untouched.
	                    if (!ServiceUtil.Instance.checkNumEnough(propResultDic, consumeablePropsDic))
	                    {
	                        data["ec"] = 702;
	                        DataManager.Instance.handleData(data, true, false, succ, null);
	                        return;
	                    }
	                }
	            }
                // 1 takes the win path and 0 takes the loss path. Any other number skips both
                // branches, so handleData is never called for that request.
                if (Convert.ToInt32(result) == 1) // 成功
                {
                    List<T_PlayerAchivement> achieveLogList = new List<T_PlayerAchivement>();

                    // 奖励信息
                    LitJson.JsonData awards = new LitJson.JsonData();

					// 通关次数
					T_PlayerMultipleStage psl = DAO<T_PlayerMultipleStage>.GetInfoWithCondition(Constant.tbl_multiple_level, "player_id", pid,"stage_level_id",levelId);
                    PlayerModuleStatus moduleStatus = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.levelMoudle);
                    // gold starts from the stage's base value. The line above loads this player's
                    // clear record for the stage.
                    var gold = sl.gold_base;

                    // psl.Count is the number of earlier clears. On a repeat, the multiplier
                    // truncates toward zero, so a base of 100 with a rate of 0.33 pays 33.
                    if (psl.Count > 0)
                    {
                        float RepeatRate = StaticValueManager.Instance.GetStaticValue(StaticType.RepeatPassLevelAwardRate);
                        gold = (int)(gold * RepeatRate);
                    }
                    // The incremented count lives only in this object. It reaches the response
                    // when psl is serialized into the sync payload.
                    psl.Count += 1;
				
                    int AddGold = 0;
                    // Kill bonus gold is scaled by the already reduced gold, so repeat clears also
                    // shrink the kill rewards.
                    LitJson.JsonData KilllResult = CalculateKillAward(killAwardDic,out AddGold, gold);                
				
                    int completeMultipleLevelCount = 0;
                    // The total credited is stage gold plus kill gold. For example, 50 plus 12
                    // adds 62 to the money row and lists 62 under id 900001.
                    int openLevelDailyStayCount = gold;
                    foreach (string starKey in finalResultDic.Keys)
                    {
                        List<int> starArray;
                        finalResultDic.TryGetValue(starKey, out starArray);
                        if (starArray[2] == 1)
                            completeMultipleLevelCount ++;
                    }

                    // The value comes from the "hs" parameter. It feeds the headshot achievement
                    // and the Head_Shot_Count daily task.
                    int destroyCarInt = Convert.ToInt32(destroyCar);

                    openLevelDailyStayCount += AddGold;
                    // When stage and kill gold are both zero, no gold entry is added to awards.
                    if (openLevelDailyStayCount > 0)
                    {
                        pm.addGold(openLevelDailyStayCount, true);
                        LitJson.JsonData goldJsonData = new LitJson.JsonData();
                        goldJsonData["id"] = 900001;
                        goldJsonData["count"] = openLevelDailyStayCount;
                        awards.Add (goldJsonData);
                    }

                    int exp = Convert.ToInt32(score);
                    // The experience granted is the fixed sl.exp from the stage row. It is listed
                    // under id 1003 whether or not the player levels up.
                    if (sl.exp > 0)
                    {
                        // 处理EXP记录
                        LitJson.JsonData expJsonData = new LitJson.JsonData();
                        expJsonData["id"] = 1003;
                        expJsonData["count"] = sl.exp;
                        awards.Add(expJsonData);
                        // 记录升级前
                        int beforeLevel = player.Level;
                        // addExp returns a positive value on a level-up, a negative value on
                        // failure and otherwise zero; the branches below act on each case.
                        // beforeLevel must be read before this call.
                        int isUpgrade = player.addExp(sl.exp, achieveLogList);
                        if (isUpgrade > 0)
                        {
                            player.addEPByDaimond();
                            int afterLevel = player.Level;
                            int allGetDiamond = 0;
                            // Adds the ActorUpgrade reward for every level gained, from
                            // beforeLevel+1 through afterLevel inclusive. Going from level 4 to 6
                            // sums rows 5 and 6.
                            for (int incLevel = beforeLevel + 1;incLevel < afterLevel+1;incLevel ++ )
                            {
                                ActorUpgrade au = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", incLevel);
                                allGetDiamond += au.reward;
                            }
                            pm.adddDiamond(allGetDiamond);

                        }
                        // This early return happens after gold has already been added to the
                        // in-memory money row. The response carries only code 5, without data or
                        // sync.
                        if (isUpgrade < 0)
                        {
                            data["ec"] = 5;
                            DataManager.Instance.handleData(data, true, false, succ, null);
                            return;
                        }
                    }

                    // A missing killgem parameter becomes 0 here.
                    int killGemCount = Convert.ToInt32(killGem);
                    // consumeDic is still empty at this point, so every used prop key counts as
                    // missing and is reloaded into it. minusConsumabe then subtracts the used
                    // counts from those same objects. Doing this before drops and awards means a
                    // later award of the same prop adds to the already reduced row.
                    if (propResultDic != null && propResultDic.Count > 0)
                    {
                        List<string> missingPropKeys = new List<string>();
                        foreach (string propKey in propKeysList)
                        {
                            if (!consumeDic.ContainsKey(propKey))
                            {
                                missingPropKeys.Add(propKey);
                            }
                        }
                        string usedSql = "select * from player_consumable where player_id=" + pid + " and prop_id in(" + string.Join(",", missingPropKeys.ToArray()) + ")";
                        List<T_PlayerConsumable> usedPropList = DAO<T_PlayerConsumable>.GetInfosWithSql(usedSql);
                        foreach (T_PlayerConsumable usedPc in usedPropList)
                        {
                            consumeDic.Add(usedPc.Prop_id + "", usedPc);
                        }
                        ServiceUtil.Instance.minusConsumabe(propResultDic, consumeDic);
                    }

                    // Drop packages from AIs killed in the stage. Each loot item gets a count from
                    // getRateInRange using its min and max.
                    List<int> killedPkgIds = FrameWork.Singleton<DropDataManager>.Instance.GetAllBeKilledAiPkgId();
                    if (killedPkgIds != null && killedPkgIds.Count > 0)
                    {
                        List<LootItem> dropItems = ServiceUtil.Instance.getpkgLootitem(killedPkgIds);
                        for (int i = 0; i < dropItems.Count; i++)
                        {
                            LootItem dropItem = dropItems[i];
                            int dropCount = ToolUtil.getRateInRange(dropItem.min, dropItem.max);
                            LitJson.JsonData dropJsonData = new LitJson.JsonData();
                            dropJsonData["id"] = dropItem.item_id;
                            dropJsonData["count"] = dropCount;
                            dropJsonData["rev"] = dropItem.item_rev_id;
                            // The string is built as "id;0;count" and passed with random false, so
                            // no chance roll is made. The JSON entry is built here, with the rev
                            // id, because modifyDropItemNum's return value is discarded.
                            string dropAward = dropItem.item_id + ";0;" + dropCount;
                            modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, dropAward, pid, false, player, pm);
                            awards.Add(dropJsonData);
                        }
                    }

                    // Stage awards run after the deductions and drops and share the same
                    // dictionaries, so every change to one prop accumulates on a single row
                    // object.
                    stageEndAward(sl, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, pid, awards, killGemCount, player, pm);
                    data["ec"] = 0;
                    data["em"] = string.Empty;

                    LitJson.JsonData finalResult = new LitJson.JsonData();
                    finalResult["awards"] = awards;
                    finalResult["killAwards"] = KilllResult;
                    data["data"] = finalResult;

                    // The force row is loaded for sync. getStageEndSyncData may clear its skill
                    // slots before serializing it.
                    T_PlayerForce pf = DAO<T_PlayerForce>.GetInfoWithCondition(Constant.tbl_player_force, "player_id", pid);
                    LitJson.JsonData syncData = getStageEndSyncData(player, pm, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, psl, pf);

                    int seriesId = sl.series_id;
                    // The series achievement advances only when an achievement row exists for this
                    // series and the player has finished all three-star clears of it.
                    Achivement seriesAchive = DAO<Achivement>.GetInfoWithCondition("Achivement", "type", Constant.achieve_to_pve_level, "param2", seriesId);
                    if (seriesAchive != null && ServiceUtil.Instance.checkHasFinishAllThreeStarPassLevelAchive(pid, seriesId))
                    {
                        ServiceUtil.Instance.updateAchivement(Constant.achieve_to_pve_level, 1, seriesId, pid, achieveLogList);
                    }

					int progressCount = Convert.ToInt32(destroyEnemy);
					int brokeBricksCount = Convert.ToInt32(ChestKill);
					int brokelimbaCount = Convert.ToInt32(limbaKill);

					// mk1 is a comma-separated list of counts, and only the largest is used.
					// "3,7,2" gives 7. An empty entry makes Convert.ToInt32 throw.
					string[] killEnemyArray = mk1.Split(',');
					int maxKillEnemyCount = 0;
					for (int i = 0; i < killEnemyArray.Length; i++)
					{
						int killEnemyCount =Convert.ToInt32(killEnemyArray[i]);
						if (maxKillEnemyCount < killEnemyCount)
						{
							maxKillEnemyCount = killEnemyCount;
						}
					}

                    // HoldBreath feeds the Destroy_The_Chest_Count task below, while chestkill
                    // feeds Destroy_Ramparts_Count.
                    int hs = Convert.ToInt32(HoldBreath);
                    
                    // Each achievement update appends its changed rows to achieveLogList. These
                    // are copied into the sync payload further down.
                    ServiceUtil.Instance.updateAchivement(Constant.achieve_headshot, destroyCarInt, 0, pid ,achieveLogList);

					ServiceUtil.Instance.updateAchivement(Constant.achieve_kill_enemy, progressCount, 0, pid,achieveLogList);

					// Each daily-task update gets a callback that raises UI_DailyTask_Red. kills
					// drives both the destroy and the kill counters.
					DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Destroy_Enemies_Count, progressCount, (LitJson.JsonData jason) => {
						EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
					});
					DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Kill_Enemies_Count,progressCount, (LitJson.JsonData jason) => {
						EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
					});
					DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Head_Shot_Count, destroyCarInt, (LitJson.JsonData jason) => {
						EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
					});
					DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Single_Game_Destroy_Enemies, maxKillEnemyCount, (LitJson.JsonData jason) => {
						EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
					});
					DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Destroy_Ramparts_Count, brokeBricksCount, (LitJson.JsonData jason) => {
						EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
					});
					DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Destroy_Limbs_Count, brokelimbaCount, (LitJson.JsonData jason) => {
						EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
					});
					DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Destroy_The_Chest_Count, hs, (LitJson.JsonData jason) => {
						EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
					});

                    // Stage rewards never produce decorations or lansq items, so empty maps are
                    // passed. Only the weapons and skills gained here are checked.
                    Dictionary<string, T_PlayerDecoration> decorationDic = new Dictionary<string, T_PlayerDecoration>();
                    Dictionary<string, T_PlayerLansq> lansqDic = new Dictionary<string, T_PlayerLansq>();
                    
                    ServiceUtil.Instance.updateItemRelatedAchive(weaponDic, skillDic, decorationDic, lansqDic, pid, achieveLogList);

                    // This loop must follow both getStageEndSyncData and every achievement update,
                    // because it adds the collected achievement rows to the already built sync
                    // object.
                    foreach (T_PlayerAchivement achieveLog in achieveLogList)
                    {
                        ServiceUtil.Instance.addPlayerAchiveToSync(achieveLog, syncData);
                    }
                    data["sync"] = syncData;
                    // The reply is deferred: succ is reached only when AtmAward invokes this
                    // callback, after the advertisement request.
                    FrameWork.Singleton<ATMManager>.Instance.AtmAward(sl, () => {
                        FrameWork.Singleton<AdvertisingManager>.Instance.PlayAdvertisement(AdvertisementType.BlackPass);
                        DataManager.Instance.handleData(data, true, false, succ, null);
                    });
                }
				else if(Convert.ToInt32(result) == 0) // 失败
                {
                    // The loss path makes no prop deduction and no repeat reduction. Stage base
                    // gold only scales the kill formula, and only the kill gold is paid.
                    int openLevelDailyStayCount = sl.gold_base;

					// 杀敌奖励
					int KillAddGold;
					LitJson.JsonData KilllResult = CalculateKillAward(killAwardDic,out KillAddGold, openLevelDailyStayCount);

					pm.addGold(KillAddGold, true);
					LitJson.JsonData goldJsonData = new LitJson.JsonData();
					// The gold entry is always added on a loss, even when KillAddGold is 0. It
					// uses id 1000, unlike the 900001 used on a win.
					goldJsonData["id"] = 1000;
					goldJsonData["count"] = KillAddGold;
					LitJson.JsonData awards = new LitJson.JsonData();
					awards.Add(goldJsonData);
                    LitJson.JsonData finalResult = new LitJson.JsonData();
					finalResult["awards"] = awards;
					finalResult["killAwards"] = KilllResult;
					data["ec"] = 0;
					data["em"] = string.Empty;
					data["data"] = finalResult;
                    // 如果失败 更新金币
                    LitJson.JsonData sync = new LitJson.JsonData();
                    LitJson.JsonData update = new LitJson.JsonData();
                    LitJson.JsonData moneyData = new LitJson.JsonData();
                    moneyData["tbl"] = Constant.tbl_player_money;
                    // On a loss only the money row is synced. Clear count, items and player are
                    // not changed.
                    moneyData["data"] = pm.ToString();
                    update.Add(moneyData);
                    sync["update"] = update;
                    data["sync"] = sync;
                    DataManager.Instance.handleData(data, true, false, succ, null);
                }
            }
        }
    }

    /// <summary>
    /// Builds {"update":[...],"delete":[...]}, where each record has a table name in "tbl" and the
    /// serialized row in "data". The player and clear rows are always updated, and money is updated
    /// when present. Consumables, materials and fragments go to update if Count &gt; 0 and to
    /// delete otherwise. Weapons and skills always go to update, and the force row is added last.
    /// </summary>
    private LitJson.JsonData getStageEndSyncData(T_Player pl, T_PlayerMoney pme,
        Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic,
		T_PlayerMultipleStage psl,
        T_PlayerForce pf)
    {
        LitJson.JsonData data = new LitJson.JsonData();

        LitJson.JsonData updateArr = new LitJson.JsonData();
        LitJson.JsonData deleteArr = new LitJson.JsonData();

        LitJson.JsonData playerData = new LitJson.JsonData();
        playerData["tbl"] = Constant.tbl_player;
        playerData["data"] = pl.ToString();
        updateArr.Add(playerData);

		LitJson.JsonData openLevelMultipleData = new LitJson.JsonData();
		openLevelMultipleData["tbl"] = Constant.tbl_multiple_level;
		openLevelMultipleData["data"] = psl.ToString();
		updateArr.Add(openLevelMultipleData);

		if (pme != null)
		{
			LitJson.JsonData playerMoneyData = new LitJson.JsonData();
			playerMoneyData["tbl"] = Constant.tbl_player_money;
			playerMoneyData["data"] = pme.ToString();
			updateArr.Add(playerMoneyData);
		}
        if (consumeDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerConsumable> kv in consumeDic)
            {
                T_PlayerConsumable pc = kv.Value;
                LitJson.JsonData data1 = new LitJson.JsonData();
                data1["tbl"] = Constant.tbl_player_consumable;
                data1["data"] = pc.ToString();
                if (pc.Count > 0)
                {
                    updateArr.Add(data1);
                }
                else {
                    deleteArr.Add(data1);
                }
            }
        }
        if (materialDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerMaterial> kv in materialDic)
            {
                T_PlayerMaterial pc = kv.Value;
                LitJson.JsonData data1 = new LitJson.JsonData();
                data1["tbl"] = Constant.tbl_player_material;
                data1["data"] = pc.ToString();
                if (pc.Count > 0)
                {
                    updateArr.Add(data1);
                }
                else {
                    deleteArr.Add(data1);
                }
            }
        }
        if (fragmentDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerFragment> kv in fragmentDic)
            {
                T_PlayerFragment pc = kv.Value;
                LitJson.JsonData data1 = new LitJson.JsonData();
                data1["tbl"] = Constant.tbl_player_fragment;
                data1["data"] = pc.ToString();
                if (pc.Count > 0)
                {
                    updateArr.Add(data1);
                }
                else {
                    deleteArr.Add(data1);
                }
            }
        }
        if (weaponDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerWeapon> kv in weaponDic)
            {
                T_PlayerWeapon pc = kv.Value;
                LitJson.JsonData data1 = new LitJson.JsonData();
                data1["tbl"] = Constant.tbl_player_weapon;
                data1["data"] = pc.ToString();
                updateArr.Add(data1);
            }
        }
        if (skillDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerSkill> kv in skillDic)
            {
                T_PlayerSkill pc = kv.Value;
                LitJson.JsonData data1 = new LitJson.JsonData();
                data1["tbl"] = Constant.tbl_player_skill;
                data1["data"] = pc.ToString();
                updateArr.Add(data1);
            }
        }
        if (consumeDic.Count > 0)
        {
            Outset.T_PlayerConsumable title = new Outset.T_PlayerConsumable();
            // A force skill slot holding a consumable whose count has reached 0 is reset to 0.
            // This must run before the force row is serialized below. The object created on the
            // line above is only a placeholder that TryGetValue replaces.
            if (consumeDic.TryGetValue(pf.Primaryskill.ToString(), out title))
            {
                if (title.Count == 0)
                    pf.Primaryskill = 0;
            }
            if (consumeDic.TryGetValue(pf.Secondaryskill.ToString(), out title))
            {
                if (title.Count == 0)
                    pf.Secondaryskill = 0;
            }
            if (consumeDic.TryGetValue(pf.TertiarySkill.ToString(), out title))
            {
                if (title.Count == 0)
                    pf.TertiarySkill = 0;
            }
        }
        LitJson.JsonData dataForce = new LitJson.JsonData();
        dataForce["tbl"] = Constant.tbl_player_force;
        dataForce["data"] = pf.ToString();
        updateArr.Add(dataForce);
        data["update"] = updateArr;
        string deleteStr = deleteArr.ToJson();
        if (deleteStr.Length > 0)
        {
            data["delete"] = deleteArr;
        }
        return data;
    }

	/// <summary>
	/// Maps each result key to element 2 of its list. For example, key "1" with [3,0,1] becomes
	/// {"1":1}.
	/// </summary>
	public LitJson.JsonData getStarJsonData(Dictionary<string,List<int>> finalDic)
	{
		LitJson.JsonData starAry = new LitJson.JsonData ();
		foreach (string key in finalDic.Keys) 
		{
			List<int> starArray;
			finalDic.TryGetValue(key, out starArray);
			starAry[key] = starArray[2];
		}
		return starAry;
	}

    /// <summary>
    /// Rolls the stage's six configured award strings in order, each with random chance enabled.
    /// Each award that succeeds is appended to awardsData, and all changes land in the shared
    /// dictionaries and in p and pm.
    /// </summary>
    public void stageEndAward(StageLevel sl, 
        Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, int playerId,
		LitJson.JsonData awardsData,int killgem,T_Player p,T_PlayerMoney pm)
    {
        string award1 = sl.award_s1;
        string award2 = sl.award_s2;
        string award3 = sl.award_s3;
        string award4 = sl.award_s4;
        string award5 = sl.award_s5;
        string award6 = sl.award_s6;

        LitJson.JsonData itemData = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award1, playerId, true,p,pm);
        LitJson.JsonData itemData_spe1 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award2, playerId, true,p,pm);
        LitJson.JsonData itemData_spe2 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award3, playerId, true,p,pm);
        if (itemData != null)
        {
            awardsData.Add(itemData);
        }
        if (itemData_spe1 != null)
        {
            awardsData.Add(itemData_spe1);
        }
        if (itemData_spe2 != null)
        {
            awardsData.Add(itemData_spe2);
        }


        LitJson.JsonData killItemData = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award4, playerId, true,p,pm);
        if (killItemData != null)
        {
            awardsData.Add(killItemData);
        }

        LitJson.JsonData itemData_chest = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award5, playerId, true, p,pm);
        if (itemData_chest != null)
        {
            awardsData.Add(itemData_chest);
        }
        LitJson.JsonData itemData_mk1 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award6, playerId, true, p,pm);
        if (itemData_mk1 != null)
        {
            awardsData.Add(itemData_mk1);
        }

        
            
    }

    /// <summary>
    /// award1 has the form "propId;chance;count". Null is returned when the prop is unknown or the
    /// chance roll fails. The prop lookup and the count parse happen before the roll, so a bad
    /// count throws even for an award that would miss. Repeated awards of the same prop add to the
    /// row object already held in the dictionary, and a new row is created only when none is stored
    /// or found.
    /// </summary>
    public LitJson.JsonData modifyDropItemNum(Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, string award1, int playerId, bool random,
		T_Player p,T_PlayerMoney plm)
    {
        LitJson.JsonData data = new LitJson.JsonData();
        string[] award1Arr = award1.Split(';');
        int propId = Convert.ToInt32(award1Arr[0]);
        Props prop = DAO<Props>.GetInfoWithCondition("Props", "id", propId);
        if (prop == null)
            return null;
        int propCount = Convert.ToInt32(award1Arr[2]);
        int type = prop.type; 
        if (random)
        {
            float a = Convert.ToSingle(award1Arr[1]);
            double ranDouble = awardRandom.NextDouble();
            // NextDouble is in [0,1), so a chance of 0.25 succeeds about a quarter of the time. A
            // chance of 1 or more always succeeds, and 0 or less never does.
            if (ranDouble >= a)
            {
                return null;
            }
        }
        if (type == 3)
        {
            data["id"] = propId;
            data["rev"] = 0;
            T_PlayerConsumable pc = null;
            if (consumeDic.ContainsKey(award1Arr[0]))
            {
                consumeDic.TryGetValue(award1Arr[0], out pc);
            }
            else {
                pc = DAO<T_PlayerConsumable>.GetInfoWithCondition(Constant.tbl_player_consumable, "player_id", playerId, "prop_id", propId);
            }
            


            if (pc != null)
            {
                pc.Count = pc.Count + propCount;
            }
            else
            {
                pc = new T_PlayerConsumable();
                pc.Player_id = playerId;
                pc.Prop_id = propId;
                pc.Count = propCount;
            }

            // When the key already existed, the object was changed in place and needs no re-add.
            if (!consumeDic.ContainsKey(award1Arr[0]))
            {
                consumeDic.Add(award1Arr[0], pc);
            }
            
        }
        else if (type == 4)
        {
            data["id"] = propId;
            data["rev"] = 0;
            T_PlayerFragment pc = null;
            if (fragmentDic.ContainsKey(award1Arr[0]))
            {
                fragmentDic.TryGetValue(award1Arr[0], out pc);
            }
            else {
                pc = DAO<T_PlayerFragment>.GetInfoWithCondition(Constant.tbl_player_fragment, "player_id", playerId, "prop_id", propId);
            }
            if (pc != null)
            {
                pc.Count = pc.Count + propCount;
            }
            else
            {
                pc = new T_PlayerFragment();
                pc.Player_id = playerId;
                pc.Prop_id = propId;
                pc.Count = propCount;
            }

            if (!fragmentDic.ContainsKey(award1Arr[0]))
            {
                fragmentDic.Add(award1Arr[0], pc);
            }
            
        }
        else if (type == 5)
        {
            data["id"] = propId;
            data["rev"] = 0;
            T_PlayerMaterial pc = null;
            if (materialDic.ContainsKey(award1Arr[0]))
            {
                materialDic.TryGetValue(award1Arr[0], out pc);
            }
            else {
                pc = DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", propId);
            }
            

            if (pc != null)
            {
                pc.Count = pc.Count + propCount;
            }
            else
            {
                pc = new T_PlayerMaterial();
                pc.Player_id = playerId;
                pc.Prop_id = propId;
                pc.Count = propCount;
            }

            if (!materialDic.ContainsKey(award1Arr[0]))
            {
                materialDic.Add(award1Arr[0], pc);
            }
            
        }
        else if (type == Constant.random_widget || type == Constant.random_equipment)
        {
            int color = prop.color;
            // Picks a random material id of the same color. -1 means no candidate exists, and then
            // nothing is awarded.
            int propId1 = getRandomId(type, color);

            if (propId1 == -1)
            {
                return null;
            }
            data["id"] = propId1;
            data["rev"] = 0;
            T_PlayerMaterial pc = null;
            if (materialDic.ContainsKey(propId1 + ""))
            {
                materialDic.TryGetValue(propId1 + "", out pc);
            }
            else {
                pc = DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", propId1);
            }
            

            if (pc != null)
            {
                pc.Count = pc.Count + propCount;
            }
            else
            {
                pc = new T_PlayerMaterial();
                pc.Player_id = playerId;
                pc.Prop_id = propId1;
                pc.Count = propCount;
            }

            if (!materialDic.ContainsKey(propId1 + ""))
            {
                materialDic.Add(propId1 + "", pc);
            }
            
        }
        else if (type == Constant.random_weapon_from_lootItem)
        {
            // Only the first loot item returned is used. Item type 1 generates one weapon per unit
            // of count and type 12 one skill per unit, each keyed by its new row id. Other item
            // types, or an empty loot list, award nothing but still return an entry.
            System.Collections.Generic.List<LootItem> los = ServiceUtil.Instance.getRateLootitem(propId);
            if (los.Count > 0)
            {
                Outset.LootItem lo = los[0];
                int itemId = lo.item_id;
                int revId = lo.item_rev_id;

                data["id"] = itemId;
                data["rev"] = revId;

                Props pro = DAO<Props>.GetInfoWithCondition("Props", "id", itemId);
                if (pro == null)
                    return null;
                int itemType = pro.type;
                if (itemType == 1)
                {
                    //wuqi
                    PropsRev proRev = DAO<PropsRev>.GetInfoWithCondition("PropsRev", "id", revId);
                    if (proRev == null)
                        return null;
                    for (int i = 0; i < propCount; i++)
                    {
                        T_PlayerWeapon weapon = ServiceUtil.Instance.generateWeaponByWeaponIdAndPropsrev(playerId, itemId, proRev);
                        weaponDic.Add(Convert.ToString(weapon.id), weapon);
                    }
                }
                else if (itemType == 12)
                {
                    PropsRev proRev = DAO<PropsRev>.GetInfoWithCondition("PropsRev", "id", revId);
                    if (proRev == null)
                        return null;
                    for (int i = 0; i < propCount; i++)
                    {
                        T_PlayerSkill skill = ServiceUtil.Instance.generateSkillBySkillIdAndPropsrev(playerId, itemId, proRev);
                        skillDic.Add(Convert.ToString(skill.id), skill);
                    }
                }
            }
        } else if (type == 0)
        {
            // Type 0 adds directly to fields: 1000 to gold, 1001 to diamonds, 1011 to ep. Any
            // other id changes nothing but still produces an entry.
            if (propId == 1000)
                plm.Gold += propCount;
            else if (propId == 1001)
                plm.Diamond += propCount;
            else if (propId == 1011)
                p.ep += propCount;
            
            data["id"] = propId;
            data["rev"] = 0;

        }
        // Every path that does not return null gets the configured count, even where no row was
        // changed.
        data["count"] = propCount;
        return data;
    }

    /// <summary>
    /// Uniform pick among the matching props. Returns -1 when the list is empty.
    /// </summary>
    public int getRandomId (int type,int color)
    {
        int propId = -1;
        System.Collections.Generic.List<Props> props = getRandomPropsByTypeAndColor(type, color);
        if (props == null || props.Count == 0)
        {
            return propId;
        }
        int index = awardRandom.Next(props.Count);
        propId = props[index].id;
        return propId;
    }

    /// <summary>
    /// Scans every Props row. Both kinds require type 5 and the given color. Equipment keeps
    /// sub_type from 1 through 5, while the widget filter checks only sub_type &gt;= 6. Any other
    /// type returns an empty list.
    /// </summary>
    public System.Collections.Generic.List<Props> getRandomPropsByTypeAndColor(int type, int color)
    {
        System.Collections.Generic.List<Props> props = new System.Collections.Generic.List<Props>();
        int beginType = -1;
        int endType = -1;
        int randomType = -1;
        if (type == Constant.random_equipment)
        {
            beginType = 1;
            endType = 5;
            randomType = 5;
        }
        else if (type == Constant.random_widget)
        {
            beginType = 6;
            endType = 5;
            randomType = 5;
        }
        System.Collections.Generic.List<Props> allProps = DAO<Props>.GetAllInfos("Props");
        foreach (Props p in allProps)
        {
            if (type == Constant.random_widget)
            {
                if (p.type == randomType && p.sub_type >= beginType && p.color == color)
                    props.Add(p);
            }
            else if (type ==  Constant.random_equipment)
            {
                if (p.type == randomType && p.sub_type >= beginType && p.sub_type <= endType && p.color == color)
                    props.Add(p);
            }
        }
        return props;
    }

    /// <summary>
    /// Each key is a kill type and each value is a kill count. Gold = round(log base K2 of
    /// (Num*K1+1) * K3 * goldBase). With K1=1, K2=2, K3=0.1, Num=3 and goldBase=100: log2(4)=2,
    /// 2*0.1*100=20. Counts of 0 are skipped, and types 5 and 6 also skip a count of 1. The
    /// per-type amounts are summed into KillAddGold.
    /// </summary>
    private LitJson.JsonData CalculateKillAward(Dictionary<string, string> KillAward, out int KillAddGold,int goldBase)
    {
		KillAddGold =0;
        LitJson.JsonData KillResultjson = new LitJson.JsonData();
        foreach (KeyValuePair<string, string> kv in KillAward)
        {
            int typeID = Convert.ToInt32(kv.Key);
            int Num = Convert.ToInt32(kv.Value);
            LitJson.JsonData tem = new LitJson.JsonData();
            Clearing c = DAO<Clearing>.GetById(typeID);
			int tempCount = 0;
			if (Num!=0) {
				if (typeID == 6 || typeID == 5) {
					if (Num != 1) {
						tempCount = Mathf.RoundToInt((float)(System.Math.Log (Num * c.K1 + 1f, c.K2) * c.K3 * goldBase));
						KillAddGold += tempCount;
						tem ["id"] = typeID; 
						tem ["count"] = tempCount;
						KillResultjson.Add (tem);
					}
				}
				else {
					tempCount = Mathf.RoundToInt((float)(System.Math.Log (Num * c.K1 + 1f, c.K2) * c.K3 * goldBase));
					KillAddGold += tempCount;
					tem ["id"] = typeID; 
					tem ["count"] = tempCount;
					KillResultjson.Add (tem);
				}
			}
        }
        return KillResultjson;
    }
}
