/*
 * Equips a new primary or secondary weapon for a player. "type" chooses the change, "who" must be
 * 0 for player_force to be loaded, "id" is the player_weapon row to equip and "pid" is the player.
 * The chosen weapon's row must exist and be unequipped. It gets equiped 1, its id goes into
 * PrimaryWeapon or SecondaryWeapon, and the weapon it replaces gets equiped 0. The updates go back
 * in "sync" in this order: player_force, then the new weapon, then the old one.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Outset;
using FrameWork;
using System;
using LitJson;

public class ChangeWeaponService
{
    /// <summary>
    /// Created lazily on the first read of Instance and reused by every call after that.
    /// </summary>
    private static ChangeWeaponService _instance;

    public static ChangeWeaponService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChangeWeaponService();
            }
            return _instance;
        }
    }


    public void changeWeapon(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {

        string type = string.Empty;
        requestParam.TryGetValue("type", out type);
        string who = string.Empty;
        requestParam.TryGetValue("who", out who);
        string id = string.Empty;
        requestParam.TryGetValue("id", out id);
        string pid = string.Empty;
        requestParam.TryGetValue("pid", out pid);
        JsonData jd = new JsonData();
        // All four parameters are required; int.Parse throws on non-numeric values instead of
        // returning DATA_ERROR.
        if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(who) || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid))
        {
            jd["ec"] = ErrorCode.DATA_ERROR;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        int playerweapon_id = int.Parse(who);
        int playerid = int.Parse(pid);
        int weaponId = int.Parse(id);
        int achirement = int.Parse(type);

        // Only the two ChangeItemType cases are handled; any other type returns DATA_ERROR without
        // changing anything.
        switch (achirement)
        {
            case (int)ChangeItemType.ChangeItemWeapon://更换了武器
            case (int)ChangeItemType.ChangeItemWeaponCommon:
                int oldWeaponId = 0;
                int oldSubSkill = 0;

                T_PlayerWeapon newWeapon = null;
                T_PlayerWeapon newSubWeapon = null;
                JsonData updateData = new JsonData();

                // When who is not 0, player_force is not loaded or updated, and no new weapon row
                // is looked up.
                if (playerweapon_id == 0)//主武器
                {
                    T_PlayerForce playerForce = DAO<T_PlayerForce>.GetInfoWithCondition("player_force", new object[] { "player_id", playerid });
                    if (playerForce == null)
                    {
                        jd["ec"] = ErrorCode.USER_NOT_FOUND;
                        DataManager.Instance.handleData(jd, true, false, succ);
                        return;
                    }
                    if (achirement == (int)ChangeItemType.ChangeItemWeapon)
                    {
                        newWeapon = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", weaponId });

                        // A weapon that is already equipped in any slot is refused, so one weapon
                        // cannot fill both slots.
                        if (newWeapon == null || newWeapon.equiped > 0)
                        {
                            jd["ec"] = ErrorCode.DATA_ERROR;
                            DataManager.Instance.handleData(jd, true, false, succ);
                            return;
                        }

                        // The previous primary id is kept before the overwrite so its row can be
                        // unequipped below.
                        oldWeaponId = playerForce.PrimaryWeapon;
                        newWeapon.equiped = 1;

                        playerForce.PrimaryWeapon = weaponId;
                    }
                    else if (achirement == 2)
                    {
                        //修改副武器
                        newSubWeapon = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", weaponId });

                        if (newSubWeapon == null || newSubWeapon.equiped > 0)
                        {
                            jd["ec"] = ErrorCode.DATA_ERROR;
                            DataManager.Instance.handleData(jd, true, false, succ);
                            return;
                        }

                        // The previous secondary id is kept here, under the name oldSubSkill, for
                        // the same purpose.
                        oldSubSkill = playerForce.SecondaryWeapon;
                        newSubWeapon.equiped = 1;

                        playerForce.SecondaryWeapon = weaponId;
                    }
                    JsonData userPlayerForceData = new JsonData();
                    userPlayerForceData["tbl"] = Constant.tbl_player_force;
                    userPlayerForceData["data"] = playerForce.ToString();
                    updateData.Add(userPlayerForceData);
                }

                jd["ec"] = ErrorCode.OK;
                JsonData syncData = new JsonData();
                // newWeapon is reused here to hold the old primary weapon after the new one has
                // been added to updates.
                if (achirement == (int)ChangeItemType.ChangeItemWeapon && newWeapon != null)
                {

                    JsonData wantToEquipWeaponData = new JsonData();
                    wantToEquipWeaponData["tbl"] = Constant.tbl_player_weapon;
                    wantToEquipWeaponData["data"] = newWeapon.ToString();
                    updateData.Add(wantToEquipWeaponData);

                    newWeapon = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", oldWeaponId });

                    // If the old primary was not found, for example because the slot held id 0,
                    // the blank object is not added to updates.
                    if (newWeapon == null)
                    {
                        newWeapon = new T_PlayerWeapon();
                    }
                    else
                    {
                        newWeapon.equiped = 0;
                        JsonData unEquipWeaponData = new JsonData();
                        unEquipWeaponData["tbl"] = Constant.tbl_player_weapon;
                        unEquipWeaponData["data"] = newWeapon.ToString();
                        updateData.Add(unEquipWeaponData);
                    }


                }
                else if (achirement == 2)
                {
                    JsonData wantToEquipSubWeaponData = new JsonData();
                    wantToEquipSubWeaponData["tbl"] = Constant.tbl_player_weapon;
                    wantToEquipSubWeaponData["data"] = newSubWeapon.ToString();
                    updateData.Add(wantToEquipSubWeaponData);

                    // In the secondary case a missing old weapon still produces a blank
                    // T_PlayerWeapon with equiped 0, and that object is added to updates.
                    newWeapon = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", oldSubSkill });

                    if (newWeapon == null)
                    {
                        newWeapon = new T_PlayerWeapon();
                    }
                    newWeapon.equiped = 0;
                    JsonData unEquipSubWeaponData = new JsonData();
                    unEquipSubWeaponData["tbl"] = Constant.tbl_player_weapon;
                    unEquipSubWeaponData["data"] = newWeapon.ToString();
                    updateData.Add(unEquipSubWeaponData);
                }

                syncData["update"] = updateData;
                jd["sync"] = syncData;
                DataManager.Instance.handleData(jd, true, false, succ);
                break;
            // Reached for any type not listed above.
            default:
                jd["ec"] = ErrorCode.DATA_ERROR;
                DataManager.Instance.handleData(jd, true, false, succ);
                break;
        }


    }

}
