/*
 * Runs a weapon part upgrade on the client: it reads string parameters, finds the player's weapon
 * and the part upgrade row for the next level, and charges gold or diamonds on the player's money
 * record. It then either completes the upgrade at once through WeaponComponentUpgradeCompletet or
 * starts a timed upgrade with WeaponPartUpgradeManager. Each exit builds a JsonData result with an
 * "ec" code and passes it to DataManager.handleData with the caller's callback. On success the
 * result also carries a "sync" map naming the changed table row: money for the request and the
 * weapon for the completion.
 */
using LitJson;
using Outset;
using System;
using System.Collections.Generic;

public class WeaponComponentUpgradeService
{
    private static WeaponComponentUpgradeService _instance;

    public WeaponComponentUpgradeService() { }

    /// <summary>
    /// Created lazily on first read; the service reaches WeaponComponentUpgradeCompletet through
    /// this property.
    /// </summary>
    public static WeaponComponentUpgradeService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WeaponComponentUpgradeService();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Expects string values under "pid", "id", "part" and "CostType", plus "NeedJewel" for cost
    /// types 2 and 3; the wait view shown first is hidden by the exits below that call
    /// HideWaitView.
    /// </summary>
    public void WeaponComponentUpgrade(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        HudManager.Instance.WaitViewIsShow();
        JsonData result = new JsonData();

        string pid = string.Empty;
        // TryGetValue writes null into the out variable when a key is absent, replacing the
        // empty-string default, so the check below has to catch both null and empty.
        requestParam.TryGetValue("pid", out pid);
        string id = string.Empty;
        requestParam.TryGetValue("id", out id);
        string part = string.Empty;
        requestParam.TryGetValue("part", out part);
        string costType = string.Empty;
        requestParam.TryGetValue("CostType", out costType);

        if (string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(part) || string.IsNullOrEmpty(costType))
        {
            result["ec"] = Constant.Code.DATA_WRONG;
            DataManager.Instance.handleData(result, true, false, succ);
            HudManager.Instance.HideWaitView();
            return;
        }

        // Convert.ToInt32 throws on non-numeric text, and nothing here catches it.
        int playerId = Convert.ToInt32(pid);
        int entityId = Convert.ToInt32(id);
        int partType = Convert.ToInt32(part);
        int Type = Convert.ToInt32(costType);

        // Loads the player's weapon row; a null result is rejected only after the part lookup, at
        // the money check.
        T_PlayerWeapon weaponEnt = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", "id", entityId);

        int weaponPatID = 0;

        if (weaponEnt != null)
        {
            // Builds the part row id from the weapon id, the part slot and the next level (the
            // stored level plus one). For example, weapon 12, part 2 at ammo level 3 gives 1200 +
            // 20 + 3 + 1 = 1224. A part outside 0–5, or a missing weapon, leaves the id at 0.
            switch (partType)
            {
                case 0:
                    weaponPatID = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvCrit + 1;
                    break;
                case 1:
                    weaponPatID = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvRof + 1;
                    break;
                case 2:
                    weaponPatID = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvAmmo + 1;
                    break;
                case 3:
                    weaponPatID = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvPrecise + 1;
                    break;
                case 4:
                    weaponPatID = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvPenetrate + 1;
                    break;
                case 5:
                    weaponPatID = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvRecoil + 1;
                    break;
            }
        }

        WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetInfoWithCondition("WeaponPartInfo", "id", weaponPatID);

        if (wpi == null)
        {
            result["ec"] = Constant.Code.USER_WEAPON_NOT_EXIT;
            DataManager.Instance.handleData(result, true, false, succ);
            HudManager.Instance.HideWaitView();
            return;
        }

        // The row for the next level is rejected once its Level reaches 6.
        if (wpi.Level >= 6)
        {
            result["ec"] = Constant.Code.Max_Level_Can_Not_Upgrade;
            DataManager.Instance.handleData(result, true, false, succ);
            HudManager.Instance.HideWaitView();
            return;
        }

        T_PlayerMoney moneyEnt = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", playerId);

        if (moneyEnt == null || weaponEnt == null)
        {
            result["ec"] = Constant.Code.USER_WEAPON_NOT_EXIT;
            DataManager.Instance.handleData(result, true, false, succ);
            HudManager.Instance.HideWaitView();
            return;
        }

        WeaponData data;
        // Looks up the in-memory weapon for this entity; data stays null if the dictionary has no
        // entry.
        StorageManager.Instance.weaponDict.TryGetValue(entityId, out data);
        // Cost type 0 charges gold, 1 charges diamonds at the row's price, and 2 and 3 charge the
        // client-supplied "NeedJewel" diamonds.
        if (Type == 0)
        {
            // The cost is subtracted before the check, so a balance equal to the cost passes and
            // leaves zero.
            moneyEnt.Gold = moneyEnt.Gold - wpi.cost_gold;

            if (moneyEnt.Gold < 0)
            {
                result["ec"] = Constant.Code.NO_GOLD_CANNOT_UPGRADE;
                DataManager.Instance.handleData(result, true, false, succ);
                HudManager.Instance.HideWaitView();
                return;
            }

            if (data != null)
            {
                // A row with no upgrade time completes right away; its result goes to an empty
                // callback, so only this method's result reaches the caller.
                if (wpi.time <= 0)
                {
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    dict.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                    dict.Add("id", id);
                    dict.Add("part", part);
                    Instance.WeaponComponentUpgradeCompletet(requestParam, delegate (JsonData re)
                    {
                    });
                }
                else
                {
                    // A positive time hands the upgrade to the manager as a timed upgrade for this
                    // weapon entity and part slot.
                    WeaponPartUpgradeManager.Instance.Upgrade(entityId, partType, 0, delegate
                    {
                    });
                }
            }
            else
            {
                result["ec"] = Constant.Code.USER_WEAPON_NOT_EXIT;
                DataManager.Instance.handleData(result, true, false, succ);
                HudManager.Instance.HideWaitView();
                return;
            }
        }
        else if (Type == 1)
        {
            moneyEnt.Diamond = moneyEnt.Diamond - wpi.cost_gem;

            if (moneyEnt.Diamond < 0)
            {
                result["ec"] = Constant.Code.NO_DIAMOND_CANNOT_UPGRADE;
                DataManager.Instance.handleData(result, true, false, succ);
                HudManager.Instance.HideWaitView();
                return;
            }

            if (data != null)
            {
                if (wpi.time <= 0)
                {
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    dict.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                    dict.Add("id", id);
                    dict.Add("part", part);
                    Instance.WeaponComponentUpgradeCompletet(requestParam, delegate (JsonData re)
                    {
                    });
                }
                else
                {
                    WeaponPartUpgradeManager.Instance.Upgrade(entityId, partType, 0, delegate
                    {
                    });
                }
            }
            else
            {
                result["ec"] = Constant.Code.USER_WEAPON_NOT_EXIT;
                DataManager.Instance.handleData(result, true, false, succ);
                return;
            }
        }
        else if (Type == 2)
        {
            // Marks the part row complete first and then charges the jewel count. If "NeedJewel"
            // is absent, Convert.ToInt32 of null yields 0 and no diamonds are taken. No balance
            // check runs on this branch.
            WeaponPartUpgradeManager.Instance.SetCompleteUpgrade(wpi.id);
            string jewel = string.Empty;
            requestParam.TryGetValue("NeedJewel", out jewel);
            int needDimond = Convert.ToInt32(jewel);

            moneyEnt.Diamond = moneyEnt.Diamond - needDimond;

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            dict.Add("id", id);
            dict.Add("part", part);
            if(wpi.time<=0)
            {
                Instance.WeaponComponentUpgradeCompletet(requestParam, delegate (JsonData re)
                {
                });
            }
            else
            {
                WeaponPartUpgradeManager.Instance.Upgrade(entityId, partType, 0, delegate
                {
                });
            }
            
        }
        else if (Type == 3)
        {
            // Cost type 3 always completes immediately, whatever the row's upgrade time.
            WeaponPartUpgradeManager.Instance.SetCompleteUpgrade(wpi.id);
            string jewel = string.Empty;
            requestParam.TryGetValue("NeedJewel", out jewel);
            int needDimond = Convert.ToInt32(jewel);

            moneyEnt.Diamond = moneyEnt.Diamond - needDimond;

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            dict.Add("id", id);
            dict.Add("part", part);

            Instance.WeaponComponentUpgradeCompletet(requestParam, delegate (JsonData re)
            {
            });
        }

        // Reached by every branch that did not return early, including a cost type outside 0–3,
        // which charges nothing and starts no upgrade. The result takes the shape {"ec": OK,
        // "sync": {"update": [{"tbl": player_money, "data": money row text}]}}.
        JsonData syncMap = new JsonData();

        JsonData updateList = new JsonData();

        JsonData moneyEntity = new JsonData();

        JsonData entityData = new JsonData();
        entityData["tbl"] = Constant.tbl_player_money;
        entityData["data"] = moneyEnt.ToString();

        updateList.Add(entityData);

        syncMap["update"] = updateList;

        result["sync"] = syncMap;
        result["ec"] = Constant.Code.OK;

        // Adds one to the daily part-upgrade task count, and its callback raises the daily task
        // red-dot UI event. This runs before the result is handed back.
        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.WEAPON_COMPONENT_UPGRADE_TIMES_DAILY, 1, jason =>{ EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red); });

        DataManager.Instance.handleData(result, true, false, succ);
        HudManager.Instance.HideWaitView();
    }

    /// <summary>
    /// Completes one level of a part. It expects "pid", "id" and "part", but unlike the request it
    /// needs no cost type and does not show the wait view itself.
    /// </summary>
    public void WeaponComponentUpgradeCompletet(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        JsonData result = new JsonData();

        string pid = string.Empty;
        requestParam.TryGetValue("pid", out pid);
        string id = string.Empty;
        requestParam.TryGetValue("id", out id);
        string part = string.Empty;
        requestParam.TryGetValue("part", out part);

        if (string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(part))
        {
            result["ec"] = Constant.Code.DATA_WRONG;
            DataManager.Instance.handleData(result, true, false, succ);
            HudManager.Instance.HideWaitView();
            return;
        }

        int playerId = Convert.ToInt32(pid);
        int entityId = Convert.ToInt32(id);
        int partType = Convert.ToInt32(part);

        T_PlayerWeapon weaponEnt = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", "id", entityId);

        if (weaponEnt == null)
        {
            result["ec"] = Constant.Code.USER_WEAPON_NOT_EXIT;
            DataManager.Instance.handleData(result, true, false, succ);
            HudManager.Instance.HideWaitView();
            return;
        }

        int curLevel = 0;
        int componentUpgradeId = 0;

        // Raises the part's stored level by one on the loaded record and rebuilds the row id from
        // the new level. This gives the same id the request computed before the raise: ammo level
        // 3 becomes 4, and weapon 12 gives 1200 + 20 + 4 = 1224. A part outside 0–5 leaves both
        // the level and the id at 0.
        if (weaponEnt != null)
        {
            switch (partType)
            {
                case 0:
                    weaponEnt.lvCrit = weaponEnt.lvCrit + 1;
                    curLevel = weaponEnt.lvCrit;
                    componentUpgradeId = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvCrit;
                    break;
                case 1:
                    weaponEnt.lvRof = weaponEnt.lvRof + 1;
                    curLevel = weaponEnt.lvRof;
                    componentUpgradeId = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvRof;
                    break;
                case 2:
                    weaponEnt.lvAmmo = weaponEnt.lvAmmo + 1;
                    curLevel = weaponEnt.lvAmmo;
                    componentUpgradeId = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvAmmo;
                    break;
                case 3:
                    weaponEnt.lvPrecise = weaponEnt.lvPrecise + 1;
                    curLevel = weaponEnt.lvPrecise;
                    componentUpgradeId = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvPrecise;
                    break;
                case 4:
                    weaponEnt.lvPenetrate = weaponEnt.lvPenetrate + 1;
                    curLevel = weaponEnt.lvPenetrate;
                    componentUpgradeId = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvPenetrate;
                    break;
                case 5:
                    weaponEnt.lvRecoil = weaponEnt.lvRecoil + 1;
                    curLevel = weaponEnt.lvRecoil;
                    componentUpgradeId = (weaponEnt.weaponId * 100) + (partType * 10) + weaponEnt.lvRecoil;
                    break;
            }
        }

        // Runs before the level cap check, so the manager is told the row is complete even when
        // the check below then rejects it.
        WeaponPartUpgradeManager.Instance.SetCompleteUpgrade(componentUpgradeId);

        // Checks the level after the raise. A part stored at 6 becomes 7 and is answered with the
        // max-level code, and no weapon row is added to sync.
        if (curLevel >= 7)
        {
            result["ec"] = Constant.Code.Max_Level_Can_Not_Upgrade;
            DataManager.Instance.handleData(result, true, false, succ);
            HudManager.Instance.HideWaitView();
            return;
        }

        JsonData syncMap = new JsonData();

        JsonData updateList = new JsonData();

        JsonData moneyEnty = new JsonData();
        // The sync entry names the player weapon table and carries the record's text, holding the
        // raised level.
        moneyEnty["tbl"] = Constant.tbl_player_weapon;
        moneyEnty["data"] = weaponEnt.ToString();

        updateList.Add(moneyEnty);

        syncMap["update"] = updateList;

        result["sync"] = syncMap;
        result["ec"] = Constant.Code.OK;

        DataManager.Instance.handleData(result, true, false, succ);
        HudManager.Instance.HideWaitView();
    }

}
