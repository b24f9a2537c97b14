/*
 * Swaps the player's primary and secondary loadout. ChangeType 0 swaps weapons; any other value
 * swaps skills. The current ids come from the cached UserRoleManager srvData, not from
 * player_force. Each swapped item's row gets Equiped 1 for primary and 2 for secondary, and the
 * changed rows plus player_force are returned as "update" entries in "sync".
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Outset;
using FrameWork;
using System;
using LitJson;

public class ChangePrimaryToSecondary
{
    /// <summary>
    /// Created lazily on the first read of Instance and reused by every call after that.
    /// </summary>
    private static ChangePrimaryToSecondary _instance;

    public static ChangePrimaryToSecondary Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChangePrimaryToSecondary();
            }
            return _instance;
        }
    }


    public void ChangePrimaryAndSecondary(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        string ChangeType = string.Empty;
        requestParam.TryGetValue("ChangeType", out  ChangeType);

        string who = string.Empty;
        requestParam.TryGetValue("pid", out who);
        JsonData jd = new JsonData();
        JsonData updateData = new JsonData();
        // Only emptiness is checked; int.Parse below throws on non-numeric text.
        if (string.IsNullOrEmpty(ChangeType) || string.IsNullOrEmpty(who))
        {
            jd["ec"] = ErrorCode.DATA_ERROR;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        int playerid = int.Parse(who);
        int changetype = int.Parse(ChangeType);

        T_PlayerForce playerForce = DAO<T_PlayerForce>.GetInfoWithCondition("player_force", new object[] { "player_id", playerid });

        if (changetype == 0)
        {
            int oldMainWeaponId = 0;
            int oldSubWeaponId = 0; ;
            // The ids come from client-side role data, so the swap reflects that cached state
            // rather than a fresh player_force read.
            oldMainWeaponId = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary;
            oldSubWeaponId = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondary;

            T_PlayerWeapon primaryWeapon = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", oldMainWeaponId });
            T_PlayerWeapon subWeapon = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", oldSubWeaponId });
            // Each weapon row that exists has its equiped marker flipped and is added to updates;
            // a missing row is simply skipped.
            if(primaryWeapon!=null&&subWeapon!=null)
            {
                primaryWeapon.equiped = 2;  //主武器变为副武器
                subWeapon.equiped = 1;      //副武器变为主武器

                JsonData primaryWeaponTosubData = new JsonData();
                primaryWeaponTosubData["tbl"] = Constant.tbl_player_weapon;
                primaryWeaponTosubData["data"] = primaryWeapon.ToString();
                updateData.Add(primaryWeaponTosubData);

                JsonData subTomainWeaponData = new JsonData();
                subTomainWeaponData["tbl"] = Constant.tbl_player_weapon;
                subTomainWeaponData["data"] = subWeapon.ToString();
                updateData.Add(subTomainWeaponData); 
            }
            else if(primaryWeapon == null && subWeapon != null )
            {
                subWeapon.equiped = 1;    

                JsonData subTomainWeaponData = new JsonData();
                subTomainWeaponData["tbl"] = Constant.tbl_player_weapon;
                subTomainWeaponData["data"] = subWeapon.ToString();
                updateData.Add(subTomainWeaponData);
            }
            else if ( primaryWeapon != null && subWeapon == null)
            {
                primaryWeapon.equiped = 2;  //主武器变为副武器
                JsonData primaryWeaponTosubData = new JsonData();
                primaryWeaponTosubData["tbl"] = Constant.tbl_player_weapon;
                primaryWeaponTosubData["data"] = primaryWeapon.ToString();
                updateData.Add(primaryWeaponTosubData);
            }

            // The weapon ids are swapped on player_force in every case, even when one or both
            // weapon rows were not found.
            playerForce.PrimaryWeapon = oldSubWeaponId;
            playerForce.SecondaryWeapon = oldMainWeaponId;

            JsonData playerforceData = new JsonData();
            playerforceData["tbl"] = Constant.tbl_player_force;
            playerforceData["data"] = playerForce.ToString();
            updateData.Add(playerforceData);
        }
        else
        {
            //修改技能
            int oldPrimaryskillId = 0;
            int oldsecondarySkllId = 0; ;
            oldPrimaryskillId = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill;
            oldsecondarySkllId = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill;
            T_PlayerConsumable primarySkill = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "prop_id", oldPrimaryskillId });
            T_PlayerConsumable secondarySkll = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "prop_id", oldsecondarySkllId });
                
            // Unlike the weapon branch, the skill ids on player_force are set from the rows found.
            // A missing side becomes 0: for example, with only the secondary skill present it
            // moves to primary and secondary becomes 0.
            if (primarySkill != null && secondarySkll != null)
            {
                primarySkill.Equiped = 2;  //主技能变为副技能
                secondarySkll.Equiped = 1;      //副技能变为主技能

                playerForce.Primaryskill = secondarySkll.Prop_id;
                playerForce.Secondaryskill = primarySkill.Prop_id;

                JsonData primaryskillTosubData = new JsonData();
                primaryskillTosubData["tbl"] = Constant.tbl_player_consumable;
                primaryskillTosubData["data"] = primarySkill.ToString();
                updateData.Add(primaryskillTosubData);

                JsonData subTomainskillData = new JsonData();
                subTomainskillData["tbl"] = Constant.tbl_player_consumable;
                subTomainskillData["data"] = secondarySkll.ToString();
                updateData.Add(subTomainskillData);
            }
            else if ( secondarySkll != null
                && primarySkill == null)
            {
                // When the old primary skill is missing, the old secondary becomes primary and the
                // secondary slot is cleared.
                playerForce.Primaryskill = secondarySkll.Prop_id;
                playerForce.Secondaryskill = 0;

                secondarySkll.Equiped = 1;  

                JsonData subTomainskillData = new JsonData();
                subTomainskillData["tbl"] = Constant.tbl_player_consumable;
                subTomainskillData["data"] = secondarySkll.ToString();
                updateData.Add(subTomainskillData); 
            }
            else if (primarySkill != null
                && secondarySkll == null )
            {
                // When the old secondary skill is missing, the old primary becomes secondary and
                // the primary slot is cleared.
                playerForce.Secondaryskill = primarySkill.Prop_id;
                playerForce.Primaryskill = 0;

                primarySkill.Equiped = 2;  //主技能变为副技能

                JsonData primaryskillTosubData = new JsonData();
                primaryskillTosubData["tbl"] = Constant.tbl_player_consumable;
                primaryskillTosubData["data"] = primarySkill.ToString();
                updateData.Add(primaryskillTosubData);
            }

            // If neither skill row exists, no branch runs and player_force is sent back with its
            // skill fields unchanged.
            JsonData playerforceData = new JsonData();
            playerforceData["tbl"] = Constant.tbl_player_force;
            playerforceData["data"] = playerForce.ToString();
            updateData.Add(playerforceData);

        }

        // player_force is always the last entry in the update list, after any item rows.
        JsonData syncData = new JsonData();
        jd["ec"] = ErrorCode.OK;
        syncData["update"] = updateData;
        jd["sync"] = syncData;
        DataManager.Instance.handleData(jd, true, false, succ);
    }

}
