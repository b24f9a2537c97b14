/*
 * Equips or unequips a consumable item in one of three slots: MAIN_WEAPON, SEC_WEAPON or
 * LAST_WEAPON. The slots map to player_force's Primaryskill, Secondaryskill and TertiarySkill.
 * ChangeSkill checks the parameters and loads the item to equip and the item currently in that
 * slot, then updates the slot field and the items' Equiped markers. The player_force row, the
 * target item and any displaced item are sent back as "update" entries in "sync".
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Outset;
using FrameWork;
using System;
using LitJson;

public class ChangeItmeSkillService
{
    /// <summary>
    /// Created lazily on the first read of Instance and reused by every call after that.
    /// </summary>
    private static ChangeItmeSkillService _instance;

    public static ChangeItmeSkillService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChangeItmeSkillService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 兵种的道具和技能的修改
    /// </summary>
    /// <param name="requestParam"></param>
    /// <param name="succ"></param>
    public void ChangeSkill(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        string equiped = string.Empty;
        requestParam.TryGetValue("equiped", out equiped);
        string id = string.Empty;
        requestParam.TryGetValue("id", out id);
        string pid = string.Empty;
        requestParam.TryGetValue("pid", out pid);
        string count = string.Empty;
        requestParam.TryGetValue("equipedCount", out count);
        JsonData jd = new JsonData();
        // All four parameters are required; int.Parse below throws instead of returning DATA_ERROR
        // when a value is not numeric.
        if (string.IsNullOrEmpty(equiped) || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(count))
        {
            jd["ec"] = ErrorCode.DATA_ERROR;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        int who = int.Parse(pid);
        int playerid = int.Parse(pid);
        int playerConsumableId = int.Parse(id);
        int equipKey = int.Parse(equiped);
        int cnt = int.Parse(count);

        // equiped must name one of the three slots; any other value is rejected before any lookup.
        if (equipKey != ConstValue.MAIN_WEAPON &&
            equipKey != ConstValue.SEC_WEAPON &&
            equipKey != ConstValue.LAST_WEAPON)
        {
            jd["ec"] = ErrorCode.DATA_ERROR;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }

        T_PlayerForce playerForce = DAO<T_PlayerForce>.GetInfoWithCondition("player_force", new object[] { "player_id", playerid });

        int originalprimarySkill = 0;

        T_PlayerConsumable wantToEquip = null;//要装备的
        T_PlayerConsumable originSkill = null;//装备之前的道具


        // The item to equip is found by its prop_id, and the slot's current occupant by the slot
        // key stored in its equiped column.
        wantToEquip = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "prop_id", playerConsumableId });

        originSkill = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "equiped", equipKey });


        if (wantToEquip == null)//param error
        {
            jd["ec"] = ErrorCode.DATA_ERROR;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }

        // An item already in a different slot is refused; equipping it again in the same slot is
        // allowed.
        if (wantToEquip.Equiped > 0 && wantToEquip.Equiped != equipKey)
        {
            jd["ec"] = ErrorCode.SKILL_HAS_EQUIP;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }

        // Example: cnt 3 with Count 2 fails with SKILL_NOT_ENOUGH, while cnt 0 always passes and
        // means unequip.
        if (cnt > wantToEquip.Count)
        {
            jd["ec"] = ErrorCode.SKILL_NOT_ENOUGH;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }

        // A non-zero cnt equips the item; the previous occupant's prop id is kept so it can be
        // released after the updates are built.
        if (cnt != 0)//装备道具
        {
            wantToEquip.Equiped = equipKey;
            //上次装备的装备
            if (originSkill == null)
            {
                originalprimarySkill = 0;
            }
            else
            {
                originalprimarySkill = originSkill.Prop_id;
            }

            if (equipKey == ConstValue.MAIN_WEAPON)
            {
                playerForce.Primaryskill = wantToEquip.Prop_id;
            }
            else if (equipKey == ConstValue.SEC_WEAPON)
            {
                playerForce.Secondaryskill = wantToEquip.Prop_id;
            }
            else
            {
                playerForce.TertiarySkill = wantToEquip.Prop_id;
            }
        }
        else
        {
            // Unequipping clears both markers on the item and sets the slot field to 0;
            // originalprimarySkill stays 0, so no previous item is released.
            wantToEquip.EquipedCount = 0;
            wantToEquip.Equiped = 0;
            if (equipKey == ConstValue.MAIN_WEAPON)//脱下装备
            {
                playerForce.Primaryskill = 0;
            }
            else if (equipKey == ConstValue.SEC_WEAPON)
            {
                playerForce.Secondaryskill = 0;
            }
            else
            {
                playerForce.TertiarySkill = 0;
            }
        }

        jd["ec"] = ErrorCode.OK;

        JsonData updateData = new JsonData();

        {
            JsonData userPlayerForceData = new JsonData();
            userPlayerForceData["tbl"] = Constant.tbl_player_force;
            userPlayerForceData["data"] = playerForce.ToString();
            updateData.Add(userPlayerForceData);

            JsonData wantToEquipConsumbaleData = new JsonData();
            wantToEquipConsumbaleData["tbl"] = Constant.tbl_player_consumable;
            wantToEquipConsumbaleData["data"] = wantToEquip.ToString();
            updateData.Add(wantToEquipConsumbaleData);

            // The old item is released only if one existed and it is a different prop from the
            // item being equipped; re-equipping the same item leaves it alone.
            if (originalprimarySkill != 0 && originalprimarySkill != wantToEquip.Prop_id)
            {
                //把原来装备的道具脱下来
                originSkill = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "prop_id", originalprimarySkill });
                if (originSkill != null)
                {
                    originSkill.Equiped = 0;
                    originSkill.EquipedCount = 0;
                    JsonData originSkillData = new JsonData();
                    originSkillData["tbl"] = Constant.tbl_player_consumable;
                    originSkillData["data"] = originSkill.ToString();
                    updateData.Add(originSkillData);
                }
            }

            JsonData syncDataJd = new JsonData();
            syncDataJd["update"] = updateData;
            jd["sync"] = syncDataJd;
            DataManager.Instance.handleData(jd, true, false, succ);
        }
    }

}
