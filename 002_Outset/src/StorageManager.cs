/*
 * Keeps the player's weapons, skills and consumables in memory and serves lookups, red-dot checks
 * and server requests built on them. Init must run first: it creates the dictionaries, the weapon
 * controller and the part config list. The Init*Data methods then fill the dictionaries from the
 * local DataStore tables. InitPropsCache registers table-change handlers that patch those
 * dictionaries when rows are inserted or deleted, loads the Props catalog used for icon lookups,
 * and hooks OnDestroy to GameRoot so the handlers are removed again. The request methods send
 * string parameter maps to service singletons and call the success action from the service
 * callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FrameWork;
using System.Linq;
using LitJson;
using Outset;

/// <summary>
/// 玩家数据管理，存放玩家登录返回来的各种数据
/// </summary>
public class StorageManager : Singleton<StorageManager>
{
    /// <summary>
    /// Replaced by a new instance on every Init call.
    /// </summary>
    public WeaponModleControler weaponModleController;
    #region 基本数据信息

    /// <summary>
    /// noError is 0, so the failure codes count up from 1 in declaration order.
    /// </summary>
    public enum EquipmentErrorCode {
        noError=0,
        diamondNoEnough,
        goldNoEnough,
        materialNoEnough,
        levelError,
        configNoExist,
        UnUpgradable,
    }

    public enum UpgradeErrorCode {
        noError=0,
        diamondNoEnough,
        goldNoEnough,
        levelError,
        consumableNoEnough,
        starNoEnough,
        configNoExist,
        levelFull,
        UnUpgradable,
    }

    /// <summary>
    /// Keyed by the row id of player_weapon or player_skill rows. Skill objects are stored here as
    /// well as in weaponSkillDict, so callers that enumerate this dictionary also see skills.
    /// </summary>
    public Dictionary<int, WeaponData> weaponDict { get; private set; }                     //武器包括武器和技能 武器数据
    /// <summary>
    /// Holds the same objects that InitSkillData and OnWeaponChange put into weaponDict for skill
    /// rows.
    /// </summary>
    public Dictionary<int, WeaponSkillData> weaponSkillDict { get; private set; }             //技能字典
    /// <summary>
    /// Keyed by prop_id. After every full load or change it is rebuilt by inserting entries in
    /// descending propCfg.sub_type order.
    /// </summary>
    public Dictionary<int, PropInfo> consumableDict { get; private set; }                     //消耗品字典

    
    /// <summary>
    /// Filled by InitAlllWeaponData and GetLocalWeaponData. Entries for owned weapons are the same
    /// objects held in weaponDict.
    /// </summary>
    public Dictionary<int, WeaponData> localAllWeaponDic
    {
        get;
        private set;
    }              //熔炼需要
    #endregion

    /// <summary>
    /// Removes exactly the handlers that InitPropsCache registers. Both lists must stay matched,
    /// table for table. GameRoot's onDestroy calls this method.
    /// </summary>
    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_avatar), OnPropChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_consumable), OnPropChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_material), OnPropChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_fragment), OnPropChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_weapon), OnWeaponChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_skill), OnWeaponChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq), OnLansquenetChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq_force), OnLansquenetChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_team), OnTeamChange);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SGWPP_ShowWeaponEnd, OnShowGotWeaponEnd);
    }

    /// <summary>
    /// Reads slot1 to slot3 from the first row of player_team and returns null, like every handler
    /// here.
    /// </summary>
    private object[] OnTeamChange(bool hasCallback, object[] options)
    {
        var data = DBManager.Instance.execute("select * from player_team");
        int slot1 = (int)data[0]["slot1"];
        int slot2 = (int)data[0]["slot2"];
        int slot3 = (int)data[0]["slot3"];

        int count = 0;

        return null;
    }

    //武器，技能，物件改变
    private object[] OnPropChange(bool hasCallback, object[] options)
    {
        // Each handler receives the same options layout: [0] is the table name, [1] is the
        // insert/delete type and [2] is the row as a column-name map.
        string table = (string)options[0];
        DataStoreEventType type = (DataStoreEventType)options[1];
        Dictionary<string, object> data = (Dictionary<string, object>)options[2];
        // Only consumable rows change state. Rows for avatar, material and fragment reach this
        // handler and are left alone.
        if (table == PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_consumable))
        {
            UpdatePropData(PropType.Consumable, type, data);

        
            // Re-sorting here keeps the order that InitConsumableData set up after each single-row
            // change.
            consumableDict = consumableDict.OrderByDescending(o => o.Value.propCfg.sub_type).ToDictionary(p => p.Key, o => o.Value);
        }
        return null;
    }

    //武器，技能改变
    private object[] OnWeaponChange(bool hasCallback, object[] options)
    {
        string table = (string)options[0];
        DataStoreEventType type = (DataStoreEventType)options[1];
        Dictionary<string, object> data = (Dictionary<string, object>)options[2];
        // The row id is the key in both weapon dictionaries.
        int gid = (int)data["id"];

        // An insert event also covers an updated row. The old entry is removed and a new object is
        // built, so code still holding the previous object keeps the old values.
        if (type == DataStoreEventType.Insert) //插入（原始数据）
        {
            weaponDict.Remove(gid);
            // Skill rows are recognised by comparing against the literal table name.
            if (table == "player_skill")
            {
                // Removing first lets the Add below succeed when a skill row is re-sent with an
                // existing id.
                weaponSkillDict.Remove(gid);
                WeaponSkillData weaponSkill = new WeaponSkillData();

                SkillSrvData skillSrvData = new SkillSrvData();
                skillSrvData.InitWithDB(data);
                weaponSkill.Init(skillSrvData);

                weaponSkillDict.Add(gid, weaponSkill);
                weaponDict.Add(gid, weaponSkill);
            }
            else
            {
                WeaponData mWeaponData = new WeaponData();

                WeaponSrvData weaponSrvData = new WeaponSrvData();
                weaponSrvData.InitWithDB(data);
                mWeaponData.Init(weaponSrvData);

                weaponDict.Add(gid, mWeaponData);
            }
        }
        else if (type == DataStoreEventType.Delete)
        {
            weaponDict.Remove(gid);
        }
        return null;
    }

    //冰枪兵修改
    private object[] OnLansquenetChange(bool hasCallback, object[] options)
    {
        string table = (string)options[0];
        DataStoreEventType type = (DataStoreEventType)options[1];
        Dictionary<string, object> data = (Dictionary<string, object>)options[2];
        // Both tables lead to the same player_lansq id: from the id column of player_lansq, or
        // from player_lansq_id in player_lansq_force.
        int pllid = 0;  //player_lansq.id
        if (table == PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq))
        {
            pllid = (int)data["id"];
        }
        else if (table == PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq_force))
        {
            pllid = (int)data["player_lansq_id"];
        }

        if (type == DataStoreEventType.Insert) //插入（原始数据）
        {
            // On insert, joins the two tables for that id and logs an error unless the join yields
            // exactly one row.
            List<Dictionary<string, object>> datas = DataStore.Instance.Query("select * from player_lansq pl, player_lansq_force plf where pl.id=plf.player_lansq_id and pl.id=?", pllid);
            if (datas.Count != 1)
            {
                Debug.LogError(string.Format("OnLansquenetChange count={0} error", datas.Count));
                return null;
            }
        }
        return null;
    }

    #region 初始化函数
    //初始化
    public bool Init()
    {
        // Assigning new dictionaries drops anything loaded before. Init must therefore precede the
        // Init*Data methods and InitPropsCache, or those loads are lost.
        weaponDict = new Dictionary<int, WeaponData>();
        weaponSkillDict = new Dictionary<int, WeaponSkillData>();
        consumableDict = new Dictionary<int, PropInfo>();
        localAllWeaponDic = new Dictionary<int, WeaponData>();
        _propsCacheDict = new Dictionary<int, Props>();
        // Part upgrade rows, searched by id in WeaponShowRedNum and PartRed.
        li_PartInfo = DAO<WeaponPartInfo>.GetAllInfos("WeaponPartInfo");

        weaponModleController = new WeaponModleControler();

        return true;
    }

    //最高战力的武器
    public WeaponData heightPowerofPlayersWeapon()
    {
        // Starting at 0 with >= means a weapon with power 0 can still be chosen, ties go to the
        // entry enumerated last, and null is returned only when weaponDict is empty. Skill entries
        // take part too.
        int maxPower = 0;
        WeaponData result = null;
        foreach (KeyValuePair<int, WeaponData> v in weaponDict)
        {
            if (v.Value.power.Value >= maxPower)
            {
                maxPower = v.Value.power.Value;
                result = v.Value;
            }
        }
        return result;
    }

    //清理
    public void Clear()
    {
        // weaponSkillDict is not emptied here. InitSkillData clears it instead.
        weaponDict.Clear();
        consumableDict.Clear();
        _propsCacheDict.Clear();
        localAllWeaponDic.Clear();
    }

    //初始化武器数据
    public void InitWeaponData()
    {
        // This clears weaponDict, including skill entries. InitSkillData adds to weaponDict
        // without clearing, so it must run after this method; running it twice in a row would
        // throw on duplicate keys.
        weaponDict.Clear();
        List<Dictionary<string, object>> weapons = DataStore.Instance.Query("select * from player_weapon as pw");
        for (int i = 0; i < weapons.Count; i++)
        {
            WeaponSrvData weaponSrvData = new WeaponSrvData();
            weaponSrvData.InitWithDB(weapons[i]);

            WeaponData mWeaponData = new WeaponData();
            mWeaponData.Init(weaponSrvData);

            weaponDict.Add(weaponSrvData.id, mWeaponData);
        }
    }

    //初始化所有武器
    public void InitAlllWeaponData()
    {
        // Must run after InitWeaponData so owned weapons are found. Each Add throws if the same id
        // is already in localAllWeaponDic, so a repeat call needs Clear first.
        List<PurchaseItem> data = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");

        List<PurchaseItem> weaponData = data.FindAll(p => p.shop_type == 1);                //武器属于类型1    
        for (int i = 0; i < weaponData.Count; i++)
        {
            if (weaponDict.ContainsKey(weaponData[i].id)) //排除已拥有的武器
            {
                WeaponData _local = null;
                weaponDict.TryGetValue(weaponData[i].id, out _local);
                // Calls InitWeaponDown on the owned object itself, so the weaponDict entry is
                // changed too.
                _local.InitWeaponDown();
                localAllWeaponDic.Add(weaponData[i].id, _local);
            }
            else
            {
                WeaponInfo _info = DAO<WeaponInfo>.GetInfoWithSqlPrepare("select * from WeaponInfo where id=?", weaponData[i].id);
                Assert.Be(_info != null, "GetLocalWeaponData error propid={0}", weaponData[i].id);
                WeaponSrvData weaponSrvData = new WeaponSrvData();
                weaponSrvData.weapon_id = weaponData[i].id;
                weaponSrvData.lv = 1;
                weaponSrvData.star = 1;
                weaponSrvData.exp = 0;
                // Unowned weapons get a level 1, star 1 template with six widget slots, each set
                // to the level (1).
                weaponSrvData.widgets = new int[6];
                weaponSrvData.rev_id = 1101;
                for (int j = 0; j < 6; j++)
                {
                    weaponSrvData.widgets[j] = weaponSrvData.lv;
                }

                WeaponData _weaponData = new WeaponData();
                _weaponData.Init(weaponSrvData);
                _weaponData.InitWeaponDown();
                localAllWeaponDic.Add(weaponData[i].id, _weaponData);
            }
        }
    }

    //初始化技能数据
    public void InitSkillData()
    {
        // Adds each skill to both dictionaries under the same row id.
        weaponSkillDict.Clear();
        List<Dictionary<string, object>> skills = DataStore.Instance.Query("select * from player_skill as ps");
        for (int i = 0; i < skills.Count; i++)
        {
            SkillSrvData _skl = new SkillSrvData();
            _skl.InitWithDB(skills[i]);

            WeaponSkillData wsd = new WeaponSkillData();
            wsd.Init(_skl);

            weaponDict.Add(_skl.id, wsd);
            weaponSkillDict.Add(_skl.id, wsd);
        }
    }

    //更改物品数据
    public void UpdatePropData(PropType pt, DataStoreEventType et, Dictionary<string, object> data)
    {
        // Only PropType.Consumable maps to a dictionary. For other types pis stays null and
        // nothing happens.
        Dictionary<int, PropInfo> pis = null;
        switch (pt)
        {
            case PropType.Consumable:
                pis = consumableDict;
                break;
            default:
                break;
        }
        if (pis != null)
        {
            int pid = (int)data["prop_id"];
            // For an insert, a count of 0 or less removes a known prop, a positive count updates
            // its count and equip fields, and an unknown prop is added only when count > 0. For
            // example, count 0 for an unknown prop is ignored, and count 3 adds it.
            if (et == DataStoreEventType.Insert)
            {
                int count = (int)data["count"];
                PropInfo pi;
                if (pis.TryGetValue(pid, out pi))
                {
                    if (count <= 0)
                        pis.Remove(pid);
                    else
                    {
                        pi.Update((int)data["count"]);
                        pi.UpdateEquipCount((int)data["equiped_count"]);
                        pi.UpdateEquipState((int)data["equiped"]);
                    }
                }
                else if (count > 0)
                {
                    PropInfo propInfo = new PropInfo((int)data["prop_id"], (int)data["count"], (int)data["equiped"], (int)data["equiped_count"]);
                    pis.Add(propInfo.id, propInfo);
                }
            }
            else if (et == DataStoreEventType.Delete)
            {
                if (pis.ContainsKey(pid))
                    pis.Remove(pid);
            }
        }
    }

    //初始化消耗品数据
    public void InitConsumableData()
    {
        // The query keeps only rows with count > 0, which matches UpdatePropData dropping props
        // whose count reaches 0.
        consumableDict.Clear();
        InitPropWithDB(PropType.Consumable);
        this.consumableDict = consumableDict.OrderByDescending(o => o.Value.propCfg.sub_type).ToDictionary(p => p.Key, o => o.Value);
        Debug.Log(consumableDict);
    }

    //获得游戏物品数据
    private void InitPropWithDB(PropType type)
    {
        // data starts as an empty list, so an unsupported type falls through with sp null and
        // loads nothing.
        Dictionary<int, PropInfo> sp = null;
        List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
        switch (type)
        {
            case PropType.Consumable:
                sp = consumableDict;
                data = DataStore.Instance.Query("select * from player_consumable where count>0");
                break;
            default:
                break;
        }
        if (sp != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                PropInfo propInfo = new PropInfo((int)data[i]["prop_id"], (int)data[i]["count"], (int)data[i]["equiped"], (int)data[i]["equiped_count"]);
                // If several rows share a prop_id, the first row wins.
                if (!sp.ContainsKey(propInfo.id))
                {
                    sp.Add(propInfo.id, propInfo);
                }
            }
        }
    }
    #endregion

    #region 游戏物件数据部分
    //获得复活次数
    public int GetRevivalCount()
    {
        // Looks up the consumable with prop id 3201. Returns 0 when it is not held, since entries
        // whose count falls to 0 are removed.
        PropInfo pi = GetPropInfoWithType(PropType.Consumable, 3201);

        if (pi == null)
        {
            return 0;
        }
        return pi.count;
    }

    //根据类型和id查找玩家拥有的物件数量
    public PropInfo GetPropInfoWithType(PropType type, int id)
    {
        // Returns null for any type other than Consumable, and for ids not held.
        Dictionary<int, PropInfo> sp = null;
        switch (type)
        {
            case PropType.Consumable:
                sp = consumableDict;
                break;
            default:
                break;
        }
        if (sp != null && sp.ContainsKey(id))
        {
            return sp[id];
        }
        return null;
    }
    #endregion

    #region 道具数据

    #region 根据类型获得玩家拥有的道具数据
    //根据类型获得游戏数据
    public WeaponData GetWeaponData(int id)
    {
        // Expects the row id (gid), not the config weapon id. Skill entries are returned as well.
        if (weaponDict.ContainsKey(id))
        {
            return weaponDict[id];
        }
        return null;
    }

    //根据PropId获得自己拥有的PropData
    public List<WeaponData> GetWeaponDataWithWeaponId(int weaponId, int star=-1, bool containUse =false)
    {
        // Matches on props.weapon_id. With containUse false, entries whose equipState is not NoUse
        // are skipped, and star -1 accepts any star. For example, (weaponId 7, star 2) returns
        // only unequipped star-2 copies of weapon 7.
        List<WeaponData> wds = new List<WeaponData>();
        foreach (KeyValuePair<int, WeaponData> v in weaponDict)
        {
            WeaponData wd = v.Value;
            if (!containUse && (WeaponEquipState.NoUse != wd.equipState)) continue;

            if (weaponId == wd.props.weapon_id)
            {
                if (star != -1 && star != wd.props.star) continue;
                wds.Add(wd);
            }
        }

        return wds;
    }

    /// <summary>
    /// Filled by InitPropsCache from the Props table and replaced by an empty dictionary in Init.
    /// </summary>
    Dictionary<int, Props> _propsCacheDict = new Dictionary<int, Props>();      //目录数据缓存
    public Props GetProps(int id)
    {
        // A missing id is logged and returns null.
        if (_propsCacheDict.ContainsKey(id))
        {
            return _propsCacheDict[id];
        }
        else
        {
            Debug.Log(string.Format("UserDataManager getProps err id={0}", id));
            return null;
        }
    }
    /// <summary>
    /// Resolves in three steps: a cached entry; an owned weapon from weaponDict, which is then
    /// cached; otherwise a preview built at WeaponInfo.star_max and that star's
    /// WeaponStar.weapon_lv_max, with five widgets all at that level. Every result is cached, so
    /// later calls return the same instance.
    /// </summary>
    public WeaponData GetLocalWeaponData(int propid)
    {
        if (localAllWeaponDic.ContainsKey(propid))
        {
            return localAllWeaponDic[propid];
        }
        else
        {

            if (weaponDict.ContainsKey(propid))
            {
                WeaponData _local = null;
                weaponDict.TryGetValue(propid, out _local);
                localAllWeaponDic.Add(propid, _local);
                return localAllWeaponDic[propid];
            }

            WeaponInfo _info = DAO<WeaponInfo>.GetInfoWithSqlPrepare("select * from WeaponInfo where id=?", propid);
            Assert.Be(_info != null, "GetLocalWeaponData error propid={0}", propid);
            WeaponStar _star = DAO<WeaponStar>.GetInfoWithSqlPrepare("select * from WeaponStar where id=?", _info.star_max);
            WeaponSrvData weaponSrvData = new WeaponSrvData();
            weaponSrvData.weapon_id = propid;
            weaponSrvData.lv = _star.weapon_lv_max;
            weaponSrvData.star = _info.star_max;
            weaponSrvData.exp = 0;
            weaponSrvData.widgets = new int[5];
            for (int i = 0; i < 5; i++)
            {
                weaponSrvData.widgets[i] = weaponSrvData.lv;
            }

            WeaponData _weaponData = new WeaponData();
            _weaponData.Init(weaponSrvData);
            localAllWeaponDic.Add(propid, _weaponData);
            return _weaponData;
        }

    }
    /// <summary>
    /// Returns null for ids missing from the Props cache. The second argument to ResUtil is true
    /// for prop types 1, 4 and 12.
    /// </summary>
    public Sprite GetPropIconByPropId(int id)
    {
        if (!_propsCacheDict.ContainsKey(id))
        {
            return null;
        }
        Sprite sp = null;
        Props p = _propsCacheDict[id];
        if (p != null)
        {
            sp = ResUtil.GetPropIconByIconName(p.icon, p.type == 1 || p.type == 4 || p.type == 12);
        }
        return sp;
    }
    /// <summary>
    /// Types 1 and 4 use icon_special with true; other types use icon with ResUtil's default for
    /// the second argument.
    /// </summary>
    public Sprite GetSmallPropIconByPropId(int id)
    {
        if (!_propsCacheDict.ContainsKey(id))
        {
            return null;
        }
        Sprite sp = null;
        Props p = _propsCacheDict[id];
        if (p != null)
        {
            if (p.type == 1 || p.type == 4)
            {
                sp = ResUtil.GetPropIconByIconName(p.icon_special, true);
            }
            else
            {
                sp = ResUtil.GetPropIconByIconName(p.icon);
            }
        }
        return sp;
    }
    #endregion





    #endregion
     
    #region 弹出等相关
    List<WeaponPartInfo> li_PartInfo = new List<WeaponPartInfo>();
    #region 武器本身点击优先上阵 显示红点数据
    /// <summary>
    /// For parts 1 to 5, builds the id of the part's next level: weaponInfo.id*100 + part*10 +
    /// current widget level + 1. For example, weaponInfo.id 1010 with part 2 at level 3 gives
    /// 101000+20+4 = 101024. Entries that are missing or have Level &gt; 5 are skipped, and each
    /// affordable one adds 1, so the result is 0 to 5.
    /// </summary>
    public int WeaponShowRedNum(int weaponId)
    {
        WeaponData wd = GetWeaponData(weaponId);
        if (wd == null)
        {
            return 0;
        }
        int number = 0;
        for (int i = 1; i < 6; i++) //index不等于0是因为武器本身不需要情况
        {
            WeaponPartInfo _wpi = li_PartInfo.Find(p => p.id == (wd.weaponInfo.id * 100 + i * 10 + wd.props.widgets[i] + 1));
            if (_wpi == null) continue;
            if (_wpi.Level > 5) continue;
            GetNumber(_wpi, ref number);
        }
        return number;
    }
    #endregion

    #region  单个部件是否可以升级
    /// <summary>
    /// Uses the same next-level id formula as WeaponShowRedNum for one part index, and is true when
    /// GetNumber finds that upgrade affordable. index must lie within props.widgets.
    /// </summary>
    public bool PartRed(int weaponId, int index)
    {
        WeaponData wd = GetWeaponData(weaponId);
        if (wd == null)
        {
            Debug.Log("Can't find this weapon");
                return false;
        }
        WeaponPartInfo _wpi = li_PartInfo.Find(p => p.id == wd.weaponInfo.id * 100 + index * 10 + wd.props.widgets[index] + 1);
        if (_wpi == null) return false;
        if (_wpi.Level > 5) return false;
        int number = 0;
        GetNumber(_wpi, ref number);
        return (number > 0);
    }
    #endregion

    #region 武器是否到达最大等级 已显示红点
    /// <summary>
    /// weaponId must be in weaponDict. Otherwise wd is null and the first call on it throws. The
    /// check is exact equality of current power and the config maximum.
    /// </summary>
    public bool WeaponIsMaxLevel(int weaponId)
    {
        WeaponData wd = GetWeaponData(weaponId);
        if (wd.GetWeaponMaxPower(wd.weaponInfo) == wd.power.Value)                                                  //武器现在的战斗力 == 武器最大等级的战斗力
        {
            return true;                                                                                                    //不加战力
        }
        return false;
    }
    #endregion

    #region  无中级币奖励
    /// <summary>
    /// True only when the primary weapon is found, is not at maximum power, shows no red dot, and
    /// both the given stage's fire and that of the last blacklist stage in the newest unlocked
    /// chapter exceed its power.
    /// </summary>
    public bool FirstNoCoinReward(StageLevel _stageLevel)
    {
        StageLevel lastStage = StageManager.Instance.GetLastBlackListStage(StageManager.Instance.GetNewestChapterUnLocked());
        WeaponData weaponData = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (weaponData != null)
        {
            int showNum = StorageManager.Instance.WeaponShowRedNum(weaponData.weaponInfo.id);
            if (!StorageManager.Instance.WeaponIsMaxLevel(weaponData.weaponInfo.id) &&                                                      //武器没到最大等级
                showNum == 0 &&                                                                                    //没有红点需要显示
                (_stageLevel.fire > weaponData.power.Value) &&                                                                  //如果当前关卡战力值大于玩家战斗力 = 未通关
                (lastStage.fire > weaponData.power.Value)
                )                                                        
            {
                return true;
            }
        }
        return false;
    }
    #endregion
    #region  普通模式2-1奖励
    /// <summary>
    /// True when the primary weapon's power reaches at least the fire value of stage 200102. A
    /// missing primary weapon gives false.
    /// </summary>
    public bool FirstEnter2LevelBlackList()
    {
        StageLevel level2 = DAO<StageLevel>.GetById(200102);
        WeaponData weaponData = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (weaponData != null && weaponData.power.Value >= level2.fire)
        {
            return true;
        }
        return false;
    }
    #endregion
            
    /// <summary>
    /// Gold costs count as affordable if strictly below current gold. Otherwise the cost is
    /// converted to diamonds at ceil(cost/100), so 250 gold becomes 3, and compared strictly with
    /// diamonds. Other cost types compare cost_gem strictly with diamonds, so an exactly matching
    /// balance never counts.
    /// </summary>
    void GetNumber(WeaponPartInfo wpi, ref int number)
    {
        if (wpi.cost_type == (int)PurchaseCurrencyType.Gold)
        {
            if (wpi.cost_gold < UserRoleManager.Instance.userRoleInfo.srvData.gold)
            {
                number++;
            }
            else
            {
                int _tempDiamond = Mathf.CeilToInt(wpi.cost_gold / 100f);

                if (_tempDiamond < UserRoleManager.Instance.userRoleInfo.srvData.diamond)
                {
                    number++;
                }
            }
        }
        else
        {
            if (wpi.cost_gem < UserRoleManager.Instance.userRoleInfo.srvData.diamond)
            {
                number++;
            }
        }
    }
    #endregion

    #region 展示新获得武器相关
    /// <summary>
    /// Static queue of (weapon id, rev id) pairs. ShowAllGotWeapons stores the caller's list
    /// itself, so the RemoveRange calls below shrink that list.
    /// </summary>
    private static List<KeyValuePair<int, int>> _needShowWeapons = new List<KeyValuePair<int, int>>();
    public void ShowAllGotWeapons(List<KeyValuePair<int, int>> weapons)
    {
        _needShowWeapons = weapons;
        // Handles the first qualifying entry now. Each later UI_SGWPP_ShowWeaponEnd event reaching
        // OnShowGotWeaponEnd handles the next one.
        OnShowGotWeaponEnd(false, null);
    }

    /// <summary>
    /// Finds the first pair whose PropsRev has star &gt; 0 and removes every pair up to and
    /// including it; if none qualify, the whole list is removed. Example: [(A, star 0), (B, star
    /// 2), (C, …)] drops A and B, pops B, and leaves C. An empty list leaves index -1, so
    /// RemoveRange(0, 0) removes nothing.
    /// </summary>
    private object[] OnShowGotWeaponEnd(bool hasCallback, object[] options)
    {
        var wid = 0;
        var rev = 0;
        var index = -1;
        for (var i = 0; i < _needShowWeapons.Count; i++)
        {
            index = i;
            var weapon = _needShowWeapons[i];
            var rv = DAO<PropsRev>.GetById(weapon.Value);
            if (rv != null && rv.star > 0)
            {
                wid = weapon.Key;
                rev = weapon.Value;
                break;
            }
        }


        //避免循环参数修改造成崩溃
        _needShowWeapons.RemoveRange(0, index + 1);

        // wid stays 0 when no pair qualified, so no popup opens.
        if (wid != 0)
        {
            //弹出提示
            PageManager.Instance.PopPage("StoreGetWeaponPopPage", wid, rev);
        }

        return null;
    }

    #endregion



        #region 脱掉武器和装备武器相关接口

    

    /// <summary>
    /// The player id from userRoleInfo is sent as pid. The counts are sent as decimal strings.
    /// </summary>
    public void ReqItemSkillChange(int id, int pid, int equiped, int equipedCount, Action onSuccessed, Action<int, string> onFailed)
    {
        Dictionary<string, string> _para = new Dictionary<string, string>();
        _para.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        _para.Add("id", string.Empty + id);
        _para.Add("equiped", string.Empty + equiped);
        _para.Add("equipedCount", string.Empty + equipedCount);
        ChangeItmeSkillService.Instance.ChangeSkill(_para, data =>
        {
            onSuccessed.Invoke();
        });
    }

    /// <summary>
    /// The given id is sent as the ChangeType value.
    /// </summary>
    public void ReqChangPrimaryAndSecondary(int  id, Action succ, Action<int, string> err = null)
    {
        Dictionary<string, string> _para = new Dictionary<string, string>();
        _para.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        _para.Add("ChangeType", string.Empty + id);
        ChangePrimaryToSecondary.Instance.ChangePrimaryAndSecondary(_para, data =>
        {
            succ.Invoke();
        });
    }

    //改变装备武器 位置不合要自己改
    public void ReqEquipWeaponChange(int who, WeaponPosType type, int selectedId, Action succ, Action<int, string> err)
    {
        // who 0 (or negative) targets the player's own id. who ≥ 1 uses srvData.slots[who - 1], so
        // who 2 sends slots[1].
        Dictionary<string, string> _para = new Dictionary<string, string>();
        if (who >= 1)
        {//冰枪兵
            _para.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.slots[who - 1].ToString());
        }
        else
        {
            _para.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        }
        _para.Add("type", string.Empty + (int)type);
        _para.Add("who", string.Empty + who);
        _para.Add("id", string.Empty + selectedId);
        ChangeWeaponService.Instance.changeWeapon(_para, data =>
        {

            succ.Invoke();
        });
        #endregion
    }
        #region 售卖武器相关接口
        /// <summary>
        /// weaponGid must be in weaponDict. On a miss TryGetValue leaves wd null and reading
        /// weaponInfo throws. Exactly one item (cnt 1) is sold per request, along with the weapon's
        /// config id.
        /// </summary>
        public void ReqWeaponSell(int weaponGid, Action succ, Action<int, string> err)
    {

        Dictionary<string, string> _para = new Dictionary<string, string>();
        _para.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        _para.Add("dbid", string.Empty + weaponGid);//weapon.id
        _para.Add("cnt", string.Empty + 1);
        WeaponData wd = new WeaponData();
        FrameWork.Singleton<StorageManager>.Instance.weaponDict.TryGetValue(weaponGid, out wd);
        _para.Add("id", string.Empty + wd.weaponInfo.id.ToString());
        SellItemService.Instance.sellItem(_para, succData =>
        {
            succ.Invoke();
        });
    }
    #endregion

    #region 锁定/解锁武器相关接口
    /// <summary>
    /// Lock and unlock share one service and differ only in oper: 1 here, 0 in ReqWeaponUnlock.
    /// </summary>
    public void ReqWeaponLock(int weaponGid, int type, Action succ, Action<int, string> err)
    {

        Dictionary<string, string> _para = new Dictionary<string, string>();
        _para.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        _para.Add("id", string.Empty + weaponGid);
        _para.Add("type", string.Empty + type);
        _para.Add("oper", string.Empty + 1);
        LockWeaponService.Instance.lockWeapon(_para, data =>
        {
            succ.Invoke();
        });
    }

    public void ReqWeaponUnlock(int weaponGid, int type, Action succ, Action<int, string> err)
    {

        Dictionary<string, string> _para = new Dictionary<string, string>();
        _para.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        _para.Add("id", string.Empty + weaponGid);
        _para.Add("type", string.Empty + type);
        _para.Add("oper", string.Empty + 0);
        LockWeaponService.Instance.lockWeapon(_para, data =>
        {
            succ.Invoke();
        });
    }
    #endregion

    #region 武器优化
    /// <summary>
    /// Bubble-sorts all weaponDict entries, skills included, by ascending weaponInfo.chapter_id and
    /// returns the id of the last one. Because the swap also fires on equal values, ties resolve to
    /// the first-enumerated entry with the highest chapter_id. For example, chapters [1, 2(b),
    /// 2(c)] end with b last. An empty dictionary returns 101031.
    /// </summary>
    public int GetShotgun()
    {
        int weaponId = 0;
        List<WeaponData> _weaponDatas = new List<WeaponData>();
        foreach (var v in weaponDict)
        {
            _weaponDatas.Add(v.Value);
        }
        if (_weaponDatas.Count > 0)
        {
            for (int i = 0; i < _weaponDatas.Count; i++)
            {
                for (int j = 0; j < _weaponDatas.Count - 1 - i; j++)
                {
                    if (_weaponDatas[j].weaponInfo.chapter_id >= _weaponDatas[j + 1].weaponInfo.chapter_id)
                    {
                        WeaponData wd = _weaponDatas[j + 1];
                        _weaponDatas[j + 1] = _weaponDatas[j];
                        _weaponDatas[j] = wd;
                    }
                }
            }
            weaponId = _weaponDatas[_weaponDatas.Count - 1].weaponInfo.id;
        }
        else
        {
            weaponId = 101031;                                                      //默认经典霰弹枪
        }
        return weaponId;
    }
    #endregion

    /// <summary>
    /// Must run after Init, which replaces _propsCacheDict with an empty dictionary. Registers the
    /// handlers that OnDestroy removes, and hooks OnDestroy to GameRoot's onDestroy.
    /// </summary>
    public void InitPropsCache()
    {
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_avatar), OnPropChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_consumable), OnPropChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_material), OnPropChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_fragment), OnPropChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_weapon), OnWeaponChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_skill), OnWeaponChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq), OnLansquenetChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq_force), OnLansquenetChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_team), OnTeamChange);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SGWPP_ShowWeaponEnd, OnShowGotWeaponEnd);
        _propsCacheDict.Clear();

        GameRoot.Instance.onDestroy += OnDestroy;

        List<Props> tps = new List<Props>();
        tps = DAO<Props>.GetAllInfos("Props");

        for (int i = 0; i < tps.Count; i++)
        {
            // Add throws if the Props table holds a duplicate id.
            _propsCacheDict.Add(tps[i].id, tps[i]);
        }
    }
}
