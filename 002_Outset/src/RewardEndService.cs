//
// RewardEndService.cs
// 打关卡结算
//

using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;
using Outset;

//网络服务
public class RewardEndService  
{
    #region 数据成员
    /// <summary>
    /// Lazily created single instance, handed out by Instance.
    /// </summary>
    private static RewardEndService _instance;
    /// <summary>
    /// One static generator is shared by every award roll and every random prop pick, so all
    /// callers that go through Instance draw from the same sequence.
    /// </summary>
    private static readonly System.Random awardRandom = new System.Random();
	#endregion

    #region 静态属性
    /// <summary>
    /// Creates the service on the first read and returns that same object on every later read.
    /// </summary>
    public static RewardEndService Instance
    {
        get
        {
            if (_instance == null)
                _instance = new RewardEndService();
            return _instance;
        }
    }
	#endregion

	#region 成员方法

    /// <summary>
    /// Settles a finished stage from client-reported string fields. It reads and validates the
    /// fields, loads the player rows and checks that used consumables are available, then runs the
    /// win or the loss branch. Every outcome, error codes included, reaches the caller through
    /// DataManager.handleData and the succ callback, with the "ec" field of result set.
    /// </summary>
    public void stageEnd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData result = new JsonData();
        
        //验证合法性
        string levelId;
        // TryGetValue leaves the out string null when a key is absent, so a missing required field
        // fails the emptiness check below.
        requestParam.TryGetValue("id", out levelId);
        string win;
        requestParam.TryGetValue("win", out win);
        string resultStr;
        requestParam.TryGetValue("result", out resultStr);
        string score;
        requestParam.TryGetValue("score", out score);
        string headshot;
        requestParam.TryGetValue("hs", out headshot);
        string pid;
        requestParam.TryGetValue("pid", out pid);
        
        string kills;
        requestParam.TryGetValue("kills", out kills);
        
        string killgem;
        requestParam.TryGetValue("killgem", out killgem);
        
        string props;
        requestParam.TryGetValue("props", out props);

        string chestkill;
        requestParam.TryGetValue("chestkill", out chestkill);
        string limbakill;
        requestParam.TryGetValue("limbakill", out limbakill);
        
        string mk1;
        requestParam.TryGetValue("mk1", out mk1);
        
        string killAward;
        requestParam.TryGetValue("killAward", out killAward);

        string holdbreath;
        requestParam.TryGetValue("HoldBreath", out holdbreath);
        
        // score, hs, kills, killgem and props are not required here. Later Convert.ToInt32 calls
        // turn a null string into 0, and props is tested separately as optional.
        if(string.IsNullOrEmpty(levelId) || string.IsNullOrEmpty(win) || string.IsNullOrEmpty(resultStr) || string.IsNullOrEmpty(pid) 
           || string.IsNullOrEmpty(killAward) || string.IsNullOrEmpty(mk1) || string.IsNullOrEmpty(chestkill) || string.IsNullOrEmpty(limbakill)
           || string.IsNullOrEmpty(holdbreath))
        {
            // Error code 10000 is delivered through succ, like every other result of this method.
            result["ec"] = 10000; //客户端数据不合法
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }
        
        // Convert.ToInt32 throws FormatException for a non-numeric pid, and nothing here catches
        // it.
        int playerId = Convert.ToInt32(pid);
        T_Player player = Outset.DAO<T_Player>.GetInfoWithCondition("player", "id", playerId);
        // Error 2 is returned when no player row has this id. No data has been changed yet at this
        // point.
        if (player == null) //ec 2 玩家不存在
        {
            result["ec"] = 2;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }
        
        // The same playerMoney object is changed in place by the gold, diamond and award steps
        // below, and the sync payload later serializes that object.
        T_PlayerMoney playerMoney = Outset.DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", playerId);
        // Every row changed during settlement lands in one of these five dictionaries. Each is
        // keyed by a prop id string or a generated item id string. modifyDropItemNum fills them
        // and getStageEndSyncData turns them into sync entries, so these exact instances must be
        // passed through every step.
        Dictionary<string, T_PlayerConsumable> consumeDic = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerMaterial> materialDic = new Dictionary<string, T_PlayerMaterial>();
        Dictionary<string, T_PlayerFragment> fragmentDic = new Dictionary<string, T_PlayerFragment>();
        Dictionary<string, T_PlayerWeapon> weaponDic = new Dictionary<string, T_PlayerWeapon>();
        Dictionary<string, T_PlayerSkill> skillDic = new Dictionary<string, T_PlayerSkill>();
        
        // The highest stage won, according to StageManager. It selects the T_PlayerStageLevel row
        // and is the stage id reported to analytics.
        int stageId = FrameWork.Singleton<StageManager>.Instance.GetMaxStageLevelIdWinned();
        
        // resultStr holds per-target task results and killAward holds per-kill-type counts. Both
        // are split into string key/value pairs.
        Dictionary<string, string> dic = ToolUtil.SplitByEquals(resultStr);
        Dictionary<string, string> KillD = ToolUtil.SplitByEquals(killAward);
        Dictionary<string, List<int>> target_value_state_DicByParse = new Dictionary<string, List<int>>();
        foreach (var target_id in dic.Keys)
        {
            string a;
            dic.TryGetValue(target_id, out a);
            
            // Each target's value becomes an int list. Index 2 is later read as the
            // LevelTaskState, so each list needs at least three entries.
            List<int> list = ToolUtil.splitByOr(a);
            target_value_state_DicByParse.Add(target_id, list);
        }
        
        //玩家当前章节
        int currentStageLevelId = FrameWork.Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked(), ChapterType.Normal).id;
        
        // Gold base, exp and the six stage awards all come from this row. Its id is StageManager's
        // last unlocked level in the newest unlocked normal chapter.
        Outset.StageLevel curStageLevel = Outset.DAO<Outset.StageLevel>.GetInfoWithCondition("StageLevel", "id", currentStageLevelId);
        
        //检查消耗品够不够
        Dictionary<string, string> costConsumableDic = new Dictionary<string, string>();
        // consumeIds mirrors the keys of costConsumableDic and is joined into the SQL IN lists
        // below.
        List<string> consumeIds = new List<string>();
        // props is optional. Each entry maps a prop id to a '|'-separated value whose first part
        // is the count used in the stage.
        if (!ToolUtil.isEmpty(props))
        {
            Dictionary<string, string> costPropConsumableDic = ToolUtil.SplitByEquals(props);
            
            foreach(string key in costPropConsumableDic.Keys)
            {
                int propKey;
                // Keys that are not integers are skipped, so only numeric ids reach the IN lists.
                if (!int.TryParse(key, out propKey))
                {
                    continue;
                }

                string cc = costPropConsumableDic[key];
                string[] ccArr = cc.Split('|');
                
                // int.Parse throws on a non-numeric count. A count of zero or less is dropped: for
                // example "3|5" keeps "3", while "0|5" leaves that prop out.
                int count = int.Parse(ccArr[0]);
                
                if (count > 0)
                {
                    costConsumableDic.Add(key, ccArr[0]);
                    consumeIds.Add(key);
                }
            }
            
            //数值
            if (costConsumableDic.Count > 0)
            {
                Dictionary<string, T_PlayerConsumable> playerConsumeDic = new Dictionary<string, T_PlayerConsumable>();
                // Loads only the player's rows for the used prop ids and indexes them by prop id
                // string, so checkNumEnough can compare them against the requested counts.
                List<T_PlayerConsumable> consumes = Outset.DAO<T_PlayerConsumable>.GetInfosWithSql("select * from player_consumable where player_id=" + playerId + " and prop_id in (" + string.Join(",", consumeIds.ToArray()) + ")");
                foreach (T_PlayerConsumable consume in consumes)
                {
                    playerConsumeDic.Add(consume.Prop_id.ToString(), consume);
                }
                
                //先检查所有东西够不够
                if (!ServiceUtil.Instance.checkNumEnough(costConsumableDic, playerConsumeDic))
                {
                    result["ec"] = 702;
                    DataManager.Instance.handleData(result, true, false, succ, null);
                    return;
                }
            }
        }

        // A win value of 1 takes the victory branch and 0 the defeat branch.
        int flag = Convert.ToInt32(win);

        if(flag == 1) //win
        {
            // Gathers the achievement rows touched by exp gain and by the updateAchivement calls
            // below. They are copied into sync near the end.
            List<T_PlayerAchivement> achivementList = new List<T_PlayerAchivement>();

            //任务
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.通关关卡次数, 1, (jason) =>
           {
               EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
           });
            //结算规则：
            JsonData gapd = new JsonData();

            // This is the stage record for stageId. Its Status, Stars and Score are updated below,
            // and it is passed to the sync builder.
            T_PlayerStageLevel playerStageLevel = Outset.DAO<T_PlayerStageLevel>.GetInfoWithCondition(Constant.tbl_stage_level, "player_id", playerId, "stage_level_id", stageId);
            PlayerModuleStatus levelStatus = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(Constant.levelMoudle);

            // Stage gold is gold_base scaled by the clearing factor of the RewardLevel row picked
            // by the level module's int1. For example, gold_base 200 with clearing 1.5 gives 300.
            // With no matching row it becomes 0, and kill gold is then 0 too, because it is scaled
            // by this same base.
            int exGlod = curStageLevel.gold_base;
            Outset.RewardLevel reward_efficency = Outset.DAO<Outset.RewardLevel>.GetInfoWithCondition("RewardLevel", "id", levelStatus.int1);
            if (reward_efficency != null)
            {
                exGlod = (int)(exGlod * reward_efficency.clearing);
            }
            else
            {
                exGlod = 0;
            }

            int KillAddGold = 0;
            // KillAddGold receives the summed kill gold. killAwardData holds the per-kill-type
            // breakdown returned as data.killAwards.
            JsonData killAwardData = CalculateKillAward(KillD, out KillAddGold, exGlod);

            int accomplisheMentAchivementCount = 0;
            int totalGold = exGlod;
            // Counts the targets whose state at index 2 equals On. This number decides whether the
            // stored star map is replaced.
            foreach (string key in target_value_state_DicByParse.Keys)
            {
                //取value
                List<int> stateList;
                target_value_state_DicByParse.TryGetValue(key, out stateList);
                if (stateList[2] == (int)LevelTaskState.On)
                {
                    accomplisheMentAchivementCount++;
                }
            }

            int headshotCount = Convert.ToInt32(headshot);
            totalGold += KillAddGold;
            // Stage gold and kill gold are added in one call and shown as one prompt under id
            // 900001. A total of zero or less adds nothing.
            if (totalGold > 0)
            {
                playerMoney.addGold(totalGold, true);
                JsonData goldPrompt = new JsonData();
                goldPrompt["id"] = 900001;
                goldPrompt["count"] = totalGold;
                gapd.Add(goldPrompt);
            }

            // Status becomes 1 on every win. The first win writes the star map. A later win
            // replaces it only when at least as many targets are On as in the stored map: an equal
            // result refreshes it, a lower one keeps the old map.
            string stars = playerStageLevel.Stars;
            playerStageLevel.Status = 1;
            if (string.IsNullOrEmpty(stars))
            {
                JsonData starData = getStarJsonData(target_value_state_DicByParse);
                playerStageLevel.Stars = starData.ToJson();
            }
            else
            {
                int oldStarCount = 0;
                // The stored text has the shape written by getStarJsonData, a map from target id
                // to state.
                Dictionary<string, int> oldStars = JsonMapper.ToObject<Dictionary<string, int>>(playerStageLevel.Stars);
                foreach (string key in oldStars.Keys)
                {
                    int state;
                    oldStars.TryGetValue(key, out state);
                    if (state == (int)LevelTaskState.On)
                    {
                        oldStarCount++;
                    }
                }
                if (accomplisheMentAchivementCount >= oldStarCount)
                {
                    JsonData starData = getStarJsonData(target_value_state_DicByParse);
                    playerStageLevel.Stars = starData.ToJson();
                }
            }

            // Score only ever rises; the stored value keeps the larger of the old score and the
            // reported one.
            int star = Convert.ToInt32(score);
            if (star > playerStageLevel.Score)
            {
                playerStageLevel.Score = star;
            }

            // Stage exp is granted and prompted under id 1003 only when the level config gives a
            // positive amount.
            if (curStageLevel.exp > 0)
            {
                JsonData expPrompt = new JsonData();
                expPrompt["id"] = 1003;
                expPrompt["count"] = curStageLevel.exp;
                gapd.Add(expPrompt);

                int oldLevel = player.Level;
                // A positive result from addExp runs the level-up rewards. A negative result
                // returns error 5, but by then gold, stars and score have already been changed on
                // the in-memory objects.
                int expResult = player.addExp(curStageLevel.exp, achivementList);
                if (expResult > 0)
                {
                    player.addEPByDaimond();
                    int newLevel = player.Level;
                    int upgradeDiamond = 0;
                    // Adds the ActorUpgrade reward for each level gained. For example, going from
                    // level 4 to level 6 sums the rows with id 5 and id 6 into one diamond grant.
                    for (int lv = oldLevel + 1; lv < newLevel + 1; lv++)
                    {
                        Outset.ActorUpgrade upgrade = Outset.DAO<Outset.ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", lv);
                        upgradeDiamond += upgrade.reward;
                    }
                    playerMoney.adddDiamond(upgradeDiamond);
                }
                if (expResult < 0)
                {
                    result["ec"] = 5;
                    DataManager.Instance.handleData(result, true, false, succ, null);
                    return;
                }
            }

            // killgem is passed on to stageEndAward. A missing value converts to 0.
            int killgemNum = Convert.ToInt32(killgem);

            // Used consumables are subtracted before loot and stage awards are added. consumeDic
            // is still empty here, so every used id is fetched and stored in it, and the later
            // grants add to these same objects.
            if (costConsumableDic.Count > 0)
            {
                //减去物品数量
                List<string> ccidList = new List<string>();
                foreach (string ccid in consumeIds)
                {
                    if (!consumeDic.ContainsKey(ccid))
                    {
                        ccidList.Add(ccid);
                    }
                }

                List<T_PlayerConsumable> costConsumes = Outset.DAO<T_PlayerConsumable>.GetInfosWithSql("select * from player_consumable where player_id=" + playerId + " and prop_id in(" + string.Join(",", ccidList.ToArray()) + ")");
                foreach (T_PlayerConsumable pce in costConsumes)
                {
                    consumeDic.Add(pce.Prop_id.ToString(), pce);
                }

                // Lowers each fetched row by the count recorded in costConsumableDic.
                ServiceUtil.Instance.minusConsumabe(costConsumableDic, consumeDic);
            }

            //封包掉落的道具结算
            List<int> allBekilledAiId = FrameWork.Singleton<DropDataManager>.Instance.GetAllBeKilledAiPkgId();
            // Loot comes from the packages of the AI killed in this stage. Each item's count is
            // drawn with getRateInRange from the item's min and max.
            if (allBekilledAiId != null && allBekilledAiId.Count > 0)
            {
                List<Outset.LootItem> lootitems = ServiceUtil.Instance.getpkgLootitem(allBekilledAiId);
                for (int i = 0; i < lootitems.Count; i++)
                {
                    Outset.LootItem lootitem = lootitems[i];

                    int count = 0;
                    count = ToolUtil.getRateInRange(lootitem.min, lootitem.max);

                    JsonData itemData = new JsonData();
                    itemData["id"] = lootitem.item_id;
                    itemData["count"] = count;
                    itemData["rev"] = lootitem.item_rev_id;

                    // Builds an award string of the form "id;0;count" with random set to false, so
                    // no chance roll happens and the item is always applied. The prompt added to
                    // gapd is the itemData built here, which includes the rev id; the return value
                    // of modifyDropItemNum is not used.
                    string id_ratio = lootitem.item_id + ";0;" + count;
                    modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, id_ratio, playerId, false, player, playerMoney);

                    gapd.Add(itemData);
                }
            }
            // The fixed stage awards run after the loot. They append their prompts to gapd and
            // change the same five dictionaries.
            stageEndAward(curStageLevel, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, playerId, gapd, killgemNum, player, playerMoney);

            result["ec"] = 0;
            result["em"] = string.Empty;

            JsonData data = new JsonData();
            data["awards"] = gapd;
            data["killAwards"] = killAwardData;
            result["data"] = data;

            // The force row is needed so the sync builder can empty skill slots whose consumable
            // count reached zero.
            T_PlayerForce force = Outset.DAO<T_PlayerForce>.GetInfoWithCondition(Constant.tbl_player_force, "player_id", playerId);

            // The sync payload is built only after all item changes, so it carries the final
            // counts. Achievement rows are appended into this same object further down.
            JsonData sync = getStageEndSyncData(player, playerMoney, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, playerStageLevel, force);

            int seriesId = curStageLevel.series_id;
            // The series achievement advances only when an achievement config row exists for this
            // series and the player has three-star cleared every level in it.
            Outset.Achivement ainfo = Outset.DAO<Outset.Achivement>.GetInfoWithCondition("Achivement", "type", Constant.achieve_to_pve_level, "param2", seriesId);
            if (ainfo != null && ServiceUtil.Instance.checkHasFinishAllThreeStarPassLevelAchive(playerId, seriesId))
            {
                ServiceUtil.Instance.updateAchivement(Constant.achieve_to_pve_level, 1, seriesId, playerId, achivementList);
            }

            int killCount = Convert.ToInt32(kills);
            // mk1 is a comma-separated list of counts; its largest value feeds
            // Best_single_kills_record. For example, "1,4,2" gives 4. A non-numeric piece makes
            // Convert.ToInt32 throw.
            string[] headArr = mk1.Split(',');
            int maxKick = 0;
            for (int b = 0; b < headArr.Length; b++)
            {
                int starInt = Convert.ToInt32(headArr[b]);
                if (maxKick < starInt)
                {
                    maxKick = starInt;
                }
            }

            int chestKillNum = Convert.ToInt32(chestkill);
            int limbKillNum = Convert.ToInt32(limbakill);
            int holdBreathNum = Convert.ToInt32(holdbreath);

            // Headshot and kill totals are added to their achievements. The rows that change are
            // collected in achivementList.
            ServiceUtil.Instance.updateAchivement(Constant.achieve_headshot, headshotCount, 0, playerId, achivementList);
            ServiceUtil.Instance.updateAchivement(Constant.achieve_kill_enemy, killCount, 0, playerId, achivementList);

            // The same kill count feeds two daily tasks. Each update's callback raises the
            // daily-task red-dot event.
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.习云汐击杀, killCount, (jason) =>
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });
            
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.シェリル, killCount, (jason) =>
           {
               EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
           });
            
            // Headshots, best single-run kills, chest kills, limb kills and hold-breath counts
            // each update their own daily task.
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Headshot_kills, headshotCount, (jason) =>
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });
            
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Best_single_kills_record, maxKick, (jason) =>
           {
               EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
           });

            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Chest_kills, chestKillNum, (jason) =>
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });

            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Limb_kills, limbKillNum, (jason) =>
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });
            
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.习云汐屏息达成次数, holdBreathNum, (jason) =>
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });

            // These two dictionaries are passed in empty. updateAchivement-related code receives
            // the weapons and skills granted in this settlement, which may advance item
            // achievements.
            Dictionary<string, T_PlayerDecoration> needToUpdateDBPlayerDecorationDic = new Dictionary<string, T_PlayerDecoration>();
            
            Dictionary<string, T_PlayerLansq> lansqNeedToUpdate = new Dictionary<string, T_PlayerLansq>();
            
            ServiceUtil.Instance.updateItemRelatedAchive(weaponDic, skillDic, needToUpdateDBPlayerDecorationDic, lansqNeedToUpdate, playerId, achivementList);

            // Copies every achievement row touched during the win into the sync payload before it
            // is attached to result.
            foreach (T_PlayerAchivement achievement in achivementList)
            {
                ServiceUtil.Instance.addPlayerAchiveToSync(achievement, sync);
            }

            result["sync"] = sync;

            // Analytics reports stageId, the highest stage won, not curStageLevel.
            SDK.SniperSDKMgr.GetInstance().gaManager.RewardWin(stageId, 1);

            // On a win the response is sent only inside AtmAward's callback, right after the pass
            // advertisement is requested. succ therefore runs only if AtmAward invokes that
            // callback.
            FrameWork.Singleton<ATMManager>.Instance.AtmAward(curStageLevel, () => {
                FrameWork.Singleton<AdvertisingManager>.Instance.PlayAdvertisement(AdvertisementType.RewardPass);
                DataManager.Instance.handleData(result, true, false, succ, null);
            });
        }
        else if(flag == 0) //输了
        {
            // A loss grants only kill gold, computed on the raw gold_base without the RewardLevel
            // scaling. There is no exp, star, score, drop or consumable deduction.
            int exGlod = curStageLevel.gold_base;
            int KillAddGold = 0;
            JsonData killAwardData = CalculateKillAward(KillD, out KillAddGold, exGlod);
            playerMoney.addGold(KillAddGold, true);

            JsonData killAwardGoldPrompt = new JsonData();
            // The prompt uses id 1000, the same id that modifyDropItemNum treats as gold. Its
            // count can be 0 when no kill type paid anything.
            killAwardGoldPrompt["id"] = 1000;
            killAwardGoldPrompt["count"] = KillAddGold;
            JsonData gameStageEndToPropsPrompt = new JsonData();
            gameStageEndToPropsPrompt.Add(killAwardGoldPrompt);

            JsonData data = new JsonData();
            data["awards"] = gameStageEndToPropsPrompt;
            data["killAwards"] = killAwardData;

            // On a loss the sync payload carries only the updated player_money row.
            JsonData syncMoney = new JsonData();
            JsonData jsonSynUp = new JsonData();
            syncMoney["tbl"] = Constant.tbl_player_money;
            syncMoney["data"] = playerMoney.ToString();
            jsonSynUp.Add(syncMoney);

            JsonData sync = new JsonData();
            sync["update"] = jsonSynUp;

            result["ec"] = 0;
            result["em"] = string.Empty;
            result["data"] = data;
            result["sync"] = sync;
            
            DataManager.Instance.handleData(result, true, false, succ, null);
        }
    }

    /// <summary>
    /// Builds {update: [...], delete: [...]}, where each entry is {tbl, data} and data is the row's
    /// ToString. The player row and the force row are always updated, and money is updated when
    /// present. Consumables, materials and fragments go to update when their count is above zero
    /// and to delete otherwise. Weapons and skills always go to update.
    /// </summary>
    private JsonData getStageEndSyncData(T_Player pl, T_PlayerMoney pme, Dictionary<string, T_PlayerConsumable> consumeDic, 
		                                 Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic,
		                                 Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic,
		                                 T_PlayerStageLevel psl, T_PlayerForce pf
		)
    {
        JsonData sync = new JsonData();
        JsonData syncUp = new JsonData();
        JsonData syncDel = new JsonData();
        
        JsonData syncPlayer = new JsonData();
        syncPlayer["tbl"] = Constant.tbl_player;
        syncPlayer["data"] = pl.ToString();
        syncUp.Add(syncPlayer);
        
        if (pme != null)
        {
            JsonData syncPlayerMoney = new JsonData();
            syncPlayerMoney["tbl"] = Constant.tbl_player_money;
            syncPlayerMoney["data"] = pme.ToString();
            syncUp.Add(syncPlayerMoney);
        }
        
        // A consumable brought to zero by the stage deduction, for example, is listed under delete
        // rather than update.
        if (consumeDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerConsumable> kp in consumeDic)
            {
                T_PlayerConsumable pc = kp.Value;
                JsonData syncCosume = new JsonData();
                syncCosume["tbl"] = Constant.tbl_player_consumable;
                syncCosume["data"] = pc.ToString();
                if (pc.Count > 0)
                {
                    syncUp.Add(syncCosume);
                }
                else
                {
                    syncDel.Add(syncCosume);
                }
            }
        }
        
        if (materialDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerMaterial> kp in materialDic)
            {
                T_PlayerMaterial pm = kp.Value;
                JsonData syncMaterial = new JsonData();
                syncMaterial["tbl"] = Constant.tbl_player_material;
                syncMaterial["data"] = pm.ToString();
                if (pm.Count > 0)
                {
                    syncUp.Add(syncMaterial);
                }
                else
                {
                    syncDel.Add(syncMaterial);
                }
            }
        }
        
        if (fragmentDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerFragment> kp in fragmentDic)
            {
                T_PlayerFragment pm = kp.Value;
                JsonData syncFragment = new JsonData();
                syncFragment["tbl"] = Constant.tbl_player_fragment;
				syncFragment["data"] = pm.ToString();
                if (pm.Count > 0)
                {
                    syncUp.Add(syncFragment);
                }
                else
                {
                    syncDel.Add(syncFragment);
                }
            }
        }
        
        if (weaponDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerWeapon> kp in weaponDic)
            {
                T_PlayerWeapon pw = kp.Value;
				JsonData syncWepaon = new JsonData();
				syncWepaon["tbl"] = Constant.tbl_player_weapon;
                syncWepaon["data"] = pw.ToString();
                syncUp.Add(syncWepaon);
            }
        }
        
        if (skillDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerSkill> kp in skillDic)
            {
                T_PlayerSkill ps = kp.Value;
                JsonData syncSkill = new JsonData();
                syncSkill["tbl"] = Constant.tbl_player_skill;
                syncSkill["data"] = ps.ToString();
                syncUp.Add(syncSkill);
            }
        }
        
        // Empties any force skill slot whose prop id maps to a consumable now at count 0. For
        // example, a Primaryskill that names a prop with count 0 becomes 0 and is sent in the
        // force row. The new object created first is replaced by TryGetValue's output.
        if (consumeDic.Count > 0)
        {
            T_PlayerConsumable kbg = new T_PlayerConsumable();
			if (consumeDic.TryGetValue(pf.Primaryskill.ToString(), out kbg) && kbg.Count == 0)
            {
                pf.Primaryskill = 0;
            }
            if (consumeDic.TryGetValue(pf.Secondaryskill.ToString(), out kbg) && kbg.Count == 0)
            {
                pf.Secondaryskill = 0;
            }
            if (consumeDic.TryGetValue(pf.TertiarySkill.ToString(), out kbg) && kbg.Count == 0)
            {
                pf.TertiarySkill = 0;
            }
        }
        
        JsonData syncForce = new JsonData();
		syncForce["tbl"] = Constant.tbl_player_force;
		syncForce["data"] = pf.ToString();
        syncUp.Add(syncForce);
        
        sync["update"] = syncUp;
        
        // The delete key is added only when the serialized syncDel text is not empty.
        string jsonDel = syncDel.ToJson();
        if (jsonDel.Length > 0)
        {
            sync["delete"] = syncDel;
        }
        
        return sync;
    }

    /// <summary>
    /// Maps each target id to the state at index 2 of its list. This is the JSON shape that
    /// stageEnd reads back from Stars.
    /// </summary>
    public JsonData getStarJsonData(Dictionary<string, List<int>> finalDic)
    {
        JsonData starData = new JsonData();
        foreach (string target_id in finalDic.Keys)
        {
            List<int> value_state_list;
            finalDic.TryGetValue(target_id, out value_state_list);
            starData[target_id] = value_state_list[2];
        }
        return starData;
    }

	//结算后，增加给用户的道具
	public void stageEndAward(Outset.StageLevel sl,
                              Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic,
                              int playerId, JsonData awardsData, int killgem, T_Player p, T_PlayerMoney pm)
    {
        // Each of the six configured award strings is applied with random set to true, so each
        // rolls on its own. Successful awards are appended to awardsData in order from first to
        // sixth.
        string award1 = sl.award_s1;
        string award2 = sl.award_s2;
        string award3 = sl.award_s3;
		string award4 = sl.award_s4;
		string award5 = sl.award_s5;
		string award6 = sl.award_s6;
		
		JsonData object1 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award1, playerId, true, p, pm);
		JsonData object2 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award2, playerId, true, p, pm);
		JsonData object3 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award3, playerId, true, p, pm);
		
		if(object1 != null){
			awardsData.Add(object1);
		}
		if(object2 != null){
			awardsData.Add(object2);
		}
		if(object3 != null){
			awardsData.Add(object3);
		}

		JsonData object4 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award4, playerId, true, p, pm);
		if(object4 != null){
			awardsData.Add(object4);
		}

		JsonData object5 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award5, playerId, true, p, pm);
		if(object5 != null){
			awardsData.Add(object5);
		}

		JsonData object6 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award6, playerId, true, p, pm);
		if(object6 != null){
			awardsData.Add(object6);
		}
	}
    
	/// <summary>
	/// Applies one award string of the form "propId;chance;count" to the matching collection. A row
	/// is taken from the dictionary if present, otherwise from the database, otherwise created new,
	/// and is then stored back in the dictionary, so later awards for the same id add to the same
	/// row. It returns an {id, rev, count} prompt, or null when the prop is unknown, the roll fails
	/// or no concrete item can be resolved.
	/// </summary>
	public JsonData modifyDropItemNum(
                                      Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic,Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic,
                                      string award1, int playerId, bool random, T_Player p, T_PlayerMoney plm
                                      )
	{
		JsonData data = new JsonData();
		string[] awd = award1.Split(';');
		// awd must have at least three ';'-separated parts. Convert.ToInt32 throws on a
		// non-numeric id or count.
		int propId = System.Convert.ToInt32(awd[0]);

		Outset.Props propMateiral = Outset.DAO<Outset.Props>.GetInfoWithCondition("Props", "id", propId);
		if (propMateiral == null)
		{
			return null;
		}
		int count = System.Convert.ToInt32(awd[2]);
		int type = propMateiral.type;
		// NextDouble returns a value in [0,1), and the award is kept only when the roll is below
		// the chance. For example, a chance of 0.25 keeps a roll of 0.1 and drops a roll of 0.6. A
		// chance of 1 or more always pays and 0 never does.
		if (random)
		{
			float theRa = System.Convert.ToSingle(awd[1]);
			double ratio = awardRandom.NextDouble();
			if (ratio >= theRa)
			{
				return null;
			}
		}
		
		// Types 3, 4 and 5 (consumable, fragment, material) follow one pattern: the id and rev 0
		// go into the prompt, and the count is added to an existing row or set on a new one.
		if (type == 3) //consumable
		{
			data["id"] = propId;
			data["rev"] = 0;

			T_PlayerConsumable pc = null;
			if (consumeDic.ContainsKey(awd[0]))
			{
				consumeDic.TryGetValue(awd[0], out pc);
			}
			else
			{
				pc = Outset.DAO<T_PlayerConsumable>.GetInfoWithCondition(Constant.tbl_player_consumable, "player_id", playerId, "prop_id", propId);
			}
			
			if (pc != null)
			{
				pc.Count = pc.Count + count;
			}
			else
			{
				pc = new T_PlayerConsumable();
				pc.Player_id = playerId;
				pc.Prop_id = propId;
				pc.Count = count;
			}
			
			// Only new entries are added; a row already in the dictionary was changed in place
			// above.
			if (!consumeDic.ContainsKey(awd[0]))
			{
				consumeDic.Add(awd[0], pc);
			}
		}
        else if(type == 4) //fragment
        {
            data["id"] = propId;
            data["rev"] = 0;
            T_PlayerFragment fm = null;
            if (fragmentDic.ContainsKey(awd[0]))
            {
                fragmentDic.TryGetValue(awd[0], out fm);
            }
            else
            {
                fm = Outset.DAO<T_PlayerFragment>.GetInfoWithCondition(Constant.tbl_player_fragment, "player_id", playerId, "prop_id", propId);
            }
            
            if (fm != null)
            {
                fm.Count = fm.Count + count;
            }
            else
            {
                fm = new T_PlayerFragment();
                fm.Player_id = playerId;
                fm.Prop_id = propId;
                fm.Count = count;
            }
            
            if (!fragmentDic.ContainsKey(awd[0]))
            {
                fragmentDic.Add(awd[0], fm);
            }
        }
		else if (type == 5) //material
		{
			data["id"] = propId;
			data["rev"] = 0;
			T_PlayerMaterial pm = null;
			if (materialDic.ContainsKey(awd[0]))
			{
				materialDic.TryGetValue(awd[0], out pm);
			}
			else
			{
				pm = Outset.DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", propId);
			}
			
			if (pm != null)
			{
				pm.Count = pm.Count + count;
			}
			else
			{
				pm = new T_PlayerMaterial();
				pm.Player_id = playerId;
				pm.Prop_id = propId;
				pm.Count = count;
			}
			
			if (!materialDic.ContainsKey(awd[0]))
			{
				materialDic.Add(awd[0], pm);
			}
		}
		else if (type == Constant.random_widget || type == Constant.random_equipment) //random
		{
			int color = propMateiral.color;
			int randomId = getRandomId(type, color);
			if (randomId == -1)
			{
				return null;
			}
			
			data["id"] = randomId;
			data["rev"] = 0;
			
			// The dictionary key and the record both use randomId.
			string randomKey = randomId.ToString();
			T_PlayerMaterial pm = null;
			if (materialDic.ContainsKey(randomKey))
			{
				materialDic.TryGetValue(randomKey, out pm);
			}
			else
			{
				pm = Outset.DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", randomId);
			}
			
			if (pm != null)
			{
				pm.Count = pm.Count + count;
			}
			else
			{
				pm = new T_PlayerMaterial();
				pm.Player_id = playerId;
				pm.Prop_id = randomId;
				pm.Count = count;
			}
			
			if (!materialDic.ContainsKey(randomKey))
			{
				materialDic.Add(randomKey, pm);
			}
		}
		else if(type == Constant.random_weapon_from_lootItem)
		{
			// Takes the first loot row from getRateLootitem. Item type 1 creates weapons and type
			// 12 creates skills, one instance per unit of count. Each is keyed by its generated
			// id, and Dictionary.Add throws if that key is already present.
			List<Outset.LootItem> loots = ServiceUtil.Instance.getRateLootitem(propId);
			if (loots.Count > 0) 
			{
				Outset.LootItem lt = loots[0];
				int itemId = lt.item_id;
				int itemRevId = lt.item_rev_id;
				
				data["id"] = itemId;
				data["rev"] = itemRevId;

                Outset.Props itemProps = Outset.DAO<Outset.Props>.GetInfoWithCondition("Props", "id", itemId);
				if (itemProps == null)
				{
					return null;
				}
				
				int itemType = itemProps.type;
				if (itemType == 1)
				{
                    Outset.PropsRev itemRev = Outset.DAO<Outset.PropsRev>.GetInfoWithCondition("PropsRev", "id", itemRevId);
					if (itemRev == null)
					{
						return null;
					}

					for(int i = 0; i < count; ++i)
					{
						T_PlayerWeapon playerWeapon = ServiceUtil.Instance.generateWeaponByWeaponIdAndPropsrev(playerId, itemId, itemRev);
                        weaponDic.Add(System.Convert.ToString(playerWeapon.id), playerWeapon);
					}
				}
				else if (itemType == 12)
				{
					Outset.PropsRev itemRev = Outset.DAO<Outset.PropsRev>.GetInfoWithCondition("PropsRev", "id", itemRevId);
					if (itemRev == null)
					{
						return null;
					}
					
					for(int i = 0; i < count; ++i)
					{
						T_PlayerSkill playerSkill = ServiceUtil.Instance.generateSkillBySkillIdAndPropsrev(playerId, itemId, itemRev);
                        skillDic.Add(System.Convert.ToString(playerSkill.id), playerSkill);
					}
				}
			}
		}
        else if(type == 0) //currency
        {
            // For currency, 1000 adds gold, 1001 adds diamonds and 1011 adds the player's ep. Any
            // other currency id changes nothing but still returns a prompt.
            if (propId == 1000)
            {
                plm.Gold = plm.Gold + count;
            }
            else if (propId == 1001)
            {
                plm.Diamond = plm.Diamond + count;
            }
            else if (propId == 1011)
            {
                p.ep = p.ep + count;
            }
            data["id"] = propId;
            data["rev"] = 0;
        }
        
		data["count"] = count;
		
		return data;
	}

	/// <summary>
	/// Returns -1 when no candidate exists; otherwise it picks one candidate uniformly with the
	/// shared generator.
	/// </summary>
	public int getRandomId(int type, int color)
	{
		int retId = -1;
		List<Outset.Props> retPropList = getRandomPropsByTypeAndColor(type, color);
		if (retPropList == null || retPropList.Count == 0)
		{
			return retId;
		}
		
		int ranIndex = awardRandom.Next(retPropList.Count);
		return retPropList[ranIndex].id;
	}

	/// <summary>
	/// Both kinds keep only type-5 props of the requested color. Equipment needs sub_type from 1 to
	/// 5. Widgets need sub_type of at least 6, and their maxSubType is not checked. Any other type
	/// returns an empty list. The whole Props table is read on every call.
	/// </summary>
	public List<Outset.Props> getRandomPropsByTypeAndColor(int type, int color)
	{
		List<Outset.Props> retList = new List<Outset.Props>();
		int minSubType = -1;
		int maxSubType = -1;
		int curType = -1;
		if (type == Constant.random_equipment)
		{
			minSubType = 1;
			maxSubType = 5;
			curType = 5;
		}
		else if (type == Constant.random_widget)
		{
			minSubType = 6;
			maxSubType = 5;
			curType = 5;
		}
		
		List<Outset.Props> propList = Outset.DAO<Outset.Props>.GetAllInfos("Props");
		foreach(Outset.Props prop in propList)
		{
			if (type == Constant.random_widget)
			{
				if (prop.type == curType && prop.sub_type >= minSubType && prop.color == color)
				{
					retList.Add(prop);
				}
			}
			else if (type == Constant.random_equipment)
			{
				if (prop.type == curType && prop.sub_type >= minSubType && prop.sub_type <= maxSubType && prop.color == color)
				{
					retList.Add(prop);
				}
			}
		}
		return retList;
	}

    /// <summary>
    /// For each kill type with a nonzero count, gold is round(log base K2 of (killNum*K1 + 1) * K3
    /// * goldBase). For example, killNum 3, K1 1, K2 2, K3 0.5 and goldBase 100 give log2(4) = 2,
    /// so 2 * 0.5 * 100 = 100. Both the key and the count must be numeric strings.
    /// </summary>
    private JsonData CalculateKillAward(Dictionary<string, string> KillAward, out int KillAddGold, int goldBase)
    {
        KillAddGold = 0;
        JsonData data = new JsonData();
        foreach (var temp in KillAward)
        {
            int key = System.Convert.ToInt32(temp.Key);
            int killNum = System.Convert.ToInt32(temp.Value);
            JsonData killdata = new JsonData();
            // The Clearing row is looked up by kill-type id before the zero-count check, so a zero
            // count still costs one lookup.
            Outset.Clearing clearing = Outset.DAO<Outset.Clearing>.GetById(key);
            if (killNum == 0)
            {
                continue;
            }

            int addGold = 0;
            // Melee and pistol kills pay nothing for exactly one kill and pay by the formula for
            // any other nonzero count.
            if (key == (int)KillType.MeleeKillType || key == (int)KillType.PistorKillType)
            {
                if (killNum != 1)
                {
                    addGold = UnityEngine.Mathf.RoundToInt((float)(Math.Log(killNum * clearing.K1 + 1f, clearing.K2) * clearing.K3 * goldBase));
                    KillAddGold += addGold;
                    killdata["id"] = key;
                    killdata["count"] = addGold;
                    data.Add(killdata);
                }
            }
            else
            {
                // Every other kill type pays from the first kill, adds to KillAddGold and records
                // an {id, count} entry.
                addGold = UnityEngine.Mathf.RoundToInt((float)(Math.Log(killNum * clearing.K1 + 1f, clearing.K2) * clearing.K3 * goldBase));
                KillAddGold += addGold;
                killdata["id"] = key;
                killdata["count"] = addGold;
                data.Add(killdata);
            }
        }
        return data;
    }

	#endregion
}
