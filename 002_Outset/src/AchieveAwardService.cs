/*
 * Handles a player's request to claim an achievement reward and unlocks the achievements that
 * follow it. achieveAward checks the "id" and "pid" parameters and loads the player and the
 * player_achivement row. It then decides by the row's Status, and for status 2 it grants the items
 * from getAwardList through ServiceUtil.addItem. Next it marks the row with status 3 and builds
 * new rows with unlockAchivement for every configured achievement whose unlock_id points at it.
 * Every outcome, success or error, goes back through DataManager.handleData as a JsonData with an
 * "ec" code and, on success, a "sync" payload.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Outset;
using FrameWork;
using System;
using LitJson;

public class AchieveAwardService
{
    /// <summary>
    /// Created lazily on the first read of Instance and shared by every caller after that.
    /// </summary>
    private static AchieveAwardService _instance;

    public static AchieveAwardService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AchieveAwardService();
            }
            return _instance;
        }
    }


    public void achieveAward(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        // Every early exit below puts only "ec" on this object, so the callback must read "ec"
        // before it looks for "sync".
        JsonData jd = new JsonData();
        string id = string.Empty;
        // TryGetValue sets id to null when the key is absent, so the IsNullOrEmpty test below
        // catches both a missing key and an empty value.
        requestParam.TryGetValue("id", out id);
        string pid = string.Empty;
        requestParam.TryGetValue("pid", out pid);
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid))
        {
            jd["ec"] = ErrorCode.DATA_ERROR;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        // Only emptiness is checked above, so a non-numeric id or pid makes int.Parse throw
        // instead of returning DATA_ERROR.
        int achiveid= int.Parse(id);
        int playerid = int.Parse(pid);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", playerid});
        if (player == null)
        {
            jd["ec"] = ErrorCode.USER_NOT_FOUND;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        // The row is looked up by player and achievement id together; no row means this player has
        // nothing recorded for the achievement.
        T_PlayerAchivement playerAchieve= DAO<T_PlayerAchivement>.GetInfoWithCondition("player_achivement", new object[] { "player_id", playerid ,"achive_id", achiveid});
        //不存在配置的成就
        if (playerAchieve == null)
        {
            jd["ec"] = ErrorCode.NO_FIND_THIS_ACHIEVE;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        //进度未到达
        if (playerAchieve.Status == 0)
        {
            // Statuses 0, 1 and 3 each end the call with their own error code, so only status 2
            // reaches the reward branch below.
            jd["ec"] = ErrorCode.ACHIEVE_NOT_FINISH;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        //已领取
        if (playerAchieve.Status == 1)
        {
            jd["ec"] = ErrorCode.ACHIEVE_HAS_GET;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        //情报已锁定
        if(playerAchieve.Status == 3)
        {
            jd["ec"] = ErrorCode.ACHIEVE_DATA_HAS_LOCKED;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        // If Status is a value outside 0 to 3, the block below is skipped and the call still
        // answers OK with this empty sync object.
        JsonData syncData = new JsonData();
        if (playerAchieve.Status == 2)
        {
            // An achievement with no configured item slots is reported as not found rather than
            // granted with nothing.
            List<int[]> award_list = getAwardList(id);
            if (award_list.Count == 0)
            {
                jd["ec"] = ErrorCode.NO_FIND_THIS_ACHIEVE;
                DataManager.Instance.handleData(jd, true, false, succ);
                return;
            }
            // No null check here, so this row is passed to addItem and getItemInfoSyncMap as
            // whatever the lookup returned.
            T_PlayerMoney playerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", new object[] { "player_id", playerid });
            // These dictionaries collect the changes from every addItem call, one collection per
            // item category. getItemInfoSyncMap turns them into sync data only after the loop, so
            // all items must be added before that call.
            Dictionary<string, T_PlayerConsumable> addConsumbale = new Dictionary<string, T_PlayerConsumable>();
            Dictionary<string, T_PlayerMaterial> addMaterial = new Dictionary<string, T_PlayerMaterial>();
            Dictionary<string, T_PlayerFragment> addFragment = new Dictionary<string, T_PlayerFragment>();
            Dictionary<string, T_PlayerWeapon> addWeapon = new Dictionary<string, T_PlayerWeapon>();
            Dictionary<string, bool> addMoney = new Dictionary<string, bool>();
            Dictionary<string, T_PlayerSkill> addSkill = new Dictionary<string, T_PlayerSkill>();
            Dictionary<string, T_PlayerDecoration> addDeco = new Dictionary<string, T_PlayerDecoration>();
            Dictionary<string, T_PlayerLansq> lansqDic = new Dictionary<string, T_PlayerLansq>();
            Dictionary<string, T_PlayerLansqForce> frocesDic = new Dictionary<string, T_PlayerLansqForce>();
            foreach (int[] item in award_list)
            {
                ServiceUtil.Instance.addItem(player,playerMoney,addConsumbale,addMaterial,addFragment,addWeapon, item, playerid,addMoney,addSkill,addDeco,lansqDic,frocesDic);
            }
            // The empty syncData created above is replaced here, and the achievement entries below
            // are added onto this map.
            syncData = ServiceUtil.Instance.getItemInfoSyncMap(player, playerMoney, addConsumbale, addMaterial, addFragment, addWeapon, addSkill, addDeco,lansqDic,frocesDic, addMoney);
            //判断是否有新的成就可以解锁
            playerAchieve.Status = 3;
            //1.查询出它所需解锁的id的成就信息
            List<Achivement> unlockAchive = DAO<Achivement>.GetInfosWithCondition("Achivement", new object[] { "unlock_id", achiveid });
            // Holds the newly unlocked rows so they can be passed to updateItemRelatedAchive and
            // added to sync after it.
            List<T_PlayerAchivement> unlockAchivePlayer = new List<T_PlayerAchivement>();
            // A null or empty query result leads to the else branch, which handles achievements
            // that unlock nothing.
            if (unlockAchive != null && unlockAchive.Count > 0)
            {
                foreach (Achivement unlockOne in unlockAchive)
                {
                    // unlockAchivement only builds or updates the row in memory; it reaches the
                    // client only through the sync entries added here and after
                    // updateItemRelatedAchive.
                    T_PlayerAchivement newAchive = unlockAchivement(unlockOne, playerAchieve);
                    unlockAchivePlayer.Add(newAchive);
                    ServiceUtil.Instance.addPlayerAchiveToSync(newAchive, syncData);
                }
            }
            else
            {
                // Reached only when no achievement unlocks from this one, so the view-ads reset
                // never applies to one that has successors.
                Achivement afterMission = DAO<Achivement>.GetInfoWithCondition("Achivement", new object[] { "id", achiveid });
                if (afterMission != null && afterMission.type == Constant.achieve_view_ads)
                {
                    //要重新开启
                    playerAchieve.Status = 1;
                    // Progress is set back to zero along with Status 1, so the player has to make
                    // the progress again before the next claim.
                    playerAchieve.Param1 = 0;
                }

            }
            //2.领取情报成就
            ServiceUtil.Instance.addPlayerAchiveToSync(playerAchieve, syncData);
            // This receives the same unlockAchivePlayer list, and each of its rows is then added
            // to sync a second time by the loop below.
            ServiceUtil.Instance.updateItemRelatedAchive(addWeapon, addSkill, addDeco,lansqDic, playerid, unlockAchivePlayer);
            foreach (T_PlayerAchivement playerAch in unlockAchivePlayer)
            {
                ServiceUtil.Instance.addPlayerAchiveToSync(playerAch, syncData);
            }

        }
        // Reached after the reward branch or after a Status outside 0 to 3; only the reward branch
        // fills "sync" with data.
        jd["ec"] = ErrorCode.OK;
        jd["sync"] = syncData;
        DataManager.Instance.handleData(jd, true, false, succ);
    }
    /// <summary>
    /// 解锁新成就
    /// </summary>
    /// <param name="unlockAchive"></param>
    /// <returns></returns>
    public T_PlayerAchivement unlockAchivement(Achivement unlockAchive, T_PlayerAchivement lastAchive)
    {
        // Builds the player_achivement row for an achievement that has just been unlocked, reusing
        // the existing row if there is one. For the counter-style types it copies over the
        // player's best progress. For the PVE level type it asks ServiceUtil whether the named
        // level is done. The row is returned unsaved, for the caller to put into sync.
        T_PlayerAchivement newAchive = DAO<T_PlayerAchivement>.GetInfoWithCondition("player_achivement", new object[] { "player_id", lastAchive.Player_id, "achive_id", unlockAchive.id });
        if (newAchive == null)
        {
            newAchive = new T_PlayerAchivement();
            newAchive.Player_id = lastAchive.Player_id;
            newAchive.Achive_id = unlockAchive.id;
        }
        // Types not named in either branch keep whatever Status and Param1 the row already had, or
        // the new object's defaults.
        int unlockType = unlockAchive.type;
        //某个类型的相关成就数正在往上加的那种成就
        if (unlockType == Constant.achieve_bless || unlockType == Constant.achieve_weapon_collect_num || unlockType == Constant.achieve_headshot||
            unlockType == Constant.achieve_kill_enemy||unlockType== Constant.achieve_collect_decoration||unlockType== Constant.achieve_challenge_score
            ||unlockType== Constant.achieve_actor_level|| unlockType== Constant.achieve_lans_level|| unlockType == Constant.achieve_weapon_level
            || unlockType == Constant.achieve_to_challenge_level)
        {

            // For example, if the player's rows of this type hold Param1 3 and 8 and
            // unlockAchive.param1 is 5, the new row gets Param1 8 and Status 2; with a target of
            // 10 it gets Status 1.
            List<Achivement> achieves = DAO<Achivement>.GetInfosWithCondition("Achivement", new object[] { "type", unlockType });
            int maxCount = 0;
            //查询老的该等级经验
            foreach (Achivement one in achieves)
            {
                int id = one.id;
                T_PlayerAchivement onePlayerAchive = DAO<T_PlayerAchivement>.GetInfoWithCondition("player_achivement", new object[] { "player_id", lastAchive.Player_id, "achive_id", id });
                // Rows the player lacks are skipped, so maxCount stays 0 when no row of this type
                // exists.
                if (onePlayerAchive!=null&&onePlayerAchive.Param1 > maxCount)
                {
                    maxCount = onePlayerAchive.Param1;
                }
            }

            newAchive.Param1 = maxCount;
            //去查询，发现超过了，那么可以领了。否则显示为还未开启。
            if (maxCount >= unlockAchive.param1)
            {
                newAchive.Status = 2;
            }
            else
            {
                newAchive.Status = 1;
            }
        }
        else if(unlockType== Constant.achieve_to_pve_level)
        {
            //如果是PVE，那么很特殊。需要改成绿字，只跟成就名称有关。param2=完成的关卡名
            int passEventName = unlockAchive.param2;
            // Progress is not counted for this type; only the check below decides between Status 2
            // and Status 1.
            newAchive.Param1 = 0;
            if(ServiceUtil.Instance.checkHasFinishAllThreeStarPassLevelAchive(lastAchive.Player_id, passEventName))
            {
                newAchive.Status = 2;
            }else
            {
                newAchive.Status = 1;
            }
        }
        // Param2 and Param3 are cleared for every type, including types that matched neither
        // branch.
        newAchive.Param2 = 0;
        newAchive.Param3 = 0;
        return newAchive;
    }
    

    /// <summary>
    /// Builds the reward list from the three item slots of an Achivement config row. Each slot with
    /// a non-zero id becomes an entry of {id, num, rev_id}, so the list holds at most three
    /// entries. It is empty when the row is missing or all three ids are 0. For example, item1_id
    /// 5, item2_id 0 and item3_id 7 give two entries, for 5 and 7.
    /// </summary>
    public List<int[]> getAwardList(string id)
    {
        List<int[]> award_list = new List<int[]>();
        Achivement ach = DAO<Achivement>.GetInfoWithCondition("Achivement", new object[] { "id", id });
        if (ach == null)
        {
            Debug.Log("=======archivement not found in data db=======");
            return award_list;
        }


        // An item id of 0 marks an empty slot; its num and rev_id are ignored.
        if (ach.item1_id != 0)
        {
            int[] item1 = new int[3];
            item1[0] = ach.item1_id;
            item1[1] = ach.item1_num;
            item1[2] = ach.item1_rev_id;

            award_list.Add(item1);
        }

        if (ach.item2_id != 0)
        {
            int[] item2 = new int[3];
            item2[0] = ach.item2_id;
            item2[1] = ach.item2_num;
            item2[2] = ach.item2_rev_id;

            award_list.Add(item2);
        }

        if (ach.item3_id != 0)
        {
            int[] item3 = new int[3];
            item3[0] = ach.item3_id;
            item3[1] = ach.item3_num;
            item3[2] = ach.item3_rev_id;

            award_list.Add(item3);
        }
        return award_list;
    }
}
