/*
 * Applies a promotion purchase for one player. The request's gold and diamond amounts are added
 * directly to the player_money row. A weapon value names a PurchaseItem whose item slots are
 * granted once, and a prop value selects every LootItem of that package, each with a random
 * amount. All granted items go through ServiceUtil.addItem into shared per-kind dictionaries, and
 * getItemInfoSyncMap turns those and the money flags into the sync payload. A missing player id
 * gives missing_param, an unknown player gives no_allow, and every reply goes through
 * DataManager.handleData to succ.
 */
using System;   
using System.Collections.Generic;

using Outset;


public class PromotionService
{
    static PromotionService _instance;

    public PromotionService() { }

    public static PromotionService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PromotionService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Request keys are "playerId", "gold", "diamond", "weapon" and "prop". The last four are
    /// optional and stay 0 when absent or empty. A non-numeric value in any of them makes
    /// Convert.ToInt32 throw.
    /// </summary>
    public void PromotionPurchase(Dictionary<string, string> requestParam, Action<LitJson.JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        LitJson.JsonData retData = new LitJson.JsonData();

        string playerIdStr;
        requestParam.TryGetValue("playerId", out playerIdStr);
        
        string goldStr;
        string diamondStr;
        string weaponStr;
        string propStr;

        requestParam.TryGetValue("diamond", out diamondStr);
        requestParam.TryGetValue("gold", out goldStr);
        requestParam.TryGetValue("weapon", out weaponStr);
        requestParam.TryGetValue("prop", out propStr);

        if (string.IsNullOrEmpty(playerIdStr))
        {
            retData[ActionCode.ErrorCode] = ErrorCode.missing_param;
            DataManager.Instance.handleData(retData, true, false, succ, null);
            return;
        }

        int gold = 0;
        int diamond = 0;
        int weapon = 0;
        int prop = 0;

        int playerId = Convert.ToInt32(playerIdStr);

        if (!string.IsNullOrEmpty(goldStr))
        {
            gold = Convert.ToInt32(goldStr);
        }

        if (!string.IsNullOrEmpty(diamondStr))
        {
            diamond = Convert.ToInt32(diamondStr);
        }

        if (!string.IsNullOrEmpty(weaponStr))
        {
            weapon = Convert.ToInt32(weaponStr);
        }

        if (!string.IsNullOrEmpty(propStr))
        {
            prop = Convert.ToInt32(propStr);
        }

        T_Player pInfo = DAO<T_Player>.GetInfoWithCondition("player", ActionCode.Id, playerId);

        if (pInfo == null)
        {
            retData[ActionCode.ErrorCode] = ErrorCode.no_allow;
            DataManager.Instance.handleData(retData, true, false, succ, null);
            return;
        }

        T_PlayerMoney playerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", playerId);

        // Amounts are added as given, so a negative value lowers the balance: gold "-50" on a
        // balance of 200 leaves 150.
        playerMoney.Gold = playerMoney.Gold + gold; // 增加余额
        playerMoney.Diamond = playerMoney.Diamond + diamond; // 增加元宝

        retData[ActionCode.ErrorCode] = ErrorCode.normal;
        LitJson.JsonData retSync = new LitJson.JsonData();
        LitJson.JsonData updateList = new LitJson.JsonData();
        Dictionary<string, T_PlayerConsumable> playerNewConsumableDict = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerMaterial> playerNewMaterialDcit = new Dictionary<string, T_PlayerMaterial>();
        Dictionary<string, T_PlayerFragment> playerNewFragmentDict = new Dictionary<string, T_PlayerFragment>();
        Dictionary<string, T_PlayerWeapon> playNewWeaponDict = new Dictionary<string, T_PlayerWeapon>();

        // Passed as the money-update map to both addItem and getItemInfoSyncMap, which is how
        // those calls know gold and diamond changed.
        Dictionary<string, bool> playerUpdateList = new Dictionary<string, bool>();
        Dictionary<string, T_PlayerSkill> playNewSkillDict = new Dictionary<string, T_PlayerSkill>();
        Dictionary<string, T_PlayerDecoration> playNewDecorationDict = new Dictionary<string, T_PlayerDecoration>();
        Dictionary<string, T_PlayerLansq> playNewLanSqDict = new Dictionary<string, T_PlayerLansq>();
        Dictionary<string, T_PlayerLansqForce> playerUpdateLanSqFrocedict = new Dictionary<string, T_PlayerLansqForce>();

        LitJson.JsonData syncInfo = new LitJson.JsonData();

        // Both flags are set before any item is granted, so gold and diamond are marked for sync
        // even when their amounts are 0. The dictionary was just created, so the Add branch is the
        // one taken.
        if (!playerUpdateList.ContainsKey(Constant.addGold))
        {
            playerUpdateList.Add(Constant.addGold, true);
        }
        else
        {
            playerUpdateList[Constant.addGold] = true;
        }

        if (!playerUpdateList.ContainsKey(Constant.addDiamond))
        {
            playerUpdateList.Add(Constant.addDiamond, true);
        }
        else
        {
            playerUpdateList[Constant.addDiamond] = true;
        }

        List<int[]> getList = new List<int[]>();

        // The weapon value is a PurchaseItem id. An unknown id grants nothing, and the quantity
        // multiplier is fixed at 1.
        if (weapon != 0)
        {
            PurchaseItem buyItem = DAO<PurchaseItem>.GetById(weapon);
            if (buyItem != null)
            {
                setItemVal(getList, buyItem, 1);
            }
        }

        if (prop != 0)
        {
            // Loads every LootItem row and keeps those whose pkg_id equals prop. Each match adds
            // one triple, with an amount drawn by ToolUtil.getRateInRange from its min and max, so
            // a package with three rows adds three entries.
            List<LootItem> allItem = DAO<LootItem>.GetAllInfos("LootItem");
            allItem = allItem.FindAll(p => p.pkg_id == prop);
            for (int i = 0; i < allItem.Count; i++)
            {
                LootItem item = allItem[i];
                int num = ToolUtil.getRateInRange(item.min, item.max);
                int[] itemList = new int[3];
                itemList[0] = item.item_id;
                itemList[1] = num;
                itemList[2] = item.item_rev_id;
                getList.Add(itemList);
            }
        }

        // Items are granted in list order, with the weapon's slots before the loot package's
        // entries.
        foreach(int[] items in getList)
        {
            ServiceUtil.Instance.addItem(pInfo, playerMoney, playerNewConsumableDict, playerNewMaterialDcit, playerNewFragmentDict, playNewWeaponDict, items, playerId, playerUpdateList, playNewSkillDict, playNewDecorationDict, playNewLanSqDict, playerUpdateLanSqFrocedict);
        }

        syncInfo = ServiceUtil.Instance.getItemInfoSyncMap(pInfo, playerMoney, playerNewConsumableDict, playerNewMaterialDcit, playerNewFragmentDict, playNewWeaponDict, playNewSkillDict, playNewDecorationDict, playNewLanSqDict, playerUpdateLanSqFrocedict, playerUpdateList);
        
        retData[ActionCode.SyncClientData] = syncInfo; // 返回同步更新信息
        
        DataManager.Instance.handleData(retData, true, false, succ, null);
    } 

    /// <summary>
    /// Appends one [id, num, rev id] triple for each of the six slots whose id is positive,
    /// multiplying the slot's count by num. With item2_num 3 and num 1, slot 2 adds 3, and a slot
    /// whose id is 0 adds nothing.
    /// </summary>
    private void setItemVal(List<int[]>itemList, PurchaseItem pinfo, int num)
    {
        if (pinfo.item1_id > 0)
        {
            int[] item = new int[3]; // item_id  item_num  item_rev_id
            item[0] = pinfo.item1_id;
            item[1] = pinfo.item1_num * num;
            item[2] = pinfo.item1_rev_id;
            itemList.Add(item);
        }

        if (pinfo.item2_id > 0)
        {
            int[] item = new int[3];
            item[0] = pinfo.item2_id;
            item[1] = pinfo.item2_num * num;
            item[2] = pinfo.item2_rev_id;
            itemList.Add(item);
        }

        if (pinfo.item3_id > 0)
        {
            int[] item = new int[3];
            item[0] = pinfo.item3_id;
            item[1] = pinfo.item3_num * num;
            item[2] = pinfo.item3_rev_id;
            itemList.Add(item);
        }

        if (pinfo.item4_id > 0)
        {
            int[] item = new int[3];
            item[0] = pinfo.item4_id;
            item[1] = pinfo.item4_num * num;
            item[2] = pinfo.item4_rev_id;
            itemList.Add(item);
        }

        if (pinfo.item5_id > 0)
        {
            int[] item = new int[3];
            item[0] = pinfo.item5_id;
            item[1] = pinfo.item5_num * num;
            item[2] = pinfo.item5_rev_id;
            itemList.Add(item);
        }

        if (pinfo.item6_id > 0)
        {
            int[] item = new int[3];
            item[0] = pinfo.item6_id;
            item[1] = pinfo.item6_num * num;
            item[2] = pinfo.item6_rev_id;
            itemList.Add(item);
        }
    }
}
