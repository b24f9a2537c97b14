using System;
using System.Collections.Generic;
using Outset;
using FrameWork;
using FrameWork.HotUpdate;

/// <summary>
/// A weapon as the client shows and fights with it: its config rows (WeaponInfo, Props,
/// PurchaseItem) and the player's stored values (props). Power is the weapon's fire plus
/// WeaponStar.lv_add_fire for each level above 1 plus the fire_growth of every part level reached
/// (WeaponPartInfo id = weapon id * 100 + part * 10 + level, parts 1 to 5 read props.widgets).
/// </summary>
public class WeaponData
{
    /// <summary>
    /// The weapon's power with its display form.
    /// </summary>
    public class Power
    {
        public int Value;

        /// <summary>
        /// grouped = true writes thousands separators, e.g. 12,345.
        /// </summary>
        public string Desc(bool grouped)
        {
            return grouped ? Value.ToString("N0") : Value.ToString();
        }
    }

    public WeaponInfo weaponInfo;
    public WeaponSrvData props;
    public Props propsCfg;
    public PurchaseItem _purchaseItem;
    public Power power = new Power();
    public WeaponEquipState equipState;
    public WeaponDataPartInfo weaponDataPartInfo;
    public MultiDownloader downloader;

    public string name { get { return weaponInfo.name; } }
    public string typeDesc { get { return weaponInfo.type_desc; } }
    public string appraise { get { return weaponInfo.appraise; } }
    public int s_type { get { return weaponInfo.s_type; } }
    public int Level { get { return props.lv; } }
    public int Star { get { return props.star; } }

    private Action<string> _loadingCallback;
    private Action<string> _loadCompleteCallback;
    private Action<string> _netFailCallback;
    private Action<string> _netNormalCallback;

    public void Init(WeaponSrvData data)
    {
        props = data;
        weaponInfo = DAO<WeaponInfo>.GetById(data.weapon_id);
        propsCfg = DAO<Props>.GetById(data.weapon_id);
        _purchaseItem = DAO<PurchaseItem>.GetById(data.weapon_id);
        equipState = (WeaponEquipState)data.equiped;
        weaponDataPartInfo = new WeaponDataPartInfo(weaponInfo.id, data.widgets);
        power.Value = CalcPower(weaponInfo, data.star, data.lv, data.widgets);
    }

    /// <summary>
    /// The weapon lent for the tutorial: level 1, star 1, parts at level 1, default rev 1101.
    /// </summary>
    public static WeaponData GetTutorialWeaponData(int weaponId)
    {
        WeaponSrvData data = new WeaponSrvData();
        data.id = weaponId;
        data.weapon_id = weaponId;
        data.lv = 1;
        data.star = 1;
        data.rev_id = 1101;
        data.widgets = new int[] { 1, 1, 1, 1, 1, 1 };
        WeaponData weapon = new WeaponData();
        weapon.Init(data);
        return weapon;
    }

    /// <summary>
    /// A shop preview of the weapon at its highest star, level and part levels.
    /// </summary>
    public static WeaponData GetMaxLvWeaponDataWithId(int weaponId, int revId, int appraise)
    {
        WeaponInfo info = DAO<WeaponInfo>.GetById(weaponId);
        WeaponStar ws = DAO<WeaponStar>.GetById(info.star_max);
        WeaponSrvData data = new WeaponSrvData();
        data.id = weaponId;
        data.weapon_id = weaponId;
        data.star = info.star_max;
        data.lv = ws != null ? ws.weapon_lv_max : 1;
        data.appraise = appraise;
        data.rev_id = revId;
        data.widgets = new int[] { 5, 5, 5, 5, 5, 5 };
        WeaponData weapon = new WeaponData();
        weapon.Init(data);
        return weapon;
    }

    /// <summary>
    /// The weapon lent in the target range, at its highest levels: the first store weapon (PurchaseItem shop_type 1)
    /// the player does not own, which the battle names and a win offers at a discount; the player's primary weapon
    /// once every store weapon is owned.
    /// </summary>
    public static WeaponData GetTargetRangeWeaponData()
    {
        PurchaseItem item = DAO<PurchaseItem>.GetAllInfos("PurchaseItem").Find(p => p.shop_type == 1 && Singleton<StorageManager>.Instance.GetWeaponData(p.id) == null);
        WeaponData primary = Singleton<StorageManager>.Instance.GetWeaponData(Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
        WeaponData weapon = item != null ? GetMaxLvWeaponDataWithId(item.id, item.item1_rev_id, 1) : GetMaxLvWeaponDataWithId(primary.weaponInfo.id, primary.props.rev_id, primary.props.appraise);
        weapon.InitWeaponDown();
        return weapon;
    }

    /// <summary>
    /// The PropColor value of a star level (or appraise) 1 to 5: white, green, blue, purple, orange.
    /// </summary>
    public static int GetWeaponColorWithStarLv(int starLv)
    {
        int[] colors = { (int)PropColor.White, (int)PropColor.Green, (int)PropColor.Blue, (int)PropColor.Purple, (int)PropColor.Orange };
        return colors[Math.Min(Math.Max(starLv, 1), colors.Length) - 1];
    }

    /// <summary>
    /// How far the parts 1 to 5 are upgraded, from 0 to 1 (all at level 5).
    /// </summary>
    public float CalcPartUpNum(WeaponInfo info)
    {
        int levels = 0;
        for (int part = 1; part < 6; part++)
        {
            levels += props.widgets[part];
        }
        return levels / 25f;
    }

    private static int CalcPower(WeaponInfo info, int star, int lv, int[] widgets)
    {
        WeaponStar ws = DAO<WeaponStar>.GetById(star);
        int result = info.fire + (ws != null ? ws.lv_add_fire * (lv - 1) : 0);
        for (int part = 1; part < 6; part++)
        {
            for (int level = 1; level <= widgets[part]; level++)
            {
                WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetById(info.id * 100 + part * 10 + level);
                if (wpi != null)
                {
                    result += wpi.fire_growth;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The power at the highest star, its highest level and every part at level 5.
    /// </summary>
    public int GetWeaponMaxPower(WeaponInfo info)
    {
        WeaponStar ws = DAO<WeaponStar>.GetById(info.star_max);
        return CalcPower(info, info.star_max, ws != null ? ws.weapon_lv_max : 1, new int[] { 5, 5, 5, 5, 5, 5 });
    }

    public float CalcWeaponMaxPower(WeaponInfo info)
    {
        return GetWeaponMaxPower(info);
    }

    /// <summary>
    /// What the next level of the part adds to the power.
    /// </summary>
    public int CalcPartUpPower(WeaponData wd, int part)
    {
        WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetById(wd.weaponInfo.id * 100 + part * 10 + wd.props.widgets[part] + 1);
        return wpi != null ? wpi.fire_growth : 0;
    }

    /// <summary>
    /// One stat (an Entity_Attribute) at the weapon's level and part levels.
    /// </summary>
    public float CalcWeaponProperty(WeaponInfo info, int attr)
    {
        return CalcProperty(info, attr, props.widgets);
    }

    /// <summary>
    /// The same stat once the part has gone up one level.
    /// </summary>
    public float CalcWeaponUpGradePor(WeaponInfo info, int attr, int part)
    {
        int[] widgets = (int[])props.widgets.Clone();
        widgets[part]++;
        return CalcProperty(info, attr, widgets);
    }

    private float CalcProperty(WeaponInfo info, int attr, int[] widgets)
    {
        switch ((Entity_Attribute)attr)
        {
            case Entity_Attribute.Wq_Damage: return Grow(info, info.hurt, info.hurt_growth, widgets, p => p.hurt_growth);
            case Entity_Attribute.Wq_Critical_Hit_Chance: return Grow(info, info.crit, info.crit_growth, widgets, null);
            case Entity_Attribute.Wq_BulletChangeTime: return Grow(info, info.reload_time, info.reload_growth, widgets, p => p.reload_growth);
            case Entity_Attribute.Wq_CoolDown: return info.cd_time;
            case Entity_Attribute.Wq_BulletCap: return Grow(info, info.clip, info.clip_growth, widgets, p => p.clip_growth);
            case Entity_Attribute.Wq_Accuracy: return Grow(info, info.accurate, info.accurate_growth, widgets, p => p.accurate_growth);
            case Entity_Attribute.Wq_FireRate: return Grow(info, info.fire_speed, info.fire_speed_growth, widgets, p => p.fire_speed_growth);
            case Entity_Attribute.Wq_Penetrate: return Grow(info, info.penetrate, info.penetrate_growth, widgets, null);
            case Entity_Attribute.Wq_Dps: return CalcProperty(info, (int)Entity_Attribute.Wq_Damage, widgets) * CalcProperty(info, (int)Entity_Attribute.Wq_FireRate, widgets);
            case Entity_Attribute.Wq_ShotRange: return Grow(info, info.fire_range, info.fire_range_growth, widgets, null);
            case Entity_Attribute.Wq_weight: return info.gun_weight;
            case Entity_Attribute.Wq_Recoil: return Grow(info, info.recoil, info.recoil_growth, widgets, p => p.recoil_growth);
            case Entity_Attribute.Wq_Critical_Hit_Damage: return info.realhurt;
        }
        return 0;
    }

    // base + growth per level above 1 + the part growth of every part level reached.
    private float Grow(WeaponInfo info, float baseValue, float growth, int[] widgets, Func<WeaponPartInfo, float> partGrowth)
    {
        float result = baseValue + growth * (props.lv - 1);
        for (int part = 1; partGrowth != null && part < 6; part++)
        {
            for (int level = 1; level <= widgets[part]; level++)
            {
                WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetById(info.id * 100 + part * 10 + level);
                if (wpi != null)
                {
                    result += partGrowth(wpi);
                }
            }
        }
        return result;
    }

    #region download of the weapon's assets
    public void InitWeaponDown()
    {
        downloader = new MultiDownloader(weaponInfo.prefab_name, DownLoadType.Weapon);
    }

    public bool IsWeaponDownloaded()
    {
        return HUtils.IsDownloaded(weaponInfo.prefab_name);
    }

    public bool IsDownloading()
    {
        // a weapon gets its downloader when its download is first asked for (StartWeaponDown)
        return downloader != null && (downloader.isDownloading || Singleton<DownloadMgr>.Instance.IsDownloadingAsset(downloader.AssetName));
    }

    /// <summary>
    /// Queues the download once and returns its downloader.
    /// </summary>
    public MultiDownloader StartWeaponDown()
    {
        if (downloader == null)
        {
            InitWeaponDown();
        }
        if (!Singleton<DownloadMgr>.Instance.DownloadQueue.Contains(downloader))
        {
            Singleton<DownloadMgr>.Instance.DownloadQueue.Enqueue(downloader);
        }
        return downloader;
    }

    public MultiDownloader GetWeaponMultiDownloader()
    {
        return downloader;
    }

    // One handler of each kind at a time, as ChapterItem does.
    public void RegistrationDownLoad(Action<string> callback)
    {
        if (_loadingCallback == null)
        {
            _loadingCallback = callback;
            downloader.OnDownLoading += callback;
        }
    }

    public void UnRegistrationDownLoad(Action<string> callback)
    {
        if (_loadingCallback != null)
        {
            downloader.OnDownLoading -= _loadingCallback;
            _loadingCallback = null;
        }
    }

    public void RegistrationDownLoadComplete(Action<string> callback)
    {
        if (_loadCompleteCallback == null)
        {
            _loadCompleteCallback = callback;
            downloader.OnDownloadSuccess += callback;
        }
    }

    public void UnRegistrationDownLoadComplete(Action<string> callback)
    {
        if (_loadCompleteCallback != null)
        {
            downloader.OnDownloadSuccess -= _loadCompleteCallback;
            _loadCompleteCallback = null;
        }
    }

    public void RegistrationDownloadNetFail(Action<string> callback)
    {
        if (_netFailCallback == null)
        {
            _netFailCallback = callback;
            downloader.OnNetWorkTooLower += callback;
        }
    }

    public void UnRegistrationDownloadNetFail(Action<string> callback)
    {
        if (_netFailCallback != null)
        {
            downloader.OnNetWorkTooLower -= _netFailCallback;
            _netFailCallback = null;
        }
    }

    public void RegistrationDownloadNetNormal(Action<string> callback)
    {
        if (_netNormalCallback == null)
        {
            _netNormalCallback = callback;
            downloader.OnNetWorkNormal += callback;
        }
    }

    public void UnRegistrationDownloadNetNormal(Action<string> callback)
    {
        if (_netNormalCallback != null)
        {
            downloader.OnNetWorkNormal -= _netNormalCallback;
            _netNormalCallback = null;
        }
    }
    #endregion
}
