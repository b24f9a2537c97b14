/*
 * Holds plain data records for a player's role, LansquenetRoleSrvData units, weapons, consumables,
 * stage results, login replies and decorations, filled either by reading rows from the local
 * DataStore or by mapping LitJson data onto same-named public fields. The DataStore readers look
 * columns up by name and cast each value straight to int or string, so a missing column or a
 * differently typed value throws at the cast. UserRoleSrvData.CreateWithPlayerDB also stores the
 * time zone it reads through LocalDataManager. ChapterItem wraps a hot-update downloader: it
 * queues the downloader with DownloadMgr and keeps at most one subscriber per downloader event.
 * StageSelect names a chapter and level pick.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using Outset;
using FrameWork;

#region class UserRoleSrvData
/// <summary>
/// Snapshot of the local player's role, built from one joined row of the player, force, team, user,
/// rank and money tables plus a second money lookup.
/// </summary>
public class UserRoleSrvData
{
    public int id;
    public int skin;
    public int hat;
    public int mask;
    public string name;
    public string icon;
    public int lv;
    public int exp;
    public int ep;
    public int gold;
    public int ep_update;
    public int diamond;
    public int pvpgold;
    public int clggold;
    public int vip;
    public int primary;
    public int secondary;
    public int tertiary;
    public int primarySkill;
    public int secondarySkill;
    public int tertiaryskill;
    public int diamond_acc;
    public int[] equips;
    public int[] slots;
    public int pvp_xp;
    public int tz;
    public int create_time;
    public int gid;

    public UserRankData rankData;

    public PlayerDailyStats dailyStats;

    /// <summary>
    /// Reads only the first row the query returns; if the joins match no row, indexing datas[0] on
    /// the empty list throws ArgumentOutOfRangeException before any field is set.
    /// </summary>
    public static UserRoleSrvData CreateWithPlayerDB()
    {
        UserRoleSrvData roleData = new UserRoleSrvData();

        // The WHERE clause joins every table on the player id (and user on p.uid), so a player
        // missing a row in any one of them drops out of the result.
        List<Dictionary<string, object>> datas = DataStore.Instance.Query("select p.*, u.icon, u.tz, pf.*, pt.*, pm.*, ppr.* from player as p, player_force as pf, player_team as pt, user as u, player_pvp_rank as ppr, player_money as pm where p.id=pf.player_id and p.id=pt.player_id and p.uid = u.id and pm.player_id=p.id and p.id=ppr.player_id");

        roleData.id = (int)datas[0]["id"];
        roleData.skin = (int)datas[0]["skin"];
        // A stored skin of 0 is replaced with a fixed default skin id; any other value is kept as
        // read.
        if (roleData.skin == 0)
            roleData.skin = 205001;

        // Hat and mask are not read from the row, so a role built here always starts with both at
        // 0.
        roleData.hat = 0;
        roleData.mask = 0;
        roleData.name = (string)datas[0]["name"];
        roleData.icon = (string)datas[0]["icon"];
        roleData.lv = (int)datas[0]["level"];
        roleData.exp = (int)datas[0]["exp"];
        roleData.ep = (int)datas[0]["ep"];
        roleData.ep_update = (int)datas[0]["ep_update"];
        roleData.gold = (int)datas[0]["gold"];
        roleData.diamond = (int)datas[0]["diamond"];
        roleData.pvpgold = (int)datas[0]["pvp_gold"];
        roleData.clggold = (int)datas[0]["clg_gold"];
        roleData.vip = (int)datas[0]["vip"];
        roleData.primary = (int)datas[0]["primary"];
        roleData.secondary = (int)datas[0]["secondary"];
        roleData.tertiary = (int)datas[0]["tertiary"];
        roleData.primarySkill = (int)datas[0]["primaryskill"];
        roleData.secondarySkill = (int)datas[0]["secondaryskill"];
        roleData.tertiaryskill = (int)datas[0]["tertiaryskill"];
        roleData.diamond_acc = (int)datas[0]["diamond_acc"];
        roleData.create_time = (int)datas[0]["create_time"];
        // Equipment levels sit at fixed indexes: 0 helmet, 1 vest, 2 uniform, 3 boot, 4 glove.
        // LansquenetRoleSrvData.InitWithDB uses the same order.
        roleData.equips = new int[5];
        roleData.equips[0] = (int)datas[0]["lv_helmet"];
        roleData.equips[1] = (int)datas[0]["lv_vest"];
        roleData.equips[2] = (int)datas[0]["lv_uniform"];
        roleData.equips[3] = (int)datas[0]["lv_boot"];
        roleData.equips[4] = (int)datas[0]["lv_glove"];

        // Columns slot1 to slot6 go to indexes 0 to 5, so slot1 is slots[0].
        roleData.slots = new int[6];
        roleData.slots[0] = (int)datas[0]["slot1"];
        roleData.slots[1] = (int)datas[0]["slot2"];
        roleData.slots[2] = (int)datas[0]["slot3"];
        roleData.slots[3] = (int)datas[0]["slot4"];
        roleData.slots[4] = (int)datas[0]["slot5"];
        roleData.slots[5] = (int)datas[0]["slot6"];

        roleData.pvp_xp = (int)datas[0]["pvp_xp"];
        roleData.tz = (int)datas[0]["tz"];
        // Reading the role also writes the time zone to LocalDataManager, so that save happens on
        // every call.
        Singleton<LocalDataManager>.Instance.SaveUserTimeZone(roleData.tz);

        roleData.gid = (int)datas[0]["gid"];

        roleData.rankData = new UserRankData();
        // pvp_xp is copied both to the role's own pvp_xp field and into rankData.
        roleData.rankData.pvpXp = (int)datas[0]["pvp_xp"];
        roleData.rankData.pvpRank = (int)datas[0]["pvp_rank"];
        roleData.rankData.rankXp = (int)datas[0]["rank_xp"];
        roleData.rankData.rankLevel = (int)datas[0]["rank_level"];
        roleData.rankData.todayRankXp = (int)datas[0]["today_rank_xp"];
        roleData.rankData.todayPvpRankXp = (int)datas[0]["today_pvp_xp"];
        roleData.rankData.todayWinTime = (int)datas[0]["today_gold_match_count"];
        roleData.rankData.totalWinTime = (int)datas[0]["won_count"];
        roleData.rankData.killCount = (int)datas[0]["kills"];
        roleData.rankData.deadCount = (int)datas[0]["death"];
        roleData.rankData.last20 = (string)datas[0]["last20"];
        // Init runs only after every rank field, including last20, has been assigned.
        roleData.rankData.Init();

        // Re-reads pvp_gold for this player id alone and overwrites the value taken from the join
        // above.
        datas = DataStore.Instance.Query("select pvp_gold from player_money where player_id=?", roleData.id);
        roleData.pvpgold = (int)datas[0]["pvp_gold"];

        return roleData;
    }

    /// <summary>
    /// Takes the first row of the player table with no filter, including account fields such as
    /// token, status, blocked and last_login; an empty table throws on datas[0].
    /// </summary>
    public static T_Player SelectPlayerTableData()
    {
        List<Dictionary<string, object>> datas = DataStore.Instance.Query("select p.* from player as p ");

        T_Player t_player = new T_Player();
        t_player.Id = (int)datas[0]["id"];
        t_player.Uid = (int)datas[0]["uid"];
        t_player.Gid = (int)datas[0]["gid"];
        t_player.Ot = (int)datas[0]["ot"];
        t_player.Name = (string)datas[0]["name"];
        t_player.Skin = (int)datas[0]["skin"];
        t_player.Level = (int)datas[0]["level"];
        t_player.Exp = (int)datas[0]["exp"];
        t_player.ep = (int)datas[0]["ep"];
        t_player.Ep_update = (int)datas[0]["ep_update"];
        t_player.Vip = (int)datas[0]["vip"];
        t_player.Diamond_acc = (int)datas[0]["diamond_acc"];
        t_player.Create_time = (int)datas[0]["create_time"];
        t_player.Status = (int)datas[0]["status"];
        t_player.Token = (string)datas[0]["token"];
        t_player.Blocked = (int)datas[0]["blocked"];
        t_player.Last_login = (int)datas[0]["last_login"];

        return t_player;
    }
}
#endregion

/// <summary>
/// State of one LansquenetRoleSrvData unit, filled from a DataStore row and duplicated with Clone.
/// </summary>
public class LansquenetRoleSrvData
{
    public int id;
    public int lansq_id;
    public int lv;
    public int exp;
    public int star;
    public int[] equips;
    public int primary;
    public int secondary;

    /// <summary>
    /// The level column goes into lv; equips uses the same five-slot order as the player role.
    /// </summary>
    public void InitWithDB(Dictionary<string, object> data)
    {
        id = (int)data["id"];
        lansq_id = (int)data["lansq_id"];
        exp = (int)data["exp"];
        lv = (int)data["level"];
        star = (int)data["star"];
        equips = new int[5];
        equips[0] = (int)data["lv_helmet"];
        equips[1] = (int)data["lv_vest"];
        equips[2] = (int)data["lv_uniform"];
        equips[3] = (int)data["lv_boot"];
        equips[4] = (int)data["lv_glove"];
        primary = (int)data["primary"];
        secondary = (int)data["secondary"];
    }

    /// <summary>
    /// Copies equips into a new array so the two objects never share one; equips must be set first,
    /// or equips.Length throws.
    /// </summary>
    public LansquenetRoleSrvData Clone()
    {
        LansquenetRoleSrvData data = new LansquenetRoleSrvData();
        data.id = id;
        data.lansq_id = lansq_id;
        data.lv = lv;
        data.exp = exp;
        data.star = star;
        data.equips = new int[equips.Length];
        for (int i = 0; i < equips.Length; i++)
        {
            data.equips[i] = equips[i];
        }
        data.primary = primary;
        data.secondary = secondary;

        return data;
    }
}

#region class WeaponPartUpgrade
/// <summary>
/// primary upgrade record for one weapon part.
/// </summary>
public class WeaponPartUpgrade
{
    public int id;
    
    public int PartID;
    public float _Curtime;
    public int WeaponPartUpgradeID;
    public int playerWeaponID;
    public UpgradePhase UpgradeState;
    /// <summary>
    /// Sets only the four ids; _Curtime and UpgradeState keep whatever they held before.
    /// </summary>
    public void Init(int _id, int _partID, int _WeaponPartUpgradeID, int _playerWeaponID)
    {
        id = _id;
        PartID = _partID;
        WeaponPartUpgradeID = _WeaponPartUpgradeID;
        playerWeaponID = _playerWeaponID;
    }
}
#endregion
#region class WeaponSrvData
public class WeaponSrvData
{
    public int id;
    public int weapon_id;
    public int lv;
    public int star;
    public int exp;
    public int star_exp;
    public int appraise;
    public int[] widgets;
    public int expire;
    public int locked;
    public int rev_id;
    public int create_time;
    public int equiped;

    /// <summary>
    /// Goes through a JSON string so JsonMapper can fill the public fields whose names match the
    /// JSON keys.
    /// </summary>
    public static WeaponSrvData CreateWithSrvJsonData(JsonData data)
    {
        WeaponSrvData wsData = JsonMapper.ToObject<WeaponSrvData>(data.ToJson());

        return wsData;
    }

    public void InitWithDB(Dictionary<string, object> data)
    {
        id = (int)data["id"];
        weapon_id = (int)data["weapon_id"];
        lv = (int)data["level"];
        star = (int)data["star"];
        exp = (int)data["exp"];
        star_exp = (int)data["star_exp"];
        appraise = (int)data["appraise"];
        expire = (int)data["expire"];
        locked = (int)data["locked"];
        rev_id = (int)data["rev_id"];
        // A stored rev_id of 0 is replaced with a fixed default id.
        if (rev_id == 0)
            rev_id = 1011;

        create_time = (int)data["create_time"];
        // Widget levels by index: 0 crit, 1 rof, 2 ammo, 3 precise, 4 penetrate, 5 recoil.
        widgets = new int[6];
        widgets[0] = (int)data["lv_crit"];
        widgets[1] = (int)data["lv_rof"];
        widgets[2] = (int)data["lv_ammo"];
        widgets[3] = (int)data["lv_precise"];
        widgets[4] = (int)data["lv_penetrate"];
        widgets[5] = (int)data["lv_recoil"];
        equiped = (int)data["equiped"];
    }

    /// <summary>
    /// MemberwiseClone copies the int fields but shares the widgets array, so the array is replaced
    /// with a copy. Changing the copy's widgets[0] from 2 to 3 leaves the source at 2.
    /// </summary>
    public WeaponSrvData DeepCopy()
    {
        WeaponSrvData ws = (WeaponSrvData)MemberwiseClone();
        int[] arr = new int[widgets.Length];
        for (int i = 0; i < widgets.Length; i++)
        {
            arr[i]=widgets[i];
        }
        ws.widgets = arr;
        return ws;
    }
}
#endregion

#region class ConsumeSrvData
public class ConsumeItemSrvData
{
    public int id;
    public int count;
}

public class ConsumeSrvData
{
    public ConsumeItemSrvData[] data;

    public static ConsumeSrvData CreateWithSrvJsonData(JsonData data)
    {
        ConsumeSrvData csd = new ConsumeSrvData();
        // Expects the JSON to be an array of objects with id and count keys, each mapped to one
        // ConsumeItemSrvData.
        csd.data = JsonMapper.ToObject<ConsumeItemSrvData[]>(data.ToJson());


        return csd;
    }
}
#endregion

public class StageResultSrvData
{
    public int id;
    public Dictionary<string, int> stars;
    public int status;
    public int times;
    public int days;
    public int score;
    public int reset;

     /// <summary>
     /// The stage_level_id column goes into id and the day column into days.
     /// </summary>
     public void InitWithDB(Dictionary<string, object> data)
    {
        id = (int)data["stage_level_id"];
        status = (int)data["status"];
        times = (int)data["times"];
        score = (int)data["score"];
        days = (int)data["day"];
        reset = (int)data["reset"];
        string starsdata = (string)data["stars"];
        // stars stays null when the column is null or empty. Otherwise the text must be a JSON
        // object of string keys to ints: {"a":1} gives one entry with value 1.
        if(starsdata != null && starsdata != string.Empty)
            stars = JsonMapper.ToObject<Dictionary<string, int>>(starsdata);  
    }
}

#region class AccountLoginSrvData
public class PlayerPart
{
    public int id;
    public string name;
    public int level;
    public int gid; 
}
public class AccountLoginSrvData
{
    public string token;
    public int type;
    public string fb_id;
    public string gc_id;
    public string gp_id;

    public int pid;
    public PlayerPart[] players;

    /// <summary>
    /// Nested players objects are mapped into PlayerPart entries by the same field-name matching.
    /// </summary>
    public static AccountLoginSrvData CreateWithSrvJsonData(JsonData data)
    {
        AccountLoginSrvData albData = JsonMapper.ToObject<AccountLoginSrvData>(data.ToJson());

        return albData;
    }
}
#endregion
#region class DecorationSrvData
public class DecorationSrvData
{
    public int ID;
    public string name;
    public int Quality;
    public int isEquip;

    public static DecorationSrvData CreateWithSrvJsonData(JsonData data)
    {
        DecorationSrvData ddmData = JsonMapper.ToObject<DecorationSrvData>(data.ToJson());

        return ddmData;
    }
}
#endregion
#region ChapterItem
/// <summary>
/// Links a chapter to its hot-update downloader and keeps track of the callbacks attached to that
/// downloader's events.
/// </summary>
public class ChapterItem
{
    public int ChapterID;
    public Outset.Chapter chapter;

    public FrameWork.HotUpdate.MultiDownloader downloader;

    public bool isLoadComplete()
    {
        return false;
    }

    /// <summary>
    /// Enqueues only when a downloader exists and is not already in DownloadMgr's queue, so
    /// repeated calls never queue it twice. completeCallback runs straight after enqueueing, not
    /// when the download ends, and never runs when nothing was queued.
    /// </summary>
    public void StartDwonLoad(Action completeCallback)
    {
        if (this.downloader != null && !FrameWork.Singleton<FrameWork.HotUpdate.DownloadMgr>.Instance.DownloadQueue.Contains(downloader))
        {
            FrameWork.Singleton<FrameWork.HotUpdate.DownloadMgr>.Instance.DownloadQueue.Enqueue(this.downloader);

            if (completeCallback != null)
                completeCallback();
        }
    }

    /// <summary>
    /// Each field remembers the one delegate attached to the matching downloader event. While it is
    /// non-null, further registrations for that event are ignored.
    /// </summary>
    private Action<string> _loadingCallback;
    private Action<string> _loadCompleteCallback;
    private Action<string> _loadFaillCallback;
    private Action<string> _NetNomralCallback;

    /// <summary>
    /// The first caller wins until UnRegistrationDownLoad clears the field. downloader must be set,
    /// or the subscription throws.
    /// </summary>
    public void RegistrationDownLoad(Action<string> loadingCallback)
    {
        if (_loadingCallback == null)
        {
            _loadingCallback = loadingCallback;

            this.downloader.OnDownLoading += loadingCallback;
        }
    }

    public void RegistrationDownLoadComplete(Action<string> loadCompleteCallback)
    {
        // While the downloader is downloading, the call returns without storing or subscribing
        // anything, so it has to be repeated later.
        if (downloader.isDownloading)
        {
            return;
        }

        if (_loadCompleteCallback == null)
        {
            _loadCompleteCallback = loadCompleteCallback;

            this.downloader.OnDownloadSuccess += loadCompleteCallback;
        }
    }

    /// <summary>
    /// Clears the stored field and removes the delegate passed in. Passing the same delegate used
    /// at registration keeps the field and the event subscription in step.
    /// </summary>
    public void UnRegistrationDownLoad(Action<string> loadingCallback)
    {
        if (_loadingCallback != null)
        {
            _loadingCallback = null;

            this.downloader.OnDownLoading -= loadingCallback;
        }
    }

    public void UnRegistrationDownLoadComplete(Action<string> loadCompleteCallback)
    {
        if (_loadCompleteCallback != null)
        {
            _loadCompleteCallback = null;

            this.downloader.OnDownloadSuccess -= loadCompleteCallback;
        }
    }


    /// <summary>
    /// Failure here means the downloader's OnNetWorkTooLower event.
    /// </summary>
    public void RegistrationDownLoadFail(Action<string> loadFaillCallback)
    {
        if (_loadFaillCallback == null)
        {
            _loadFaillCallback = loadFaillCallback;

            this.downloader.OnNetWorkTooLower += loadFaillCallback;
        }
    }

    public void UnRegistrationDownLoadFail(Action<string> loadFaillCallback)
    {
        if (_loadFaillCallback != null)
        {
            _loadFaillCallback = null;

            this.downloader.OnNetWorkTooLower -= loadFaillCallback;
        }
    }

    /// <summary>
    /// Subscribes to OnNetWorkNormal under the same one-subscriber rule as the other registrations.
    /// </summary>
    public void RegistrationDownLoadNormal(Action<string> NetNomralCallback)
    {
        if (_NetNomralCallback == null)
        {
            _NetNomralCallback = NetNomralCallback;

            this.downloader.OnNetWorkNormal += NetNomralCallback;
        }
    }

    public void UnRegistrationDownLoadNormal(Action<string> NetNomralCallback)
    {
        if (_NetNomralCallback != null)
        {
            _NetNomralCallback = null;

            this.downloader.OnNetWorkNormal -= NetNomralCallback;
        }
    }
}

#endregion
/// <summary>
/// Picks a chapter by index and type and a level by index and type.
/// </summary>
public struct StageSelect
{
    public int cIndex;
    public ChapterType cType;
    public int lIndex;
    public LevelType lType;


    public StageSelect(int chapterIndex, ChapterType chapterType, int levelIndex, LevelType levelType)
    {
        cIndex = chapterIndex;
        cType = chapterType;
        lIndex = levelIndex;
        lType = levelType;
    }

    /// <summary>
    /// Builds a new value on each access: chapter 1 and level 1, both of Normal type.
    /// </summary>
    public static StageSelect Default
    {
        get
        {
            return new StageSelect(1, ChapterType.Normal, 1, LevelType.Normal);
        }
    }
}
