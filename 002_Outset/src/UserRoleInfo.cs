/*
 * Represents the player's in-game role, built from server data (srvData) and from static tables
 * read through DAO. Init resets the attribute set and rebuilds hp, defense and battle power from
 * the level row and the equipment levels; AddExp and UpgradeEquipment adjust them later. Weapon
 * queries look up StorageManager.Instance.weaponDict by the primary weapon id. In the shoot
 * tutorial and in target-range mode, GetPrimaryWeapon instead returns a tutorial weapon or a
 * cached temporary one, which ClearTempWeapon drops. The role also keeps newly earned medals and
 * reports head-shot counts through DaliyTaskModelHitEnemy.
 */
using System.Collections.Generic;
using Outset;
using System;
using FrameWork.Commercialization;

/// <summary>
/// Pairs the target-range weapon built by GetPrimaryWeapon with the head-shot count that
/// SetHeadShoot writes.
/// </summary>
public class TempWeaponData
{
    public WeaponData TempWeapondata;
    public int Headshot;
}

/// <summary>
/// 游戏角色
/// </summary>
public class UserRoleInfo : RoleBase
{
    public static readonly float moveSpeedBaseValue = 5f;


    /// <summary>
    /// The ActorLevel row whose hp and def are currently added into roleAttr. UpdateRoleBaseInfo
    /// subtracts these values before it replaces the row.
    /// </summary>
    private ActorLevel userRoleBaseInfo;
    public T_Player playerTable { get; private set; }
    public UserRoleSrvData srvData { get; private set; }
    private TempWeaponData _tempWeapondata;

    public void Init(UserRoleSrvData srvData)
    {
        this.srvData = srvData;
        roleType = RoleType.Player;
        roleAttr = new RoleAttribute();
        this.userRoleBaseInfo = null;
        ReCalcRoleInfo();
    }
    // 返回含有新勋章的数组 存储得到但是没看到过的 每次显示的时候刷新
    private Dictionary<int, int> newMedallArray = new Dictionary<int, int>();
    public void AddNewMedall(int id)
    {
        if (!newMedallArray.ContainsKey(id))
        {
            newMedallArray.Add(id, id);
        }
    }

    public TempWeaponData TargetRangeTempWapon
    {
        get { return _tempWeapondata; }
    }

    public void setPlayerTable(T_Player _player)
    {
        this.playerTable = _player;
    }

	public float GetMoveSpeedWithSpeedFactor(float sf)
	{
		// For example, sf 0.2 gives 5 × 1.2 = 6.
		return moveSpeedBaseValue * (1f + sf);
	}

    public void AddExp(int exp)
    {
        srvData.exp += exp;

        // Counts levels gained by walking ActorUpgrade rows upward from the current level. It
        // stops at a missing row, or when the amount just gained (not the stored total) is below
        // that row's exp. For example, at lv 3 gaining 250, with row 3 exp 100 and row 4 exp 300,
        // the loop passes row 3 and stops at row 4, so lv becomes 4.
        int i = 0;
        while (true)
        {
            ActorUpgrade inf = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", srvData.lv + i);
            if (inf == null) break;
            if (exp < inf.exp) break;
            i++;
        }
        srvData.lv += i;
        UpdateRoleBaseInfo();
    }

    /// <summary>
    /// 获取某等级所需经验
    /// </summary>
    /// <returns></returns>
    public static int GetNeedExpByLv(int lv)
    {
        // Level 1 needs 0. Level n reads ActorUpgrade row n − 1, and a missing row also gives 0.
        if (lv == 1) return 0;
        ActorUpgrade upInfo = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", lv - 1);
        if (upInfo == null) return 0;
        return upInfo.exp;
    }
    /// <summary>
    /// 获取某等级经验进度百分比
    /// </summary>
    public static float GetLvProgress(int lv, int exp)
    {
        int nextLvExp = GetNeedExpByLv(lv + 1);
        // For example, lv 2 reads row 2, so 50 exp against a requirement of 200 gives 0.25. A
        // requirement of 0 gives Infinity, or NaN when exp is also 0.
        return (float)exp / (float)nextLvExp;
    }

    public int GetRoleFire()//角色最大攻击力
    {
        // Primary 0 means no weapon and gives 0. Any other id must be in weaponDict, or the
        // indexer throws KeyNotFoundException.
        return srvData.primary != 0 ? StorageManager.Instance.weaponDict[srvData.primary].power.Value : 0;
    }
    public int GetRolePrimaryFire()//武器最大攻击力
    {
        if (srvData.primary == 0)
        {
            return 0;
        }
        return StorageManager.Instance.weaponDict[srvData.primary].power.Value;
    }

    public float GetRolePrimaryChapterid()
    {
        return StorageManager.Instance.weaponDict[srvData.primary].weaponInfo.chapter_id;
    }

    public bool GetRolePrimaryPartFull()
    {
        int num = 0;
        // Starts at index 1, so widgets[0] is never checked. The result is true when every later
        // entry is at least 5, which also holds for an array of length 0 or 1.
        for (int i=1; i<StorageManager.Instance.weaponDict[srvData.primary].props.widgets.Length;i++)
        {
            if (StorageManager.Instance.weaponDict[srvData.primary].props.widgets[i] < 5)
            {
                num++;
            }
        }
        if (num != 0)
        {
            return false;
        }

        return true;
    }

    public int GetMaxEp()
    {
        // The VIP card's energy cap replaces the static EnergyMax only when a card exists and
        // isVip is true.
        if (VipController.Instance.currentCard != null && VipController.Instance.isVip == true)
        {
            return (int)VipController.Instance.currentCard.energyMax;
        }

        return (int)StaticValueManager.Instance.GetStaticValue(StaticType.EnergyMax);
    }

    public WeaponData GetPrimaryWeapon()
    {
        WeaponData weapon;
        if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialShoot)
        {
            // The tutorial always uses weapon 102022 and registers it in weaponDict only if that
            // key is absent.
            weapon = WeaponData.GetTutorialWeaponData(102022);
            if (!StorageManager.Instance.weaponDict.ContainsKey(102022))
            {
                StorageManager.Instance.weaponDict.Add(weapon.weaponInfo.id, weapon);
            }
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
        {
            // Built once and cached, so repeated calls in target range return the same weapon
            // until ClearTempWeapon runs.
            if (_tempWeapondata == null)
            {
                weapon = WeaponData.GetTargetRangeWeaponData();
                _tempWeapondata = new TempWeaponData();
                _tempWeapondata.TempWeapondata = weapon;
            }
            else
            {
                weapon = _tempWeapondata.TempWeapondata;
            }
        }
        else
        {
            // TryGetValue leaves weapon null when the primary id is not stored.
            StorageManager.Instance.weaponDict.TryGetValue(srvData.primary, out weapon);
        }
        return weapon;
    }

    public void SetHeadShoot(int headshoot)
    {
        // The head-shot count is stored and reported only while a target-range temporary weapon
        // exists.
        if (_tempWeapondata != null)
        {
            _tempWeapondata.Headshot = headshoot;
            if (DaliyTaskModelHitEnemy != null)
            {
                DaliyTaskModelHitEnemy(headshoot);
            }
        }
    }

    public void ClearTempWeapon()
    {
        if (_tempWeapondata != null)
        {
            _tempWeapondata = null;
        }
    }

    public int GetPrimarySkillCount()
    {
        PropInfo info;
        // An unknown skill id leaves info null, so the count reads as 0.
        StorageManager.Instance.consumableDict.TryGetValue(srvData.primarySkill, out info);
        if (info != null)
        {
            return info.count;
        }
        return 0;
    }

    public int GetSecondarySkillCount()
    {
        PropInfo info;
        StorageManager.Instance.consumableDict.TryGetValue(srvData.secondarySkill, out info);
        if (info != null)
        {
            return info.count;
        }
        return 0;
    }

    public bool IsAchievementsFinish()
    {
        // Looks for any achievement row with status 2. It uses the player id from
        // UserRoleManager's current role, not necessarily this instance, and passes it as a query
        // parameter.
        List<Dictionary<string, object>> data = DataStore.Instance.Query
            ("select * from player_achivement where player_id=? and status=2 order by status desc", UserRoleManager.Instance.userRoleInfo.srvData.id);
        if (data!=null && data.Count > 0)
        {
            return true;
        }
        return false;
    }

    public string pName { get; set; }
    /// <summary>
    /// 获取经验进度百分比
    /// </summary>
    /// <returns></returns>
    public float GetLvProgress()
    {
        // Exp counts as 0 below level 1. Otherwise it is read from UserRoleManager's current role
        // instead of this instance's srvData.
        int exp = srvData.lv < 1 ? 0 : UserRoleManager.Instance.userRoleInfo.srvData.exp;
        int nextLvExp = GetNeedExpByLv(srvData.lv+1);
        return (float)exp / (float)nextLvExp;
    }

    public override void UpgradeEquipment(EquipmentType t, int toLv)
    {
        // Equipment slots are stored at index (int)type − 1, so the first EquipmentType value
        // after 0 maps to slot 0. Only the stored level changes, and battle power is then
        // recomputed from all slots.
        EquipmentLevel cur = GetEquipmentLevelInfo(t, srvData.equips[(int)t - 1]);
        EquipmentLevel to = GetEquipmentLevelInfo(t, toLv);
        srvData.equips[(int)t - 1] = toLv;
        roleAttr.battlePower = CalcBattlePower();
    }

    /// <summary>
    /// 计算装备提升属性
    /// </summary>
    /// <param name="t">装备部位</param>
    /// <param name="toLv">升级目标等级</param>
    /// <returns></returns>
    public RoleAttribute CompareWithEquipment(EquipmentType t, int fromLv, int toLv)
    {
        RoleAttribute attr = new RoleAttribute();
        EquipmentLevel cur = GetEquipmentLevelInfo(t, fromLv);
        EquipmentLevel to = GetEquipmentLevelInfo(t, toLv);
        attr.maxHp = to.hp - cur.hp;
        attr.defense = to.def - cur.def;
        attr.critRate = to.crit - cur.crit;
        attr.reloadSpeedFactor = to.reload_speed - cur.reload_speed;
        attr.propCdFactor = to.prop_cold - cur.prop_cold;
        attr.propStrength = to.prop_strength - cur.prop_strength;
        attr.moveSpeedFactor = to.move_speed - cur.move_speed;
        attr.hitRate = to.hit_ratio - cur.hit_ratio;
        attr.hurtAvoid = to.hurt_avoid - cur.hurt_avoid;
        attr.atkInterval = to.atk_interval - cur.atk_interval;
        // Estimated at 50 per level. For example, going from 3 to 5 gives 100, which matches what
        // CalcBattlePower would add.
        attr.battlePower = (toLv - fromLv) * 50;    //战斗力提升
        return attr;
    }


    protected override float CalcBattlePower()
    {
        float battlePower = 0f;
        // Relies on userRoleBaseInfo, which ReCalcRoleInfo sets during Init. For example, atk 120
        // with equipment levels {2, 3} gives 120 + 250 = 370.
        battlePower = userRoleBaseInfo.atk;
        for (int i = 0; i < srvData.equips.Length; i++)
        {
            battlePower += (srvData.equips[i] * 50);
        }

        return battlePower;
    }

    private void UpdateRoleBaseInfo()
    {
        if (userRoleBaseInfo != null)
        {
            // Removing the previous level's bonus first keeps roleAttr from counting two levels at
            // once.
            roleAttr.maxHp -= userRoleBaseInfo.hp;
            roleAttr.defense -= userRoleBaseInfo.def;
        }

        // A level with no ActorLevel row leaves userRoleBaseInfo null, and the next line then
        // throws NullReferenceException.
        userRoleBaseInfo = DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", "lv", srvData.lv);

        roleAttr.maxHp += userRoleBaseInfo.hp;
        roleAttr.defense += userRoleBaseInfo.def;
    }

    /// <summary>
    /// 计算角色综合数据
    /// </summary>
    private void ReCalcRoleInfo()
    {
        // Starts from reset attributes, so calling this again does not stack the level bonus.
        roleAttr.ResetData();
        userRoleBaseInfo = DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", "lv", srvData.lv);
        roleAttr.maxHp += userRoleBaseInfo.hp;
        roleAttr.defense += userRoleBaseInfo.def;

        for (int i = 0; i < srvData.equips.Length; i++)
        {
            EquipmentLevel eInfo = GetEquipmentLevelInfo((EquipmentType)(i + 1), srvData.equips[i]);
        }

        roleAttr.battlePower = CalcBattlePower();
    }


    public Dictionary<int, int> NewMedallArray
    {
        get { return newMedallArray; }
    }

    /// <summary>
    /// Called by SetHeadShoot with the head-shot count; nothing is called while no handler is
    /// attached.
    /// </summary>
    public Action<int> DaliyTaskModelHitEnemy;
}
