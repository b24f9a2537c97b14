/*
 * Grants the newbie sign-in reward for one day. It loads the player, the NewbieSignAward row for
 * the requested day and the player's money, then feeds the row's six item triples through
 * ServiceUtil.addItem, which fills the per-kind dictionaries and moneyUpdateMap.
 * ServiceUtil.getItemInfoSyncMap turns those into the sync payload. The type 1
 * player_module_status record and every achievement returned by updateItemRelatedAchive are then
 * appended to that payload. Every reply, including errors, goes back through
 * DataManager.handleData to succ.
 */
using Outset;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewBieSignAwardService
{
    static NewBieSignAwardService _instance;

    public NewBieSignAwardService() { }

    public static NewBieSignAwardService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NewBieSignAwardService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Request keys are "pid" and "day". Only pid is checked: a missing day converts to 0 and looks
    /// up award id 0, which ends in data_no_find unless such a row exists.
    /// </summary>
    public void newBieSignAward(Dictionary<string, string> requestParam, Action<LitJson.JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        LitJson.JsonData retData = new LitJson.JsonData();

        string playerIdStr;
        requestParam.TryGetValue("pid", out playerIdStr);
        string dayStr;
        requestParam.TryGetValue("day", out dayStr);

        if (string.IsNullOrEmpty(playerIdStr))
        {
            retData[ActionCode.ErrorCode] = ErrorCode.missing_param;
            DataManager.Instance.handleData(retData, true, false, succ, null);
            return;
        }

        int playerId = Convert.ToInt32(playerIdStr);
        T_Player pInfo = DAO<T_Player>.GetInfoWithCondition("player", ActionCode.Id, playerId);

        if (pInfo == null)
        {
            retData[ActionCode.ErrorCode] = ErrorCode.no_allow;
            DataManager.Instance.handleData(retData, true, false, succ, null);
            return;
        }

        int cjDay = 0; // 创建角色天

        int createTime = pInfo.create_time;

        int beforeDayNum = ToolUtil.getDayNumOfYear(createTime);//创建时的年天数

        //signAward ID  1 - 7
        int signAwardID = Convert.ToInt32(dayStr);

        //player_module_statu表状态 
        Constant.moduleDbStatus dbStatus = Constant.moduleDbStatus.update;
        // The type 1 status row keeps the claim count in Int3. A new row starts at 1, and an
        // existing one is incremented, so 3 becomes 4. This happens before the award row is
        // checked, and if that check fails the changed row is not put into any reply.
        T_PlayerMouduleStatus pms = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, "player_id", playerId, "type", 1);
        if (pms == null)
        {
            dbStatus = Constant.moduleDbStatus.insert;
            pms = new T_PlayerMouduleStatus();
            pms.Player_id = playerId;
            pms.Type = 1;
            pms.Int1 = 0;
            pms.Int2 = 0;
            pms.Int3 = 1;   // 领取天
            pms.Int4 = 0;
            pms.Int5 = 0;
            pms.Int6 = 0;
        }
        else
        {
            pms.Int3 = pms.Int3 + 1; ;   // 领取天
        }
      
        //奖励获取
        NewbieSignAward nse = DAO<NewbieSignAward>.GetInfoWithCondition("NewbieSignAward", ActionCode.Id, signAwardID);

        if (nse == null)
        {
            retData[ActionCode.ErrorCode] = ErrorCode.data_no_find; //data not found
            DataManager.Instance.handleData(retData, true, false, succ, null);
            return;
        }
        // The list always has six entries, one per award slot, in slot order.
        List<int[]> itemList = parseSign7WardItemList(nse);

        //获得角色金钱
        T_PlayerMoney playerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", playerId);

        // These start empty and addItem fills them item by item. The same instances are then
        // passed to getItemInfoSyncMap and updateItemRelatedAchive, so they have to stay shared
        // across all three calls.
        Dictionary<string, T_PlayerConsumable> playerNewConsumableDict = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerMaterial> playerNewMaterialDcit = new Dictionary<string, T_PlayerMaterial>();
        Dictionary<string, T_PlayerFragment> playerNewFragmentDict = new Dictionary<string, T_PlayerFragment>();
        Dictionary<string, T_PlayerWeapon> playNewWeaponDict = new Dictionary<string, T_PlayerWeapon>();
        Dictionary<string, bool> moneyUpdateMap = new Dictionary<string, bool>();
        Dictionary<string, T_PlayerSkill> playNewSkillDict = new Dictionary<string, T_PlayerSkill>();
        Dictionary<string, T_PlayerDecoration> playNewDecorationDict = new Dictionary<string, T_PlayerDecoration>();
        Dictionary<string, T_PlayerLansq> playNewLanSqDict = new Dictionary<string, T_PlayerLansq>();
        Dictionary<string, T_PlayerLansqForce> playerUpdateLanSqFrocedict = new Dictionary<string, T_PlayerLansqForce>();


        // Every one of the six triples is passed on, whatever its id; unlike
        // PromotionService.setItemVal, nothing is filtered here.
        foreach (int[] item in itemList)
        {
            ServiceUtil.Instance.addItem(pInfo, playerMoney, playerNewConsumableDict, playerNewMaterialDcit, playerNewFragmentDict, playNewWeaponDict, item, playerId, moneyUpdateMap, playNewSkillDict, playNewDecorationDict, playNewLanSqDict, playerUpdateLanSqFrocedict);
        }

        //奖励领取记录
        // 构建retdata 
        LitJson.JsonData sync = ServiceUtil.Instance.getItemInfoSyncMap(pInfo, playerMoney, playerNewConsumableDict, playerNewMaterialDcit, playerNewFragmentDict, playNewWeaponDict, playNewSkillDict, playNewDecorationDict, playNewLanSqDict, playerUpdateLanSqFrocedict, moneyUpdateMap);

        //player_moudel_statu 表
        addPlayerMoudleToSyncMap(pms, sync);

        retData[ActionCode.ErrorCode] = ErrorCode.normal;
        retData[ActionCode.ErrorMsg] = string.Empty;

        List<T_PlayerAchivement> updateAchList = new List<T_PlayerAchivement>();

        ServiceUtil.Instance.updateItemRelatedAchive(playNewWeaponDict, playNewSkillDict, playNewDecorationDict, playNewLanSqDict, playerId, updateAchList);
        // Each achievement that updateItemRelatedAchive put in the list is added to the same sync
        // payload.
        foreach (T_PlayerAchivement playerAchive in updateAchList)
        {
            ServiceUtil.Instance.addPlayerAchiveToSync(playerAchive, sync);
        }

        retData[ActionCode.SyncClientData] = sync;

        DataManager.Instance.handleData(retData, true, false, succ, null);

    }

    /// <summary>
    /// Appends to the existing sync[Constant.update] list, so sync must already hold that key. With
    /// LitJson, reading a missing key raises an exception.
    /// </summary>
    public void addPlayerMoudleToSyncMap(T_PlayerMouduleStatus p_moudle, LitJson.JsonData sync)
    {
        LitJson.JsonData updateData = sync[Constant.update];
        LitJson.JsonData playerModuleInfo = new LitJson.JsonData();
        playerModuleInfo[Constant.tbl] = Constant.tbl_player_module_status;
        playerModuleInfo[Constant.data] = p_moudle.ToString();
        updateData.Add(playerModuleInfo);
    }

    /// <summary>
    /// Builds [item_id, item_num, item_rev_id] triples for slots 1 to 6. The first slot takes the
    /// constant 1101 as its rev id instead of a row field.
    /// </summary>
    public List<int[]> parseSign7WardItemList(NewbieSignAward nse)
    {
        List<int[]> awardList = new List<int[]>();

        int[] item1 = new int[3]; // item_id  item_num  item_rev_id
        item1[0] = nse.item1_id;
        item1[1] = nse.item1_num;
        item1[2] = 1101;
        int[] item2 = new int[3];
        item2[0] = nse.item2_id;
        item2[1] = nse.item2_num;
        item2[2] = nse.item2_rev_id;
        int[] item3 = new int[3];
        item3[0] = nse.item3_id;
        item3[1] = nse.item3_num;
        item3[2] = nse.item3_rev_id;
        int[] item4 = new int[3];
        item4[0] = nse.item4_id;
        item4[1] = nse.item4_num;
        item4[2] = nse.item4_rev_id;
        int[] item5 = new int[3];
        item5[0] = nse.item5_id;
        item5[1] = nse.item5_num;
        item5[2] = nse.item5_rev_id;
        int[] item6 = new int[3];
        item6[0] = nse.item6_id;
        item6[1] = nse.item6_num;
        item6[2] = nse.item6_rev_id;

        awardList.Add(item1);
        awardList.Add(item2);
        awardList.Add(item3);
        awardList.Add(item4);
        awardList.Add(item5);
        awardList.Add(item6);

        return awardList;
    }
}
