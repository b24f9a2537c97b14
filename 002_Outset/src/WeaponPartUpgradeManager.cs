/*
 * Tracks weapon part upgrades that are running, each as a PartUpgradeItem, and advances them each
 * frame once Init hooks Update into GameRoot. Upgrade works out the next part level from the
 * player's weapon row and queues an item for that level's WeaponPartInfo. InitUpgradeTime rebuilds
 * the queue at startup from part ids that still have a time in TimeManager. The query methods
 * count items whose remaining time is zero or less, and GetLeveupWeaponId chooses a weapon with
 * such a finished part. Part ids encode weapon id times 100, plus part type times 10, plus the
 * level.
 */
using System.Collections.Generic;
using UnityEngine;
using Outset;
using System;

//武器配件升级管理
public class WeaponPartUpgradeManager : FrameWork.Singleton<WeaponPartUpgradeManager>
{
    public List<PartUpgradeItem> PartUpgradeItemList = new List<PartUpgradeItem>();

    /// <summary>
    /// Returns a count, not a flag: the number of queued items whose remaining time has reached
    /// zero or gone below it.
    /// </summary>
    public int IsHaveLevelUp
    {
        get
        {
            int count = 0;
            for (int i = 0; i < PartUpgradeItemList.Count; i++)
            {
                if (PartUpgradeItemList[i].CureentTime() <= 0)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// 该武器是否有配件升级完
    /// </summary>
    /// <param name="weaponID"></param>
    /// <returns></returns>
    public int IsHaveLevelUpForOneWeapon(int weaponID)
    {
        int count = 0;
        for (int i = 0; i < PartUpgradeItemList.Count; i++)
        {
            // Same count as IsHaveLevelUp, limited to the parts of one weapon.
            if (PartUpgradeItemList[i].CureentTime() <= 0 && PartUpgradeItemList[i].weaponPartInfo.weapon_id == weaponID)
            {
                count++;
            }
        }
        return count;
    }

    public int GetLeveupWeaponId()
    {
        // Defaults to the primary weapon, and keeps it when no part has finished.
        int weaponId = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary;
        for (int i = 0; i < PartUpgradeItemList.Count; i++)
        {

            // Dividing the part id by 100 removes the type and level digits and leaves the weapon
            // id. A finished part of the primary weapon ends the search and wins. Otherwise the
            // weapon of the last finished part found is kept.
            if (PartUpgradeItemList[i].weaponPartInfo.id / 100 == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary)
            {
                if (PartUpgradeItemList[i].CureentTime() <= 0)
                {
                    weaponId = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary;
                    break;
                }
            }
            else
            {

                if (PartUpgradeItemList[i].CureentTime() <= 0)
                {
                    weaponId = PartUpgradeItemList[i].weaponPartInfo.id / 100;
                }
            }
        }
        return weaponId;
    }

    public void Init()
    {
        // Each call adds one more subscription, so Init should run once, or Update will run more
        // than once per frame.
        GameRoot.Instance.onUpdate += Update;
    }

    /// <summary>
    /// 初始化升级时间
    /// </summary>
    public void InitUpgradeTime()
    {
        List<Outset.WeaponPartInfo> weaponpartinfos = DAO<Outset.WeaponPartInfo>.GetAllInfos("WeaponPartInfo");
        for (int i = 0; i < weaponpartinfos.Count; i++)
        {
            // A zero time marks a part with no pending upgrade, so only parts that still have a
            // timer are queued again.
            if (FrameWork.Singleton<TimeManager>.Instance.GetTime(weaponpartinfos[i].id) == 0)
                continue;
            // Items rebuilt at startup get an empty callback, so nothing is notified when they
            // finish.
            Upgrade(weaponpartinfos[i].weapon_id, weaponpartinfos[i].type, weaponpartinfos[i].cost_type, () => { });
        }
    }

    /// <summary>
    /// 武器配件升级
    /// </summary>
    /// <param name="WeaponId">武器ID</param>
    /// <param name="partId">配件类型</param>
    /// <param name="CostType">消耗类型</param>
    /// <param name="Callback">完成委托</param>
    public void Upgrade(int WeaponId, int partId, int CostType, Action Callback)
    {
        UpdgradeDelay(WeaponId, partId, CostType, Callback);
    }

    /// <summary>
    ///  升级延时调用
    /// </summary>
    /// <param name="WeaponId"></param>
    /// <param name="partId"></param>
    /// <param name="CostType"></param>
    /// <param name="Callback"></param>
    private void UpdgradeDelay(int WeaponId, int partId, int CostType, Action Callback)
    {
        // Stays 0 when the player does not own the weapon or the part type is not 0 to 5. The
        // lookup below then uses id 0.
        int currentLevel = 0;
        var ownweaponData = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", WeaponId });
        //根据武器和配件类型找到 配件的下一等级
        if (ownweaponData != null)
        {
            switch (partId)
            {
                case 0:
                    // Example: weapon 12, part type 0, lvCrit 4 gives 12*100 + 0*10 + 4 + 1 =
                    // 1205, the id of the next crit level.
                    currentLevel = ownweaponData.weaponId * 100 + partId * 10 + ownweaponData.lvCrit + 1;
                    break;
                case 1:
                    currentLevel = ownweaponData.weaponId * 100 + partId * 10 + ownweaponData.lvRof + 1;
                    break;
                case 2:
                    currentLevel = ownweaponData.weaponId * 100 + partId * 10 + ownweaponData.lvAmmo + 1;
                    break;
                case 3:
                    currentLevel = ownweaponData.weaponId * 100 + partId * 10 + ownweaponData.lvPrecise + 1;
                    break;
                case 4:
                    currentLevel = ownweaponData.weaponId * 100 + partId * 10 + ownweaponData.lvPenetrate + 1;
                    break;
                case 5:
                    currentLevel = ownweaponData.weaponId * 100 + partId * 10 + ownweaponData.lvRecoil + 1;
                    break;
            }
        }

        // A missing row means there is no next level to upgrade to.
        Outset.WeaponPartInfo weaponpartinfo = DAO<Outset.WeaponPartInfo>.GetById(currentLevel);

        if (weaponpartinfo != null)
        {
            PartUpgradeItem partuitem = new PartUpgradeItem();
            partuitem.Init(weaponpartinfo, Callback);
            PartUpgradeItemList.Add(partuitem);
        }
        else
        {
            // With no next level, the timer for that id is set to zero. This stops InitUpgradeTime
            // from queueing it again.
            FrameWork.Singleton<TimeManager>.Instance.SetTime(currentLevel, 0, 0);
        }
    }

    /// <summary>
    /// Searches by the item's PartID and returns null when no queued item matches.
    /// </summary>
    public PartUpgradeItem GetInfo(int Id)
    {
        for (int i = 0; i < PartUpgradeItemList.Count; i++)
        {
            if (PartUpgradeItemList[i].PartID == Id)
                return PartUpgradeItemList[i];
        }
        return null;
    }

    /// <summary>
    /// Marks every queued item whose part info id matches, not just the first one. The Update
    /// method then removes items in that state.
    /// </summary>
    public void SetCompleteUpgrade(int Id)
    {
        for (int i = 0; i < PartUpgradeItemList.Count; i++)
        {
            if (PartUpgradeItemList[i].weaponPartInfo.id == Id)
            { PartUpgradeItemList[i].CompeteledUpgrade(); }
        }
    }

    private void Update()
    {
        if (PartUpgradeItemList.Count > 0)
        {
            for (int i = 0; i < PartUpgradeItemList.Count; i++)
            {
                // Only items still processing are advanced; items in the CompletedUpgrade state
                // are taken off the list.
                if (PartUpgradeItemList[i].CureentState() == UpgradeState.Processing)
                {
                    PartUpgradeItemList[i].Update();
                }
                else if (PartUpgradeItemList[i].CureentState() == UpgradeState.CompletedUpgrade)
                {
                    PartUpgradeItemList.Remove(PartUpgradeItemList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Calls ResetTime on every queued item; the outer count check only skips the loop when the
    /// list is empty.
    /// </summary>
    public void ResetTime()
    {
        if (PartUpgradeItemList.Count > 0)
        {
            for (int i = 0; i < PartUpgradeItemList.Count; i++)
            {
                PartUpgradeItemList[i].ResetTime();
            }
        }
    }
}
