/*
 * Settles a finished stage for one player: it checks the request's parameters, player and
 * client-reported consumables, then either pays out the full win rewards or only the kill gold on
 * a loss, and answers through DataManager.handleData with a result code. The win path collects
 * every changed row in per-kind dictionaries keyed by prop or item id string. modifyDropItemNum
 * and stageEndAward fill these dictionaries, and getStageEndSyncData then turns them into the
 * "sync" block of update and delete rows. Kill gold comes from CalculateKillAward, and random drop
 * ids come from getRandomId over getRandomPropsByTypeAndColor. One static Random serves every
 * roll.
 */
using FrameWork;
using LitJson;
using Outset;
using System;
using System.Collections.Generic;
using UnityEngine;
using SDK;

public class SpecialActionEndService
{
    static SpecialActionEndService _instance;

    /// <summary>
    /// One generator for the whole process, shared by the drop-chance rolls in modifyDropItemNum
    /// and the index pick in getRandomId.
    /// </summary>
    static readonly System.Random sharedRandom = new System.Random();

    /// <summary>
    /// Lazy singleton: the instance is created on the first access and the same object is returned
    /// after that.
    /// </summary>
    public static SpecialActionEndService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SpecialActionEndService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Stage settlement entry point. Every outcome, error or success, is reported by calling
    /// handleData with succ and an "ec" code in data. fail and sysFail are never called here. A
    /// "win" value other than "1" or "0" passes the validation but matches neither branch, so no
    /// response is produced.
    /// </summary>
    public void stageEnd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData data = new JsonData();

        string stageId;
        requestParam.TryGetValue("id", out stageId);

        string isWin;
        requestParam.TryGetValue("win", out isWin);

        string problems;
        requestParam.TryGetValue("result", out problems);

        string score;
        requestParam.TryGetValue("score", out score);

        string headShotNum;
        requestParam.TryGetValue("hs", out headShotNum);

        string playerId;
        requestParam.TryGetValue("pid", out playerId);

        string killgem;
        requestParam.TryGetValue("killgem", out killgem);

        string killNum;
        requestParam.TryGetValue("kills", out killNum);

        string formationId;
        requestParam.TryGetValue("fid", out formationId);

        string clientDropProps;
        requestParam.TryGetValue("props", out clientDropProps);

        string mk1;
        requestParam.TryGetValue("mk1", out mk1);

        string killAward;
        requestParam.TryGetValue("killAward", out killAward);

        string chestKillNum;
        requestParam.TryGetValue("chestkill", out chestKillNum);

        string limbaKillNum;
        requestParam.TryGetValue("limbakill", out limbaKillNum);

        string hasHoldBreath;
        requestParam.TryGetValue("HoldBreath", out hasHoldBreath);

        // Nine parameters are required. score, hs, kills, killgem, fid and props may be absent;
        // Convert.ToInt32 turns a null string into 0 for the ones that are converted later.
        if (string.IsNullOrEmpty(stageId) ||
            string.IsNullOrEmpty(isWin) ||
            string.IsNullOrEmpty(problems) ||
            string.IsNullOrEmpty(playerId) ||
            string.IsNullOrEmpty(killAward) ||
            string.IsNullOrEmpty(mk1) ||
            string.IsNullOrEmpty(chestKillNum) ||
            string.IsNullOrEmpty(limbaKillNum) ||
            string.IsNullOrEmpty(hasHoldBreath))
        {
            //ArgumentError
            data["ec"] = 10000;
            // Error responses reuse the success callback and carry only the "ec" code, here 10000
            // for a missing argument.
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        int pid = Convert.ToInt32(playerId);
        // The player row must exist before any money or inventory row is read. Code 2 is returned
        // otherwise.
        T_Player p = DAO<T_Player>.GetInfoWithCondition("player", "id", pid);
        if (p == null)
        {
            // PlayerNotExists
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // pm is edited in memory by addGold, adddDiamond and modifyDropItemNum, and is serialized
        // into the sync block at the end.
        T_PlayerMoney pm = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", pid);

        // Working sets of rows touched during settlement, keyed by id as a string. They are passed
        // by reference to the helpers, which add to them or mutate them. Whatever ends up in them
        // is what getStageEndSyncData reports.
        Dictionary<string, T_PlayerConsumable> consumeDic = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerMaterial> materialDic = new Dictionary<string, T_PlayerMaterial>();
        Dictionary<string, T_PlayerFragment> fragmentDic = new Dictionary<string, T_PlayerFragment>();
        Dictionary<string, T_PlayerWeapon> weaponDic = new Dictionary<string, T_PlayerWeapon>();
        Dictionary<string, T_PlayerSkill> skillDic = new Dictionary<string, T_PlayerSkill>();

        int stgId = Convert.ToInt32(stageId);

        // "result" and "killAward" are split into key/value pairs. Each "result" value is then
        // split again into an int list, and only its third element (index 2) is read later.
        Dictionary<string, string> kStrings = ToolUtil.SplitByEquals(problems);

        Dictionary<string, string> KillAward = ToolUtil.SplitByEquals(killAward);

        Dictionary<string, List<int>> finalDic = new Dictionary<string, List<int>>();
        foreach (string key in kStrings.Keys)
        {
            string valueStr;
            kStrings.TryGetValue(key, out valueStr);


            // A "result" value with fewer than three parts would make the later valueList[2] reads
            // throw.
            List<int> values = ToolUtil.splitByOr(valueStr);
            finalDic.Add(key, values);
        }

        {
            // Stage config row. Its gold_base, exp, series_id and award_s1..s6 drive all rewards
            // below.
            StageLevel sl = DAO<StageLevel>.GetInfoWithCondition("StageLevel", "id", stgId);
            {
                //检查客户端物品是否足够
                Dictionary<string, string> needDic = new Dictionary<string, string>();
                {
                    List<string> keys = new List<string>();

                    {
                        // Verification step: props the client claims to have used must be in stock
                        // before anything is granted. Only entries whose first '|' segment is a
                        // positive integer are checked, so "0|..." entries are ignored.
                        if (!ToolUtil.isEmpty(clientDropProps))
                        {
                            Dictionary<string, string> dropKeyValueDic = ToolUtil.SplitByEquals(clientDropProps);
                            foreach (string key in dropKeyValueDic.Keys)
                            {
                                string valStr = dropKeyValueDic[key];

                                string[] valDatas = valStr.Split('|');

                                // int.Parse throws on a non-numeric first segment rather than
                                // skipping it.
                                int valData = int.Parse(valDatas[0]);

                                if (valData > 0)
                                {
                                    needDic.Add(key, valDatas[0]);
                                    keys.Add(key);
                                }
                            }

                            if (needDic.Count > 0)
                            {
                                // This lookup fills a local dictionary used only for the stock
                                // check. consumeDic stays empty until the deduction step after
                                // rewards.
                                Dictionary<string, T_PlayerConsumable> dic = new Dictionary<string, T_PlayerConsumable>();
                                List<T_PlayerConsumable> consumeDatas = DAO<T_PlayerConsumable>.GetInfosWithSql("select * from player_consumable where " + "player_id=" + pid + " and prop_id in (" + JoinIds(keys) + ")");
                                foreach (var item in consumeDatas)
                                {
                                    dic.Add(item.Prop_id + "", item);
                                }

                                // Code 702 aborts before any reward or deduction, so a failed
                                // check leaves the player untouched.
                                if (!ServiceUtil.Instance.checkNumEnough(needDic, dic))
                                {
                                    //NotEnough
                                    data["ec"] = 702;
                                    DataManager.Instance.handleData(data, true, false, succ);
                                    return;
                                }
                            }
                        }

                        int win = Convert.ToInt32(isWin);

                        if (win == 1)
                        {
                            List<T_PlayerAchivement> newAchiveList = new List<T_PlayerAchivement>();
                            JsonData awardsData = new JsonData();
                            //成长
                            T_PlayerGveStage psl = DAO<T_PlayerGveStage>.GetInfoWithCondition(Constant.tbl_gve_level, "player_id", pid, "stage_id", stgId);
                            PlayerModuleStatus levelMod = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.levelMoudle);
                            int gold = sl.gold_base;

                            float goldRate = 0;
                            // Repeat clears scale base gold by a static rate, for example
                            // gold_base 200 with rate 0.3 gives (int)60. A first clear keeps the
                            // full gold_base.
                            if (psl.Count > 0)
                            {
                                //多次通关
                                goldRate = FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.RepeatPassLevelAwardRate);
                                gold = (int)(gold * goldRate);
                            }
                            
                            // On a first clear of a stage whose id is a multiple of 5, an
                            // analytics chapter event is sent with the current chapter id. This
                            // must run before Count is incremented below.
                            if(psl.Count == 0 && psl.Stage_id % 5 == 0 ){
                                SDK.SniperSDKMgr.GetInstance().gaManager.EnterNewChapter(FrameWork.Singleton<SectionManager>.Instance.CurChapterId);
                            }

                            // The clear count goes up in memory. psl is then serialized into the
                            // sync block by getStageEndSyncData.
                            psl.Count += 1;

                            int KillAddGold = 0;
                            // Kill gold is scaled by the already adjusted gold, so repeat clears
                            // also reduce the kill bonus.
                            LitJson.JsonData killAwards = CalculateKillAward(KillAward, out KillAddGold, gold);

                            int mk1Count = 0;
                            // Counts "result" entries whose third value is 1. The total is not
                            // used further in this method.
                            foreach (string key in finalDic.Keys) {
                                List<int> valueList;
                                finalDic.TryGetValue(key, out valueList);
                                if (valueList[2] == 1) {
                                    mk1Count ++;
                                }
                            }

                            int hsNum = Convert.ToInt32(headShotNum);

                            // Total gold is stage gold plus kill gold. It is granted and listed in
                            // awards only when positive.
                            gold += KillAddGold; // kill award
                            if (gold > 0)
                            {
                                pm.addGold(gold, true);
                                JsonData addGoldJsonData = new JsonData();
                                addGoldJsonData["id"] = 900001;
                                addGoldJsonData["count"] = gold;
                                awardsData.Add(addGoldJsonData);
                            }

                            int scoreNum = Convert.ToInt32(score);

                            // Only a higher score replaces the stored best score.
                            if (scoreNum > psl.Score)
                            {
                                psl.Score = scoreNum;
                            }

                            // Experience is granted only when the stage defines some. Its award
                            // entry is added before addExp runs.
                            if (sl.exp > 0)
                            {
                                JsonData item11 = new JsonData();
                                item11["id"] = 1003;
                                item11["count"] = sl.exp;

                                awardsData.Add(item11);

                                int oldLevel = p.Level;
                                // A positive return means experience was added, a negative one is
                                // treated as out of range, and zero does neither.
                                int expInc = p.addExp(sl.exp, newAchiveList);
                                if (expInc > 0)
                                {
                                    p.addEPByDaimond();
                                    int newLevel = p.Level;

                                    int diamond = 0;
                                    // One reward is paid for each level gained. For example
                                    // oldLevel 4 and newLevel 6 sums the ActorUpgrade rewards for
                                    // ids 5 and 6.
                                    for (int i = oldLevel + 1; i < newLevel + 1; i++)
                                    {
                                        ActorUpgrade au = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", i);
                                        diamond += au.reward;
                                    }

                                    pm.adddDiamond(diamond);
                                }

                                // Code 5 returns after gold, score, clear count and exp have
                                // already been applied to the in-memory pm, psl and p.
                                if (expInc < 0)
                                {
                                    //outOfRange
                                    data["ec"] = 5;
                                    DataManager.Instance.handleData(data, true, false, succ);
                                    return;
                                }
                            }

                            // killgem is converted here and passed on to stageEndAward.
                            int gem = Convert.ToInt32(killgem);
                            // Deducts the verified props. Only ids not already in consumeDic are
                            // loaded, so rows already cached there keep their edited counts, and
                            // all of them end up in consumeDic for the sync block.
                            if (needDic != null && needDic.Count > 0)
                            {
                                List<string> idset = new List<string>();

                                foreach (string key in keys)
                                {
                                    if (!consumeDic.ContainsKey(key))
                                    {
                                        idset.Add(key);
                                    }
                                }


                                List<T_PlayerConsumable> consumeDatas = DAO<T_PlayerConsumable>.GetInfosWithSql("select * from player_consumable where " + "player_id=" + pid + " and prop_id in(" + JoinIds(idset) + ")");
                                foreach (var item in consumeDatas)
                                {
                                    consumeDic.Add(item.Prop_id + "", item);
                                }

                                // After deduction, rows left at zero are sent in the delete list
                                // by getStageEndSyncData.
                                ServiceUtil.Instance.minusConsumabe(needDic, consumeDic);
                            }

                            //处理怪物掉落
                            List<int> AiTemplateIdList = DropDataManager.Instance.GetAllBeKilledAiPkgId();
                            if (AiTemplateIdList != null && AiTemplateIdList.Count > 0)
                            {
                                List<LootItem> aiPkgLootItemList = ServiceUtil.Instance.getpkgLootitem(AiTemplateIdList);
                                for (int i = 0; i < aiPkgLootItemList.Count; i++)
                                {
                                    LootItem lootitem = aiPkgLootItemList[i];
                                    //发放的物品数量
                                    int val = 0;
                                    val = ToolUtil.getRateInRange(lootitem.min, lootitem.max);

                                    JsonData jitem = new JsonData();
                                    jitem["id"] = lootitem.item_id;
                                    jitem["count"] = val;
                                    jitem["rev"] = lootitem.item_rev_id;

                                    string awardInfo = lootitem.item_id + ";" + 0 + ";" + val;
                                    // The award string is built as "id;0;count" with random false,
                                    // so the 0 drop chance is ignored and the item is always
                                    // granted.
                                    modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, awardInfo, pid, false, p, pm);
                                    awardsData.Add(jitem);
                                }
                            }

                            // Then the six fixed stage award slots are rolled, adding to the same
                            // dictionaries and awards array.
                            stageEndAward(sl, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, pid, awardsData, gem, p, pm);
                            data["ec"] = 0;
                            data["em"] = string.Empty;

                            JsonData dd = new JsonData();
                            dd["awards"] = awardsData;
                            dd["killAwards"] = killAwards;

                            data["data"] = dd;

                            {
                                T_PlayerForce pf = DAO<T_PlayerForce>.GetInfoWithCondition(Constant.tbl_player_force, "player_id", pid);
                                // The sync block is built before the achievement updates so that
                                // each new achievement can be appended to it afterwards.
                                LitJson.JsonData sync = getStageEndSyncData(p, pm, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, psl, pf);
                                {
                                    int mapid = sl.series_id;
                                    {
                                        //MAP1精英关成就
                                        Achivement achi = DAO<Achivement>.GetInfoWithCondition("Achivement", "type", Constant.achieve_to_pve_level, "param2", mapid);
                                        if (achi != null)
                                        {
                                            //需要判断是否MAP1中的所有关卡都获得3星
                                            if (ServiceUtil.Instance.checkHasFinishAllThreeStarPassLevelAchive(pid, mapid))
                                                ServiceUtil.Instance.updateAchivement(Constant.achieve_to_pve_level, 1, mapid, pid, newAchiveList);
                                        }

                                        //爆头
                                        int hsCount = hsNum;

                                        //击杀行尸
                                        int killCount = Convert.ToInt32(killNum);

                                        //双击杀
                                        string[] doubleKills = mk1.Split(',');
                                        // "mk1" is a comma list of integers. Its largest value
                                        // feeds the streak daily task, for example "2,5,3" gives
                                        // 5. Each element must parse as an integer.
                                        int continuousKillNumHighest = 0;
                                        for (int i = 0; i < doubleKills.Length; i++)
                                        {
                                            int arraySameKill = Convert.ToInt32(doubleKills[i]);
                                            if (continuousKillNumHighest < arraySameKill)
                                                continuousKillNumHighest = arraySameKill;
                                        }

                                        int treasureKills = Convert.ToInt32(chestKillNum);
                                        int limbaKills = Convert.ToInt32(limbaKillNum);
                                        int hasHoldBreathInt = Convert.ToInt32(hasHoldBreath);
                                        ServiceUtil.Instance.updateAchivement(Constant.achieve_headshot, hsCount, 0, pid, newAchiveList);
                                        ServiceUtil.Instance.updateAchivement(Constant.achieve_kill_enemy, killCount, 0, pid, newAchiveList);
                                        // Each daily-task update fires the same red-dot UI event
                                        // from its callback.
                                        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.kDailyTaskType_Daily_Achievement_3, killCount, (jason) =>
                                        {
                                            EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
                                        });
                                        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.kDailyTaskType_All_Task_8, killCount, (jason) =>
                                        {
                                            EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
                                        });
                                        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.kDailyTaskType_Daily_Achievement_4, hsCount, (jason) =>
                                        {
                                            EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
                                        });

                                        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.kDailyTaskType_All_Task_7, continuousKillNumHighest, (jason) =>
                                        {
                                            EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
                                        });

                                        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.kDailyTaskType_All_Task_2, treasureKills, (jason) =>
                                        {
                                            EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
                                        });

                                        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.kDailyTaskType_All_Task_3, limbaKills, (jason) =>
                                        {
                                            EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
                                        });

                                        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.kDailyTaskType_Daily_Achievement_6, hasHoldBreathInt, (jason) =>
                                        {
                                            EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
                                        });

                                        // Empty decoration and lansq sets are passed, so only
                                        // weapon and skill rows from this settlement feed the item
                                        // achievements.
                                        Dictionary<string, T_PlayerDecoration> decDic = new Dictionary<string, T_PlayerDecoration>();
                                        Dictionary<string, T_PlayerLansq> lansqDataDic = new Dictionary<string, T_PlayerLansq>();
                                        ServiceUtil.Instance.updateItemRelatedAchive(weaponDic, skillDic, decDic, lansqDataDic, pid, newAchiveList);
                                        // Achievements collected during exp and the updates above
                                        // are appended to the sync block before it is attached to
                                        // the response.
                                        foreach (var item in newAchiveList)
                                        {
                                            ServiceUtil.Instance.addPlayerAchiveToSync(item, sync);
                                        }

                                        data["sync"] = sync;

                                        // The win response is sent from the callback given to
                                        // AtmAward, after the advertisement request, so it goes
                                        // out only once that callback runs.
                                        FrameWork.Singleton<ATMManager>.Instance.AtmAward(sl, () =>
                                        {
                                            FrameWork.Singleton<AdvertisingManager>.Instance.PlayAdvertisement(AdvertisementType.BlackPass);
                                            DataManager.Instance.handleData(data, true, false, succ);
                                        });
                                    }
                                }
                            }
                        }
                        else if (win == 0)
                        {
                            // Loss branch: only kill gold is paid, scaled by the full gold_base.
                            // No stage progress, drops or prop deduction happen.
                            int gold = sl.gold_base;

                            int KillAddGold = 0;
                            LitJson.JsonData KillAwards = CalculateKillAward(KillAward, out KillAddGold, gold);

                            // The gold is added and listed even when it is zero.
                            pm.addGold(KillAddGold, true);
                            JsonData addGoldJsonData = new JsonData();
                            // The gold entry here uses id 1000, while the win branch uses 900001.
                            addGoldJsonData["id"] = 1000;
                            addGoldJsonData["count"] = KillAddGold;

                            JsonData array1 = new JsonData();
                            array1.Add(addGoldJsonData);

                            JsonData dd = new JsonData();
                            dd["awards"] = array1;
                            dd["killAwards"] = KillAwards;

                            // The loss sync carries only the money row, under "update".
                            JsonData sync = new JsonData();
                            JsonData updateItem1 = new JsonData();
                            updateItem1["tbl"] = Constant.tbl_player_money;
                            updateItem1["data"] = pm.ToString();

                            sync.Add(updateItem1);

                            JsonData syncArray1 = new JsonData();
                            syncArray1["update"] = sync;

                            data["ec"] = 0;
                            data["em"] = string.Empty;
                            data["data"] = dd;
                            data["sync"] = syncArray1;

                            DataManager.Instance.handleData(data, true, false, succ);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the SQL IN list from integer ids only. Entries that fail int.TryParse are dropped and
    /// the rest are re-printed, for example ["12","x","007"] gives "12,7".
    /// </summary>
    static string JoinIds(List<string> ids)
    {
        List<string> safeIds = new List<string>();
        foreach (string id in ids)
        {
            int value;
            if (int.TryParse(id, out value))
            {
                safeIds.Add(value.ToString());
            }
        }
        return string.Join(",", safeIds.ToArray());
    }

    /// <summary>
    /// Builds the client sync payload: the player, stage-progress, money, force and all cached rows
    /// go to "update", while consumable, material and fragment rows whose Count is 0 or less go to
    /// "delete". It also clears force skill slots whose consumable ran out, so it changes pf.
    /// </summary>
    LitJson.JsonData getStageEndSyncData(T_Player pl, T_PlayerMoney pme,
                                                  Dictionary<string, T_PlayerConsumable> consumeDic,
                                                  Dictionary<string, T_PlayerMaterial> materialDic,
                                                  Dictionary<string, T_PlayerFragment> fragmentDic,
                                                  Dictionary<string, T_PlayerWeapon> weaponDic,
                                                  Dictionary<string, T_PlayerSkill> skillDic,
                                                  T_PlayerGveStage psl,
                                                  T_PlayerForce pf)
    {
        JsonData sync = new JsonData();
        JsonData updateArray = new JsonData();
        JsonData deleteArray = new JsonData();
        JsonData updateItem = new JsonData();
        updateItem["tbl"] = Constant.tbl_player;
        updateItem["data"] = pl.ToString();
        updateArray.Add(updateItem);

        JsonData updateItem11 = new JsonData();
        updateItem11["tbl"] = Constant.tbl_gve_level;
        updateItem11["data"] = psl.ToString();
        updateArray.Add(updateItem11);

        // The money row is included only when pm was found.
        if (pme != null)
        {
            JsonData updateItem1 = new JsonData();
            updateItem1["tbl"] = Constant.tbl_player_money;
            updateItem1["data"] = pme.ToString();
            updateArray.Add(updateItem1);
        }

        // Consumables, materials and fragments are split by Count: positive counts update the row
        // and zero or negative counts delete it.
        if (consumeDic.Count > 0)
        {
            foreach (var kv in consumeDic)
            {
                T_PlayerConsumable consumable = kv.Value;
                JsonData obj = new JsonData();
                obj["tbl"] = Constant.tbl_player_consumable;
                obj["data"] = consumable.ToString();
                if (consumable.Count > 0)
                    updateArray.Add(obj);
                else
                    deleteArray.Add(obj);
            }
        }

        if (materialDic.Count > 0)
        {
            foreach (var kv in materialDic)
            {
                T_PlayerMaterial material = kv.Value;
                JsonData obj = new JsonData();
                obj["tbl"] = Constant.tbl_player_material;
                obj["data"] = material.ToString();
                if (material.Count > 0)
                    updateArray.Add(obj);
                else
                    deleteArray.Add(obj);
            }
        }

        if (fragmentDic.Count > 0)
        {
            foreach (var kv in fragmentDic)
            {
                T_PlayerFragment fragment = kv.Value;
                JsonData obj = new JsonData();
                obj["tbl"] = Constant.tbl_player_fragment;
                obj["data"] = fragment.ToString();
                if (fragment.Count > 0)
                    updateArray.Add(obj);
                else
                    deleteArray.Add(obj);
            }
        }

        // Weapon and skill rows carry no count and always go to "update".
        if (weaponDic.Count > 0)
        {
            foreach (var kv in weaponDic)
            {
                T_PlayerWeapon weapon = kv.Value;
                JsonData obj = new JsonData();
                obj["tbl"] = Constant.tbl_player_weapon;
                obj["data"] = weapon.ToString();
                updateArray.Add(obj);
            }
        }

        if (skillDic.Count > 0)
        {
            foreach (var kv in skillDic)
            {
                T_PlayerSkill skill = kv.Value;
                JsonData obj = new JsonData();
                obj["tbl"] = Constant.tbl_player_skill;
                obj["data"] = skill.ToString();
                updateArray.Add(obj);
            }
        }

        // A force skill slot is reset to 0 when its consumable is in consumeDic with a Count of
        // exactly 0. Slots whose consumable was not touched keep their value.
        if (consumeDic.Count > 0)
        {
            T_PlayerConsumable tt = new T_PlayerConsumable();

            if (consumeDic.TryGetValue(pf.Primaryskill + "", out tt))
            {
                if (tt.Count == 0)
                    pf.Primaryskill = 0;
            }

            if (consumeDic.TryGetValue(pf.Secondaryskill + "", out tt))
            {
                if (tt.Count == 0)
                    pf.Secondaryskill = 0;
            }

            if (consumeDic.TryGetValue(pf.TertiarySkill + "", out tt))
            {
                if (tt.Count == 0)
                    pf.TertiarySkill = 0;
            }
        }

        {
            JsonData item = new JsonData();
            item["tbl"] = Constant.tbl_player_force;
            item["data"] = pf.ToString();
            // The force row is always sent, whether or not a slot changed.
            updateArray.Add(item);

            sync["update"] = updateArray;

            string deleteStr = deleteArray.ToJson();

            // "delete" is attached only when the serialized delete array is non-empty.
            if (deleteStr.Length > 0)
            {
                sync["delete"] = deleteArray;
            }
            return sync;
        }
    }

    /// <summary>
    /// Maps each "result" key to the third value of its list, the same element that stageEnd
    /// compares with 1.
    /// </summary>
    public JsonData getStarJsonData(Dictionary<string, List<int>> finalDic)
    {
        JsonData dataKillAward = new JsonData();
        foreach (string key in finalDic.Keys)
        {
            List<int> valueList;
            finalDic.TryGetValue(key, out valueList);
            dataKillAward[key] = valueList[2];
        }
        return dataKillAward;
    }

    /// <summary>
    /// Rolls the stage's six award slots in order through modifyDropItemNum with random set to
    /// true. A slot that misses its roll or resolves to nothing returns null and is left out of
    /// awardsData. killgem is received but not read here.
    /// </summary>
    public void stageEndAward(StageLevel sl, Dictionary<string, T_PlayerConsumable> consumeDic,
                                             Dictionary<string, T_PlayerMaterial> materialDic,
                                             Dictionary<string, T_PlayerFragment> fragmentDic,
                                             Dictionary<string, T_PlayerWeapon> weaponDic,
                                             Dictionary<string, T_PlayerSkill> skillDic,
                                             int playerId, JsonData awardsData, int killgem, T_Player p, T_PlayerMoney pm)
    {
        string award1 = sl.award_s1;
        string award2 = sl.award_s2;
        string award3 = sl.award_s3;
        string award4 = sl.award_s4;
        string award5 = sl.award_s5;
        string award6 = sl.award_s6;

        JsonData item1 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award1, playerId,true, p, pm);
        JsonData item2 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award2, playerId,true, p, pm);
        JsonData item3 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award3, playerId,true, p, pm);
        if (item1 != null)
        {
            awardsData.Add(item1);
        }
        if (item2 != null)
        {
            awardsData.Add(item2);
        }
        if (item3 != null)
        {
            awardsData.Add(item3);
        }

        JsonData item4 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award4, playerId, true, p,pm);
        if (item4 != null)
        {
            awardsData.Add(item4);
        }
        JsonData item5 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award5, playerId,true, p,pm);
        if (item5 != null)
        {
            awardsData.Add(item5);
        }

        JsonData item6 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award6, playerId,true, p,pm);
        if (item6 != null)
        {
            awardsData.Add(item6);
        }
    }

    /// <summary>
    /// Applies one award string "id;chance;count" to the cached rows and returns its {id, rev,
    /// count} entry, or null when nothing is granted. Branches by the prop's type: 3 consumable, 4
    /// fragment, 5 material, random widget/equipment (a random material of the same color),
    /// loot-table weapon or skill, and 0 currency or ep. Rows are looked up in the dictionary first
    /// and then in the database, so repeated awards of one id add up on a single object.
    /// </summary>
    public JsonData modifyDropItemNum(Dictionary<string, T_PlayerConsumable> consumeDic,
                                                     Dictionary<string, T_PlayerMaterial> materialDic,
                                                     Dictionary<string, T_PlayerFragment> fragmentDic,
                                                     Dictionary<string, T_PlayerWeapon> weaponDic,
                                                     Dictionary<string, T_PlayerSkill> skillDic,
                                                     string award1, int playerId,bool random, T_Player p, T_PlayerMoney plm)
    {
        JsonData itemData = new JsonData();

        // The string needs all three fields. The count at index 2 is read even when random is
        // false.
        string[] awardStrs1 = award1.Split(';');
        int key1 = System.Convert.ToInt32(awardStrs1[0]);
        Props prop = DAO<Props>.GetInfoWithCondition("Props", "id", key1);
        // Unknown prop ids grant nothing and return null before any roll.
        if (prop == null)
        {
            return null;
        }
        int val = System.Convert.ToInt32(awardStrs1[2]);

        int type = prop.type;

        // Drop chance check: NextDouble is in [0,1), so the item is kept when the roll is below
        // the rate. For example "2001;0.25;3" is granted about a quarter of the time. A rate of 1
        // or more always passes and 0 never does.
        if(random)
        {
            float rate = System.Convert.ToSingle(awardStrs1[1]);

            double randData = sharedRandom.NextDouble();

            if (randData >= rate)
            {
                return null;
            }
        }

        if (type == 3)
        {
            itemData["id"] = key1;
            itemData["rev"] = 0;
            T_PlayerConsumable consumable = null;

            // A new row is built only when neither the cache nor the database has one. It is then
            // added to the cache so later awards and the sync block see it.
            if (consumeDic.ContainsKey(awardStrs1[0]))
            {
                consumeDic.TryGetValue(awardStrs1[0], out consumable);
            }
            else
            {
                consumable = DAO<T_PlayerConsumable>.GetInfoWithCondition(Constant.tbl_player_consumable, "player_id", playerId, "prop_id", key1);
            }

            if (consumable != null)
            {
                consumable.Count = consumable.Count + val;
            }
            else
            {
                consumable = new T_PlayerConsumable();
                consumable.Player_id = playerId;
                consumable.Prop_id = key1;
                consumable.Count = val;
            }

            if (!consumeDic.ContainsKey(awardStrs1[0]))
            {
                consumeDic.Add(awardStrs1[0], consumable);
            }
        }
        else if (type == 4)
        {
            itemData["id"] = key1;
            itemData["rev"] = 0;
            T_PlayerFragment fragment = null;

            if (fragmentDic.ContainsKey(awardStrs1[0]))
            {
                fragmentDic.TryGetValue(awardStrs1[0], out fragment);
            }
            else
            {
                fragment = DAO<T_PlayerFragment>.GetInfoWithCondition(Constant.tbl_player_fragment, "player_id", playerId, "prop_id", key1);
            }

            if (fragment != null)
            {
                fragment.Count = fragment.Count + val;
            }
            else
            {
                fragment = new T_PlayerFragment();
                fragment.Player_id = playerId;
                fragment.Prop_id = key1;
                fragment.Count = val;
            }

            if (!fragmentDic.ContainsKey(awardStrs1[0]))
            {
                fragmentDic.Add(awardStrs1[0], fragment);
            }
        }
        else if (type == 5)
        {
            itemData["id"] = key1;
            itemData["rev"] = 0;
            T_PlayerMaterial material = null;

            if (materialDic.ContainsKey(awardStrs1[0]))
            {
                materialDic.TryGetValue(awardStrs1[0], out material);
            }
            else
            {
                material = DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", key1);
            }

            if (material != null)
            {
                material.Count = material.Count + val;
            }
            else
            {
                material = new T_PlayerMaterial();
                material.Player_id = playerId;
                material.Prop_id = key1;
                material.Count = val;
            }

            if (!materialDic.ContainsKey(awardStrs1[0]))
            {
                materialDic.Add(awardStrs1[0], material);
            }
        }
        else if (type == Constant.random_widget || type == Constant.random_equipment)
        {
            int color = prop.color;

            int newId = getRandomId(type, color);

            if (newId == -1)
            {
                return null;
            }

            itemData["id"] = newId;
            itemData["rev"] = 0;

            T_PlayerMaterial material = null;
            if (materialDic.ContainsKey(newId + ""))
            {
                materialDic.TryGetValue(newId + "", out material);
            }
            else
            {
                material = DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", newId);
            }

            if (material != null)
            {
                material.Count = material.Count + val;
            }
            else
            {
                material = new T_PlayerMaterial();
                material.Player_id = playerId;
                material.Prop_id = newId;
                material.Count = val;
            }

            if (!materialDic.ContainsKey(newId + ""))
            {
                materialDic.Add(newId + "", material);
            }
        }
        else if (type == Constant.random_weapon_from_lootItem)
        {
            // Only the first loot item returned is used. Its prop type chooses weapon (1) or skill
            // (12). Any other type still returns an entry with the count but changes no row.
            List<LootItem> items = ServiceUtil.Instance.getRateLootitem(key1);
            if (items.Count > 0)
            {
                LootItem item = items[0];

                int itemId = item.item_id;
                int itemRev = item.item_rev_id;

                itemData["id"] = itemId;
                itemData["rev"] = itemRev;

                Props itemProp = DAO<Props>.GetInfoWithCondition("Props", "id", itemId);
                if (itemProp == null)
                {
                    return null;
                }

                int itemType = itemProp.type;

                if (itemType == 1)
                {
                    PropsRev rev = DAO<PropsRev>.GetInfoWithCondition("PropsRev", "id", itemRev);
                    if (rev == null)
                    {
                        return null;
                    }

                    // Each unit of count creates a separate weapon row, keyed by its generated id.
                    // Dictionary.Add throws if that id is already present.
                    for (int i = 0; i < val; i++)
                    {
                        T_PlayerWeapon tpw = ServiceUtil.Instance.generateWeaponByWeaponIdAndPropsrev(playerId, itemId, rev);
                        weaponDic.Add(Convert.ToString(tpw.id), tpw);
                    }
                }
                else if (itemType == 12)
                {
                    PropsRev rev = DAO<PropsRev>.GetInfoWithCondition("PropsRev", "id", itemRev);
                    if (rev == null)
                    {
                        return null;
                    }

                    for (int i = 0; i < val; i++)
                    {
                        T_PlayerSkill tps = ServiceUtil.Instance.generateSkillBySkillIdAndPropsrev(playerId, itemId, rev);
                        skillDic.Add(Convert.ToString(tps.id), tps);
                    }
                }
            }
        }
        else if (type == 0)
        {
            if (key1 == 1000)
            {
                plm.Gold = plm.Gold + val;
            }
            else if (key1 == 1001)
            {
                plm.Diamond = plm.Diamond + val;
            }
            else if (key1 == 1011)
            {
                p.ep = p.ep + val;
            }
            itemData["id"] = key1;
            itemData["rev"] = 0;
        }


        // Every non-null result reports the raw count from the award string, including branches
        // that granted nothing.
        itemData["count"] = val;
        return itemData;
    }

    /// <summary>
    /// Picks a uniformly random prop id from the matching pool, or returns -1 when the pool is
    /// empty.
    /// </summary>
    public int getRandomId(int type, int color)
    {
        int newId = -1;

        List<Props> props = getRandomPropsByTypeAndColor(type, color);
        if (props == null || props.Count == 0)
        {
            return newId;
        }

        int rdIndex = sharedRandom.Next(props.Count);

        return props[rdIndex].id;

    }

    /// <summary>
    /// Scans the whole Props table for candidates of prop type 5 with the given color. Widgets need
    /// sub_type 6 or higher with no upper bound. Equipment needs sub_type 1 to 5. Any other type
    /// leaves both branches unmatched and returns an empty list.
    /// </summary>
    public List<Props> getRandomPropsByTypeAndColor(int type, int color)
    {
        List<Props> list = new List<Props>();

        int subTypeMin = -1;
        int subTypeMax = -1;
        int propType = -1;

        if (type == Constant.random_equipment)
        {
            subTypeMin = 1;
            subTypeMax = 5; //衣服 不随机出来
            propType = 5;
        }
        else if (type == Constant.random_widget)
        {
            subTypeMin = 6;
            subTypeMax = 5;
            propType = 5;
        }

        List<Props> datas = DAO<Props>.GetAllInfos("Props");
        foreach (var item in datas)
        {
            if (type == Constant.random_widget)
            {
                if (item.type == propType && item.sub_type >= subTypeMin && item.color == color)
                {
                    list.Add(item);
                }
            }
            else if (type == Constant.random_equipment)
            {
                if (item.type == propType && item.sub_type >= subTypeMin && item.sub_type <= subTypeMax && item.color == color)
                {
                    list.Add(item);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Kill gold per entry: round(log base K2 of (value*K1+1) * K3 * goldBase), using the Clearing
    /// row whose id is the entry key. For example K1 1, K2 2, K3 0.5, goldBase 100 and value 3
    /// gives log2(4)=2, so 100 gold. Zero values are skipped, and for keys 5 and 6 a value of 1 is
    /// also skipped. The total is returned through KillAddGold and the per-key items as a JSON
    /// array.
    /// </summary>
    LitJson.JsonData CalculateKillAward(Dictionary<string, string> KillAward, out int KillAddGold, int goldBase)
    {
        KillAddGold = 0;
        LitJson.JsonData KillAwards = new LitJson.JsonData();
        foreach (KeyValuePair<string, string> kvp in KillAward)
        {
            int KillItemType = System.Convert.ToInt32(kvp.Key);
            int KillItemValue = System.Convert.ToInt32(kvp.Value);

            LitJson.JsonData killAwardItem = new LitJson.JsonData();

            // The Clearing row is fetched for every entry, including ones skipped below, but it is
            // only dereferenced for entries that pay out.
            Clearing cl = DAO<Clearing>.GetById(KillItemType);
            int Gold = 0;
            if (KillItemValue != 0)
            {
                // Keys 5 and 6 pay only for values other than 1. Every other key pays for any
                // non-zero value.
                if (KillItemType == 6 || KillItemType == 5)
                {
                    if (KillItemValue != 1)
                    {
                        Gold = Mathf.RoundToInt((float)(Math.Log((KillItemValue * cl.K1 + 1), cl.K2) * cl.K3 * goldBase));
                        KillAddGold += Gold;


                        killAwardItem["id"] = KillItemType;
                        killAwardItem["count"] = Gold;
                        KillAwards.Add(killAwardItem);
                    }
                }
                else
                {
                    Gold = Mathf.RoundToInt((float)(Math.Log((KillItemValue * cl.K1 + 1), cl.K2) * cl.K3 * goldBase));
                    KillAddGold += Gold;


                    killAwardItem["id"] = KillItemType;
                    killAwardItem["count"] = Gold;
                    KillAwards.Add(killAwardItem);
                }

            }
        }

        return KillAwards;
    }
}
