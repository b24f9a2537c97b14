/*
 * Settles the end of a target-range stage. stageEnd reads the string parameters and checks that
 * the required fields are present, that the player exists and that any props to be spent are
 * owned, then branches on the win flag. On a win it pays base and kill gold, updates stars, score
 * and experience, spends the props, and grants loot from killed enemies and the stage's six award
 * slots through modifyDropItemNum. It then builds a sync payload with getStageEndSyncData and
 * updates achievements and daily tasks. On a loss only kill gold is paid. Every reply, error codes
 * included, goes through DataManager.handleData with an ec code.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Outset;
using SDK;

/// <summary>
/// Apart from the shared random generator it holds no state; player data comes in through
/// parameters and DAO lookups.
/// </summary>
public class TargetRangeEndService
{
    /// <summary>
    /// Backing field for the lazily created singleton.
    /// </summary>
    private static TargetRangeEndService _instance;

    /// <summary>
    /// One generator serves every random draw in this class: the chance test in modifyDropItemNum
    /// and the pick in getRandomId. Draws across calls therefore continue one sequence instead of
    /// each starting from a fresh seed.
    /// </summary>
    private static readonly System.Random randomGenerator = new System.Random();

    public static TargetRangeEndService Instance
    {
        // Creates the instance on first access and returns that same object afterwards.
        get
        {
            if (_instance == null)
            {
                _instance = new TargetRangeEndService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Handles a stage-end request whose values are all strings and are parsed here. Every path
    /// that replies hands the response to succ through handleData, the error codes included; fail
    /// and sysFail are never called in this method.
    /// </summary>
    public void stageEnd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData data = new JsonData();
        string id;
        // TryGetValue leaves the out variable null when the key is missing, so each field below is
        // either the sent string or null.
        requestParam.TryGetValue("id", out id);
        string win;
        requestParam.TryGetValue("win", out win);
        string result;
        requestParam.TryGetValue("result", out result);
        string score;
        requestParam.TryGetValue("score", out score);
        string hs;
        requestParam.TryGetValue("hs", out hs);
        string pid;
        requestParam.TryGetValue("pid", out pid);
        string killgem;
        string kills;
        requestParam.TryGetValue("kills", out kills);
        requestParam.TryGetValue("killgem", out killgem);
        string fid;
        requestParam.TryGetValue("fid", out fid);
        string props;
        requestParam.TryGetValue("props", out props);
        string mk1;
        string limbakill;
        string chestkill;
        requestParam.TryGetValue("chestkill", out chestkill);
        requestParam.TryGetValue("limbakill", out limbakill);
        requestParam.TryGetValue("mk1", out mk1);

        string killAward;
        requestParam.TryGetValue("killAward", out killAward);

        string HoldBreath;
        requestParam.TryGetValue("HoldBreath", out HoldBreath);
        // Only these nine fields are required. score, hs, kills and killgem are not checked, and
        // Convert.ToInt32 turns a null string into 0, so a missing one counts as zero. props is
        // optional and is checked on its own below.
        if (string.IsNullOrEmpty(id)
            || string.IsNullOrEmpty(win)
            || string.IsNullOrEmpty(result)
            || string.IsNullOrEmpty(pid)
            || string.IsNullOrEmpty(killAward)
            || string.IsNullOrEmpty(mk1)
            || string.IsNullOrEmpty(chestkill)
            || string.IsNullOrEmpty(limbakill)
            || string.IsNullOrEmpty(HoldBreath)
            )
        {
            // A required field is missing, so the reply carries ec 10000 and nothing is read from
            // the tables.
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        // pid must be numeric; anything else makes Convert.ToInt32 throw a FormatException.
        int playerId = Convert.ToInt32(pid);
        T_Player player = (T_Player)DAO<T_Player>.GetInfoWithCondition("player", "id", playerId);
        if (player == null)
        {
            // Unknown player id: the reply carries ec 2.
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // The money row is loaded once, and every gold, diamond and upgrade grant below changes
        // this object in memory; getStageEndSyncData serializes the same object.
        T_PlayerMoney pme = (T_PlayerMoney)DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", playerId);
        // These five dictionaries start empty. Consumables, materials and fragments are keyed by
        // prop id string, while weapons and skills are keyed by their generated row id. The
        // consumption step, the loot drops and stageEndAward all share them, so a row touched more
        // than once is changed on one object.
        Dictionary<string, T_PlayerConsumable> consumeDic = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerMaterial> materialDic = new Dictionary<string, T_PlayerMaterial>();
        Dictionary<string, T_PlayerFragment> fragmentDic = new Dictionary<string, T_PlayerFragment>();
        Dictionary<string, T_PlayerWeapon> weaponDic = new Dictionary<string, T_PlayerWeapon>();
        Dictionary<string, T_PlayerSkill> skillDic = new Dictionary<string, T_PlayerSkill>();
        // Id of the highest stage level won. It locates the player's stage record and is passed to
        // the RewardWin report.
        int cLevel = FrameWork.Singleton<StageManager>.Instance.GetMaxStageLevelIdWinned();

        // result holds one string per star condition. The loop below turns each string into an int
        // list through splitByOr, and index 2 of that list is read as the condition's met flag.
        Dictionary<string, string> bao = ToolUtil.SplitByEquals(result);
        //击杀奖励
        Dictionary<string, string> KillAward = ToolUtil.SplitByEquals(killAward);
        Dictionary<string, List<int>> finalDic = new Dictionary<string, List<int>>();

        // Builds a map from key to int list. A list with fewer than three entries would make the
        // f[2] reads in the win branch and in getStarJsonData throw.
        foreach (var key in bao.Keys)
        {
            bao.TryGetValue(key, out string vv);
            List<int> vl = ToolUtil.splitByOr(vv);
            finalDic.Add(key, vl);
        }

        // The award row comes from the last unlocked level of the newest unlocked normal chapter,
        // not from the id parameter. gold_base, exp, series_id and the six award slots are all
        // read from this row.
        int lastUnLockedStageLevelId = FrameWork.Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked(), ChapterType.Normal).id;
        StageLevel psStageLevel = (StageLevel)DAO<StageLevel>.GetInfoWithCondition("StageLevel", "id", lastUnLockedStageLevelId);
        Dictionary<string, string> needConsumeDic = new Dictionary<string, string>();
        //验证扣的钱是否足够，是否需要扣钱
        List<string> consumeIdsList = new List<string>();
        if (!ToolUtil.isEmpty(props))
        {
            // For each prop, the part of its value before the first '|' is the count to spend, and
            // only positive counts are queued. Example: a value of "2|0" queues 2 units, while
            // "0|1" is skipped.
            Dictionary<string, string> fpd = ToolUtil.SplitByEquals(props);
            //计算需要消费物品
            foreach (string idNumKey in fpd.Keys)
            {
                string[] needNumAndNeedRev = fpd[idNumKey].Split('|');
                // int.Parse throws on a count that is not numeric.
                int needNum = int.Parse(needNumAndNeedRev[0]);
                if (needNum > 0)
                {
                    needConsumeDic.Add(idNumKey, needNumAndNeedRev[0]);
                    consumeIdsList.Add(idNumKey);
                }
            }
            //检验是否足够
            if (needConsumeDic.Count > 0)
            {
                // Loads the player's rows for all queued ids in one query. joinIds keeps only ids
                // that parse as integers, so only numeric text reaches the IN list.
                Dictionary<string, T_PlayerConsumable> pCdic = new Dictionary<string, T_PlayerConsumable>();
                List<T_PlayerConsumable> consumeList = DAO<T_PlayerConsumable>.GetInfosWithSql("select * from player_consumable where player_id=" + playerId + " and prop_id in (" + joinIds(consumeIdsList) + ")");
                foreach (T_PlayerConsumable item in consumeList)
                {
                    // Keyed by prop id string so the keys match needConsumeDic in checkNumEnough.
                    pCdic.Add(item.Prop_id.ToString(), item);
                }
                if (!ServiceUtil.Instance.checkNumEnough(needConsumeDic, pCdic))
                {
                    // Some prop is short: the reply carries ec 702 before anything is granted or
                    // spent.
                    data["ec"] = 702;
                    DataManager.Instance.handleData(data, true, false, succ);
                    return;
                }
            }
        }

        // win picks the branch: 1 runs the full settlement and 0 pays only kill gold. Other values
        // match neither branch.
        int zhanshu = Convert.ToInt32(win);
        if (zhanshu == 1)
        {
            List<T_PlayerAchivement> paUpdateList = new List<T_PlayerAchivement>();
            LitJson.JsonData awardsData = new LitJson.JsonData();
            LitJson.JsonData deleteActor = new LitJson.JsonData();
            // The player's record for the highest won level. Its Stars, Status and Score are
            // updated below, and it is passed on to getStageEndSyncData.
            T_PlayerStageLevel psl = (T_PlayerStageLevel)DAO<T_PlayerStageLevel>.GetInfoWithCondition(Constant.tbl_stage_level, "player_id", playerId, "stage_level_id", cLevel);
            PlayerModuleStatus playerModuleStatus = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(Constant.levelMoudle);
            // Base gold of the stage, which is also the multiplier base in the kill gold formula.
            int gold2add = psStageLevel.gold_base;

            int KillAddGold = 0;
            // KillAddGold receives the summed kill gold, and finalKillAward lists one entry per
            // paid kill type for the reply.
            LitJson.JsonData finalKillAward = CalculateKillAward(KillAward, out KillAddGold, gold2add);

            int modifyScore = 0;


            int totalGold = gold2add;
            int TotalStarNew = 0;
            // Counts the conditions met in this run. Example: flags 1, 0, 1 at index 2 give
            // TotalStarNew = 2.
            foreach (var key in finalDic.Keys)
            {
                finalDic.TryGetValue(key, out List<int> f);
                if (f[2] == 1)
                {
                    TotalStarNew += 1;
                }
            }

            int hsNum = Convert.ToInt32(hs);
            totalGold += KillAddGold;
            // Base and kill gold are paid together as a single award entry. Nothing is added or
            // listed when their sum is 0 or less.
            if (totalGold > 0)
            {
                pme.addGold(totalGold, true);

                JsonData goldAward = new LitJson.JsonData();
                goldAward["id"] = 900001;
                goldAward["count"] = totalGold;
                awardsData.Add(goldAward);
            }

            string hstr = psl.Stars;
            psl.Status = 1;
            if (string.IsNullOrEmpty(hstr))//不包含就认为是第一次验证，按照第一次的模式计算结果
            {
                // getStarJsonData stores each condition key with its flag, and the result is saved
                // as JSON text.
                JsonData upgradeStar2v = getStarJsonData(finalDic);
                psl.Stars = upgradeStar2v.ToJson();
            }
            else
            {
                // Otherwise the stored flags equal to 1 are counted, and they are replaced only
                // when this run met at least as many. Example: a stored {a:1,b:1,c:0} counts 2, so
                // a run meeting 2 or 3 conditions overwrites it, even with a different set, while
                // a run meeting 1 keeps the old flags.
                int starNum = 0;
                string starNumStr = psl.Stars;
                Dictionary<string, int> sNumMapOld = JsonMapper.ToObject<Dictionary<string, int>>(starNumStr);
                foreach (string kk in sNumMapOld.Keys)
                {
                    sNumMapOld.TryGetValue(kk, out int e);
                    if (e == 1)
                    {
                        starNum++;
                    }
                }
                if (TotalStarNew >= starNum)
                {
                    JsonData upgradeStar2v = getStarJsonData(finalDic);
                    psl.Stars = upgradeStar2v.ToJson();
                }
            }

            // modifyScore stays 0, so the stored best score rises only when the reported score
            // beats it.
            int scoreNum = Convert.ToInt32(score);
            int maxScore = scoreNum + modifyScore;
            if (maxScore > psl.Score)
                psl.Score = maxScore;

            // Experience is granted only when the level row gives some, and it is listed as an
            // award before addExp runs.
            if (psStageLevel.exp > 0)
            {
                LitJson.JsonData changeExp = new LitJson.JsonData();
                changeExp["id"] = 1003;
                changeExp["count"] = psStageLevel.exp;
                awardsData.Add(changeExp);
                int bolve = player.Level;
                // addExp returns a positive value on level-up and a negative one that ends the
                // request with ec 5. Achievement changes it causes are collected in paUpdateList.
                int level = player.addExp(psStageLevel.exp, paUpdateList);
                if (level > 0)
                {
                    player.addEPByDaimond();//每次升级回满耐力
                    int AfterUpgradeLevel = player.Level;
                    int upgradeAdd = 0;
                    // Sums the reward of every level gained and pays the total as diamonds.
                    // Example: going from level 3 to level 5 reads ActorUpgrade rows 4 and 5 and
                    // adds both rewards.
                    for (int RewardLevel = bolve + 1; RewardLevel < AfterUpgradeLevel + 1; RewardLevel++)
                    {
                        ActorUpgrade actorUpgrade = (ActorUpgrade)DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", RewardLevel);
                        upgradeAdd += actorUpgrade.reward;
                    }
                    pme.adddDiamond(upgradeAdd);
                }
                if (level < 0)
                {
                    data["ec"] = 5;
                    DataManager.Instance.handleData(data, true, false, succ);
                    return;
                }
            }

            //道具消费掉
            int killgempd = Convert.ToInt32(killgem);
            // Spends the queued props. consumeDic is still empty at this point, so otherId holds
            // every queued id and all their rows are fetched here.
            if (needConsumeDic != null && needConsumeDic.Count > 0)
            {
                List<string> otherId = new List<string>();
                foreach (string ii in consumeIdsList)
                {
                    if (!consumeDic.ContainsKey(ii))
                    {
                        otherId.Add(ii);
                    }
                }
                List<T_PlayerConsumable> pCList = DAO<T_PlayerConsumable>.GetInfosWithSql("select * from player_consumable where player_id=" + playerId + " and prop_id in(" + joinIds(otherId) + ")");
                foreach (T_PlayerConsumable pp in pCList)
                {
                    consumeDic.Add(pp.Prop_id.ToString(), pp);
                }
                // Subtracts on the cached objects. A row left at 0 is later sent under delete by
                // getStageEndSyncData and can clear a force slot.
                ServiceUtil.Instance.minusConsumabe(needConsumeDic, consumeDic);
            }
            // Package ids of the killed AI. Every loot item of these packages is granted without a
            // chance roll, with a count drawn between its min and max.
            List<int> killGemBoxW = FrameWork.Singleton<DropDataManager>.Instance.GetAllBeKilledAiPkgId();

            if (killGemBoxW != null && killGemBoxW.Count > 0)
            {
                List<LootItem> lootItems = ServiceUtil.Instance.getpkgLootitem(killGemBoxW);
                for (int i = 0; i < lootItems.Count; i++)
                {
                    LootItem key = lootItems[i];
                    int dropNum = 0;
                    dropNum = ToolUtil.getRateInRange(key.min, key.max);
                    int[] nums = new int[] { key.item_id, dropNum, key.item_rev_id };
                    LitJson.JsonData g = new LitJson.JsonData();
                    g["id"] = key.item_id;
                    g["count"] = dropNum;
                    g["rev"] = key.item_rev_id;

                    // Built as "id;0;count" to fit the award string format of modifyDropItemNum.
                    // random is false, so the 0 chance is never read.
                    string str = key.item_id + ";" + 0 + ";" + dropNum;

                    // The return value is dropped. The entry g built above goes into the reply
                    // instead, and it carries the loot's rev id.
                    modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, str, playerId, false, player, pme);

                    awardsData.Add(g);
                }
            }

            // Adds the stage's six award slots, each with its own chance, into the same
            // dictionaries and awardsData.
            stageEndAward(psStageLevel, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, playerId, awardsData, killgempd, player, pme);
            data["ec"] = 0;
            data["em"] = string.Empty;
            LitJson.JsonData ds = new JsonData();
            ds["awards"] = awardsData;
            ds["killAwards"] = finalKillAward;
            data["data"] = ds;

            //同步到前端
            T_PlayerForce pfor = (T_PlayerForce)DAO<T_PlayerForce>.GetInfoWithCondition(Constant.tbl_player_force, "player_id", playerId);
            // Built after all grants and spending so the serialized rows hold their final counts.
            // pfor must exist, because getStageEndSyncData reads its skill slots.
            JsonData sync = getStageEndSyncData(player, pme, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, psl, pfor);

            //成就
            //更新主线关卡成就
            int chapterId = psStageLevel.series_id;
            // The chapter achievement is updated only when an achievement row exists for this
            // chapter and the player has three-starred all of its levels.
            Achivement a = (Achivement)DAO<Achivement>.GetInfoWithCondition("Achivement", "type", Constant.achieve_to_pve_level, "param2", chapterId);
            if (a != null && ServiceUtil.Instance.checkHasFinishAllThreeStarPassLevelAchive(playerId, chapterId))
            {
                ServiceUtil.Instance.updateAchivement(Constant.achieve_to_pve_level, 1, chapterId, playerId, paUpdateList);
            }
            int enemykillCount = Convert.ToInt32(kills);

            // mk1 is a comma list of integers, and y becomes its largest value. Example: "3,7,2"
            // gives 7. An empty entry makes Convert.ToInt32 throw.
            string[] ks = mk1.Split(',');
            int y = 0;
            for (int k = 0; k < ks.Length; k++)
            {
                int ddms = Convert.ToInt32(ks[k]);//More_than_distance_kill
                if (y < ddms)
                {
                    y = ddms;
                }
            }
            // These three are required fields, so they are present here but must still be numeric.
            int ccms = Convert.ToInt32(chestkill);
            int loDis = Convert.ToInt32(limbakill);
            int holdBreathCount = Convert.ToInt32(HoldBreath);

            //更新爆头成就
            ServiceUtil.Instance.updateAchivement(Constant.achieve_headshot, hsNum, 0, playerId, paUpdateList);

            //表现数据统计
            ServiceUtil.Instance.updateAchivement(Constant.achieve_kill_enemy, enemykillCount, 0, playerId, paUpdateList);
            //更新日常活动相关成就
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.kill_specified_num_enemy, enemykillCount, (jason) => { EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red); });
            // Each daily task update receives a callback that sends the daily task red-dot UI
            // event.
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.anywhere_kill_num_enemy, enemykillCount, (jason) => { EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red); });
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.narrow_place_kill_num_enemy, hsNum, (jason) => { EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red); });
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.pkill_num_kill_enemy_more_than_n_distace, y, (jason) => { EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red); });
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.chest_kill_num_enemy, ccms, (jason) => { EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red); });
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.limb_kill_num_enemy, loDis, (jason) => { EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red); });
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.hold_breath_kill_num_enemy, holdBreathCount, (jason) => { EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red); });

            //道具装配成就
            Dictionary<string, T_PlayerDecoration> syncDataDecoration = new Dictionary<string, T_PlayerDecoration>();
            Dictionary<string, T_PlayerLansq> syncDataLansq = new Dictionary<string, T_PlayerLansq>();
            // Item achievements are checked against the weapons and skills gained in this run; the
            // two new dictionaries go in empty.
            ServiceUtil.Instance.updateItemRelatedAchive(weaponDic, skillDic, syncDataDecoration, syncDataLansq, playerId, paUpdateList);
            //成就
            foreach (T_PlayerAchivement pas in paUpdateList)
            {
                // Each achievement row changed above, by addExp or by the updates, is added to the
                // sync payload.
                ServiceUtil.Instance.addPlayerAchiveToSync(pas, sync);
            }
            data["sync"] = (sync);

            // Reports the win for the highest won level to the SDK's analytics manager.
            SniperSDKMgr.GetInstance().gaManager.RewardWin(cLevel, 1);

            // The reply is sent only from this callback, after a reward-pass advertisement is
            // requested. Anything the response needs must be set before AtmAward is called.
            FrameWork.Singleton<ATMManager>.Instance.AtmAward(psStageLevel, () =>
            {
                FrameWork.Singleton<AdvertisingManager>.Instance.PlayAdvertisement(AdvertisementType.RewardPass);
                DataManager.Instance.handleData(data, true, false, succ);
            });
        }
        else if (zhanshu == 0)
        {
            // Loss path: only kill gold is paid. There are no stars, experience, loot, prop
            // spending or achievements.
            int goldBase = psStageLevel.gold_base;
            int KillAddGold = 0;
            LitJson.JsonData finalKillAward = CalculateKillAward(KillAward, out KillAddGold, goldBase);
            // Added even when it is 0, and the gold entry below is always listed.
            pme.addGold(KillAddGold, true);
            JsonData goldAward = new LitJson.JsonData();
            goldAward["id"] = 1000;
            goldAward["count"] = KillAddGold;
            JsonData awardsData = new LitJson.JsonData();
            awardsData.Add(goldAward);
            JsonData ds = new LitJson.JsonData();
            ds["awards"] = awardsData;
            ds["killAwards"] = finalKillAward;
            JsonData playerMoneyData = new LitJson.JsonData();
            JsonData updateData = new LitJson.JsonData();
            // The sync carries only the money row, because nothing else changes on a loss.
            playerMoneyData["tbl"] = Constant.tbl_player_money;
            playerMoneyData["data"] = pme.ToString();
            updateData.Add(playerMoneyData);
            JsonData sync = new LitJson.JsonData();
            sync["update"] = updateData;
            data["ec"] = 0;
            data["em"] = string.Empty;
            data["data"] = ds;
            data["sync"] = sync;
            DataManager.Instance.handleData(data, true, false, succ);
        }
    }

    /// <summary>
    /// Builds the id list for an SQL IN clause. Entries that are not integers are dropped, and the
    /// rest are written back from their parsed value. Example: ["12","x","07"] gives "12,7".
    /// </summary>
    private static string joinIds(List<string> ids)
    {
        List<string> safeIds = new List<string>();
        foreach (string idStr in ids)
        {
            int propId;
            if (int.TryParse(idStr, out propId))
            {
                safeIds.Add(propId.ToString());
            }
        }
        return String.Join(",", safeIds.ToArray());
    }

    /// <summary>
    /// Builds {update:[...], delete:[...]}, where each entry is {tbl, data} and data is the row's
    /// ToString text. The player and force rows always go under update, and the money row does when
    /// present.
    /// </summary>
    private JsonData getStageEndSyncData(T_Player pl, T_PlayerMoney pme,
                                        Dictionary<string, T_PlayerConsumable> consumeDic,
                                        Dictionary<string, T_PlayerMaterial> materialDic,
                                        Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic,
                                        Dictionary<string, T_PlayerSkill> skillDic, T_PlayerStageLevel psl, T_PlayerForce pf)
    {
        JsonData data = new JsonData();
        JsonData updateData = new JsonData();
        JsonData deleteData = new JsonData();
        JsonData playerData = new LitJson.JsonData();
        playerData["tbl"] = Constant.tbl_player;
        playerData["data"] = pl.ToString();
        updateData.Add(playerData);
        if (pme != null)
        {
            JsonData playerMoneyData = new LitJson.JsonData();
            playerMoneyData["tbl"] = Constant.tbl_player_money;
            playerMoneyData["data"] = pme.ToString();
            updateData.Add(playerMoneyData);
        }
        if (consumeDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerConsumable> kp in consumeDic)
            {
                T_PlayerConsumable pc = kp.Value;
                JsonData consume = new LitJson.JsonData();
                consume["tbl"] = Constant.tbl_player_consumable;
                consume["data"] = pc.ToString();
                // A consumable with a count above 0 is updated, otherwise it is deleted. Materials
                // and fragments follow the same rule below.
                if (pc.Count > 0)
                {
                    updateData.Add(consume);
                }
                else
                {
                    deleteData.Add(consume);
                }
            }
        }
        if (materialDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerMaterial> kp in materialDic)
            {
                T_PlayerMaterial pma = kp.Value;
                JsonData pmaData = new LitJson.JsonData();
                pmaData["tbl"] = Constant.tbl_player_material;
                pmaData["data"] = pma.ToString();
                if (pma.Count > 0)
                {
                    updateData.Add(pmaData);
                }
                else
                {
                    deleteData.Add(pmaData);
                }
            }
        }
        if (fragmentDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerFragment> kp in fragmentDic)
            {
                T_PlayerFragment pd = kp.Value;
                JsonData fra = new LitJson.JsonData();
                fra["tbl"] = Constant.tbl_player_fragment;
                fra["data"] = pd.ToString();
                if (pd.Count > 0)
                {
                    updateData.Add(fra);
                }
                else
                {
                    deleteData.Add(fra);
                }
            }
        }
        // Weapons and skills carry no count check here and are always sent as updates.
        if (weaponDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerWeapon> kp in weaponDic)
            {
                T_PlayerWeapon pw = kp.Value;
                JsonData une = new LitJson.JsonData();
                une["tbl"] = Constant.tbl_player_weapon;
                une["data"] = pw.ToString();
                updateData.Add(une);
            }
        }
        if (skillDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerSkill> kp in skillDic)
            {
                T_PlayerSkill psk = kp.Value;
                JsonData une = new LitJson.JsonData();
                une["tbl"] = Constant.tbl_player_skill;
                une["data"] = psk.ToString();
                updateData.Add(une);
            }
        }

        // Runs after the consumable entries, so a force slot that points at a used-up prop is set
        // to 0. The force row is appended after this step, so the cleared slot is what gets sent.
        if (consumeDic.Count > 0)
        {
            //如果道具没了，那么把装备在上面的清除掉
            T_PlayerConsumable cs = new T_PlayerConsumable();
            // TryGetValue replaces cs on every call, so the count is checked only when the slot's
            // id is cached.
            if (consumeDic.TryGetValue(pf.Primaryskill.ToString(), out cs))
            {
                if (cs.Count == 0)
                {
                    pf.Primaryskill = 0;
                }
            }
            if (consumeDic.TryGetValue(pf.Secondaryskill.ToString(), out cs))
            {
                if (cs.Count == 0)
                {
                    pf.Secondaryskill = 0;
                }
            }
            if (consumeDic.TryGetValue(pf.TertiarySkill.ToString(), out cs))
            {
                if (cs.Count == 0)
                {
                    pf.TertiarySkill = 0;
                }
            }

        }
        JsonData forceData = new LitJson.JsonData();
        forceData["tbl"] = Constant.tbl_player_force;
        forceData["data"] = pf.ToString();
        updateData.Add(forceData);
        data["update"] = updateData;
        string deleteStr = deleteData.ToJson();
        if (deleteStr.Length > 0)
        {
            data["delete"] = deleteData;
        }
        return data;
    }
    /// <summary>
    /// Maps each condition key to index 2 of its list. Example: {a:[x,y,1], b:[x,y,0]} gives
    /// {"a":1,"b":0}.
    /// </summary>
    public JsonData getStarJsonData(Dictionary<string, List<int>> finalDic)
    {
        JsonData updateData1 = new JsonData();
        foreach (var key in finalDic.Keys)
        {
            finalDic.TryGetValue(key, out List<int> f);
            updateData1[key] = f[2];
        }
        return updateData1;
    }


    /// <summary>
    /// Tries the six award slots of the stage row in order. Each slot string has the form
    /// "itemId;chance;count", and a slot that grants nothing returns null and is left out of
    /// awardsData.
    /// </summary>
    public void stageEndAward(Outset.StageLevel sl, Dictionary<string, T_PlayerConsumable> consumeDic,
        Dictionary<string, T_PlayerMaterial> materialDic,
        Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic,
        Dictionary<string, T_PlayerSkill> skillDic, int playerId, JsonData awardsData, int killgem, T_Player p, T_PlayerMoney pm)
    {
        //关卡奖励(该关卡的关卡奖励)
        string award1 = sl.award_s1;
        string award2 = sl.award_s2;
        string award3 = sl.award_s3;
        string award4 = sl.award_s4;
        string award5 = sl.award_s5;
        string award6 = sl.award_s6;

        //奖励道具改为多个
        JsonData tempJ1 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award1, playerId, true, p, pm);
        JsonData tempJ2 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award2, playerId, true, p, pm);
        JsonData tempJ3 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award3, playerId, true, p, pm);
        if (tempJ1 != null)
        {
            awardsData.Add(tempJ1);
        }
        if (tempJ2 != null)
        {
            awardsData.Add(tempJ2);
        }
        if (tempJ3 != null)
        {
            awardsData.Add(tempJ3);
        }

        JsonData tempJ4 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award4, playerId, true, p, pm);
        if (tempJ4 != null)
        {
            awardsData.Add(tempJ4);
        }

        JsonData tempJ5 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award5, playerId, true, p, pm);
        if (tempJ5 != null)
        {
            awardsData.Add(tempJ5);
        }
        JsonData tempJ6 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award6, playerId, true, p, pm);
        if (tempJ6 != null)
        {
            awardsData.Add(tempJ6);
        }
    }
    /// <summary>
    /// Grants one award string "itemId;chance;count" onto the cached rows and returns {id, rev,
    /// count} for the reply, or null when nothing is granted. Rows are looked up in the dictionary
    /// first and the table second, so repeated grants of one item add to the same object.
    /// </summary>
    public JsonData modifyDropItemNum(Dictionary<string, T_PlayerConsumable> consumeDic,
        Dictionary<string, T_PlayerMaterial> materialDic,
        Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic,
        Dictionary<string, T_PlayerSkill> skillDic, string award1, int playerId, bool random, T_Player p, T_PlayerMoney plm)
    {
        JsonData data = new JsonData();
        string[] splitData = award1.Split(';');
        int itemId = Convert.ToInt32(splitData[0]);
        // An item id with no Props row grants nothing.
        Props prop = (Props)DAO<Props>.GetInfoWithCondition("Props", "id", itemId);
        if (prop == null)
        {
            return null;
        }
        int dropNum = Convert.ToInt32(splitData[2]);
        int dropType = prop.type;
        // NextDouble returns a value in [0,1), so a chance of 0.3 passes about 30% of the time, 1
        // always passes and 0 never does.
        if (random)
        {
            float f = Convert.ToSingle(splitData[1]);
            double h = randomGenerator.NextDouble();
            if (h >= f)
            {
                return null;
            }
        }
        // Type 3 goes to consumables, 4 to fragments and 5 to materials. When the player has no
        // row yet, a new one is created holding the drop count.
        if (dropType == 3)
        {
            data["id"] = itemId;
            data["rev"] = Constant.zero;
            T_PlayerConsumable consume = null;
            if (consumeDic.ContainsKey(splitData[0]))
            {
                consumeDic.TryGetValue(splitData[0], out consume);
            }
            else
            {
                consume = (T_PlayerConsumable)DAO<T_PlayerConsumable>.GetInfoWithCondition(Constant.tbl_player_consumable, "player_id", playerId, "prop_id", itemId);
            }

            if (consume != null)
            {
                consume.Count = consume.Count + dropNum;
            }
            else
            {
                consume = new T_PlayerConsumable();
                consume.Player_id = playerId;
                consume.Prop_id = itemId;
                consume.Count = dropNum;
            }
            // A row fetched from the table is cached here, so it also reaches the sync payload.
            if (!consumeDic.ContainsKey(splitData[0]))
            {
                consumeDic.Add(splitData[0], consume);
            }

        }
        else if (dropType == 4)
        {
            data["id"] = itemId;
            data["rev"] = Constant.zero;
            T_PlayerFragment pfg = null;
            if (fragmentDic.ContainsKey(splitData[0]))
            {
                fragmentDic.TryGetValue(splitData[0], out pfg);
            }
            else
            {
                pfg = (T_PlayerFragment)DAO<T_PlayerFragment>.GetInfoWithCondition(Constant.tbl_player_fragment, "player_id", playerId, "prop_id", itemId);
            }
            if (pfg != null)
            {
                pfg.Count = pfg.Count + dropNum;
            }
            else
            {
                pfg = new T_PlayerFragment();
                pfg.Player_id = playerId;
                pfg.Prop_id = itemId;
                pfg.Count = dropNum;
            }
            if (!fragmentDic.ContainsKey(splitData[0]))
            {
                fragmentDic.Add(splitData[0], pfg);
            }
        }
        else if (dropType == 5)
        {
            data["id"] = itemId;
            data["rev"] = Constant.zero;
            T_PlayerMaterial pm = null;
            if (materialDic.ContainsKey(splitData[0]))
            {
                materialDic.TryGetValue(splitData[0], out pm);
            }
            else
            {
                pm = (T_PlayerMaterial)DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", itemId);
            }
            if (pm != null)
            {
                pm.Count = pm.Count + dropNum;
            }
            else
            {
                pm = new T_PlayerMaterial();
                pm.Player_id = playerId;
                pm.Prop_id = itemId;
                pm.Count = dropNum;
            }
            if (!materialDic.ContainsKey(splitData[0]))
            {
                materialDic.Add(splitData[0], pm);
            }
        }
        else if (dropType == Constant.random_widget || dropType == Constant.random_equipment)//随机获取碎片或装备
        {
            int propType = prop.color;
            int randomItemId = getRandomId(dropType, propType);
            // No prop matched this type and color, so nothing is granted.
            if (randomItemId == -1)
            {
                return null;
            }
            data["id"] = randomItemId;
            data["rev"] = Constant.zero;
            T_PlayerMaterial pm = null;
            // A random material is cached and looked up under the picked id.
            if (materialDic.ContainsKey(randomItemId.ToString()))
            {
                materialDic.TryGetValue(randomItemId.ToString(), out pm);
            }
            else
            {
                pm = (T_PlayerMaterial)DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", randomItemId);
            }
            if (pm != null)
            {
                pm.Count = pm.Count + dropNum;
            }
            else
            {
                pm = new T_PlayerMaterial();
                pm.Player_id = playerId;
                pm.Prop_id = randomItemId;
                pm.Count = dropNum;
            }
            if (!materialDic.ContainsKey(randomItemId.ToString()))
            {
                materialDic.Add(randomItemId.ToString(), pm);
            }
        }
        else if (dropType == Constant.random_weapon_from_lootItem)
        {
            // Only the first item of the rate list is granted. Its prop type picks weapon (1) or
            // skill (12), and other types add nothing but still return an entry. An empty list
            // returns an entry holding only count.
            List<LootItem> lts = ServiceUtil.Instance.getRateLootitem(itemId);
            if (lts.Count > 0)
            {
                Outset.LootItem lootItemI = lts[0];
                int item_id = lootItemI.item_id;
                int item_rev_id = lootItemI.item_rev_id;
                data["id"] = item_id;
                data["rev"] = item_rev_id;
                Outset.Props prTemp = (Outset.Props)DAO<Outset.Props>.GetInfoWithCondition("Props", "id", item_id);
                if (prTemp == null)
                {
                    return null;
                }
                int type = prTemp.type;
                if (type == 1)
                {

                    Outset.PropsRev pr = (Outset.PropsRev)DAO<Outset.PropsRev>.GetInfoWithCondition("PropsRev", "id", item_rev_id);
                    if (pr == null)
                    {
                        return null;
                    }
                    // One new row is generated per unit of count and keyed by its new id;
                    // Dictionary.Add throws if an id repeats.
                    for (int i = 0; i < dropNum; i++)
                    {
                        T_PlayerWeapon pw = ServiceUtil.Instance.generateWeaponByWeaponIdAndPropsrev(playerId, item_id, pr);
                        weaponDic.Add(System.Convert.ToString(pw.id), pw);
                    }
                }
                else if (type == 12)
                {
                    Outset.PropsRev pr = (Outset.PropsRev)DAO<Outset.PropsRev>.GetInfoWithCondition("PropsRev", "id", item_rev_id);
                    if (pr == null)
                    {
                        return null;
                    }
                    for (int i = 0; i < dropNum; i++)
                    {
                        T_PlayerSkill ps = ServiceUtil.Instance.generateSkillBySkillIdAndPropsrev(playerId, item_id, pr);
                        skillDic.Add(System.Convert.ToString(ps.id), ps);
                    }
                }
            }
        }
        else if (dropType == 0)
        {
            // Type 0 ids: 1000 adds to Gold, 1001 to Diamond and 1011 to ep. Any other type 0 id
            // changes nothing but still returns an entry.
            if (itemId == 1000)
            {
                plm.Gold = plm.Gold + dropNum;
            }
            else if (itemId == 1001)
            {
                plm.Diamond = plm.Diamond + dropNum;
            }
            else if (itemId == 1011)
            {
                p.ep = p.ep + dropNum;
            }
            data["id"] = itemId;
            data["rev"] = Constant.zero;
        }
        // count is set on every entry that is returned. A type that matches no branch returns an
        // entry holding only count.
        data["count"] = dropNum;
        return data;
    }

    /// <summary>
    /// Returns the id of a uniformly picked matching prop, or -1 when none match. Next(n) yields an
    /// index from 0 to n-1.
    /// </summary>
    public int getRandomId(int type, int color)
    {
        int itemId = -1;
        List<Props> propss = getRandomPropsByTypeAndColor(type, color);
        if (propss == null || propss.Count == 0)
        {
            return itemId;
        }
        int randomNumber = randomGenerator.Next(propss.Count);
        return propss[randomNumber].id;
    }

    /// <summary>
    /// Both kinds select props of type 5 with the given color. Equipment takes sub_type 1 to 5, and
    /// widgets take sub_type 6 and above, with subTypeE not checked for them. Any other type leaves
    /// the list empty. The whole Props table is read on each call.
    /// </summary>
    public List<Props> getRandomPropsByTypeAndColor(int type, int color)
    {
        List<Props> temp = new List<Props>();
        int subTypeS = -1;
        int subTypeE = -1;
        int cType = -1;
        if (type == Constant.random_equipment)
        {
            subTypeS = 1;
            subTypeE = 5;
            cType = 5;
        }
        else if (type == Constant.random_widget)
        {
            subTypeS = 6;
            subTypeE = 5;
            cType = 5;
        }
        List<Props> allProps = DAO<Props>.GetAllInfos("Props");
        foreach (Props ps in allProps)
        {
            if (type == Constant.random_widget)
            {
                if (ps.type == cType && ps.sub_type >= subTypeS && ps.color == color)
                {
                    temp.Add(ps);
                }
            }
            else if (type == Constant.random_equipment)
            {
                if (ps.type == cType && ps.sub_type >= subTypeS && ps.sub_type <= subTypeE && ps.color == color)
                {
                    temp.Add(ps);
                }
            }
        }
        return temp;
    }
    // 计算击杀奖励

    private JsonData CalculateKillAward(Dictionary<string, string> KillAward, out int KillAddGold, int goldBase)
    {
        KillAddGold = 0;
        JsonData tempa = new LitJson.JsonData();
        foreach (KeyValuePair<string, string> kill in KillAward)
        {
            // Both the key and the value must be integers, or Convert.ToInt32 throws.
            int killType = System.Convert.ToInt32(kill.Key);
            int killNum = System.Convert.ToInt32(kill.Value);


            JsonData hej = new LitJson.JsonData();

            Clearing cl = null;
            cl = DAO<Clearing>.GetById(killType);
            int ZJLGold = 0;
            // A count of 0 pays nothing and adds no entry.
            if (killNum != 0)
            {
                // Types 5 and 6 also pay nothing for exactly one kill; from 2 kills upward they
                // use the same formula as the other types.
                if (killType == 6 || killType == 5)
                {
                    if (killNum != 1)
                    {
                        ZJLGold = Mathf.RoundToInt((float)(System.Math.Log(killNum * cl.K1 + 1, cl.K2) * cl.K3 * goldBase));
                        KillAddGold += ZJLGold;

                        hej["id"] = killType;
                        hej["count"] = ZJLGold;
                        tempa.Add(hej);
                    }
                }
                else
                {
                    ZJLGold = Mathf.RoundToInt((float)(System.Math.Log((killNum * cl.K1 + 1), cl.K2) * cl.K3 * goldBase));
                    KillAddGold += ZJLGold;

                    hej["id"] = killType;
                    hej["count"] = ZJLGold;
                    tempa.Add(hej);
                }
            }
        }
        return tempa;
    }
}
