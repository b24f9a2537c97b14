/*
 * Keeps the player's role data, currencies and per-module status rows in step with change events
 * from the local data store, and runs the energy (EP) regeneration clock. InitUserRoleData builds
 * userRoleInfo, and InitPlayerModuleStatus registers the store handlers and fills the module
 * cache. Both need to run before InitEp, which reads module 301 and userRoleInfo. InitEp gets the
 * server time, credits energy earned while away and arms the countdown that Update then advances
 * with unscaled frame time. At each elapsed interval Update writes the new anchor to module 301,
 * asks the server to add energy and sends UI events.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using FrameWork;
using FrameWork.Commercialization;

public class UserRoleManager:Singleton<UserRoleManager>
{

    /// <summary>
    /// Current clock in seconds since 1970: set from server time by InitEp, then advanced by Update
    /// each frame.
    /// </summary>
    public double currnettime = 0;


    /// <summary>
    /// Clock value at which the next energy point is due; Update moves it forward by whole
    /// intervals.
    /// </summary>
    public double willtime = 0;

    /// <summary>
    /// 是否开启体力计时
    /// </summary>
    public bool IsStartEpTime = false;

    /// <summary>
    /// 游戏角色数据改变事件处理函数
    /// </summary>
    public event Action<UserRoleSrvData> OnPlayerDataChanged;

    /// <summary>
    /// 金钱改变事件处理函数
    /// </summary>
    public event Action<int, int> onMoneyChanged;

    /// <summary>
    /// 游戏角色模块服务器数据
    /// </summary>
    public event Action<PlayerModuleStatus> OnPlayerModuleStatus;

    /// <summary>
    /// 用户角色数据
    /// </summary>
    public UserRoleInfo userRoleInfo
    {
        get;
        private set;
    }

    /// <summary>
    /// 是否已经获取到时间
    /// </summary>
    bool GetNetTime = false;

    /// <summary>
    /// Seconds per energy point, already scaled by the VIP card's energy promotion; set only in
    /// InitEp.
    /// </summary>
    int duringtime;

    /// <summary>
    /// Accumulates unscaled frame time so that the countdown event is sent about once per second.
    /// </summary>
    float delatime;

    /// <summary>
    /// 是否已经获取到时间
    /// </summary>
    public bool IsGetNetTime
    {
        get
        {
            return GetNetTime;
        }
    }


    /// <summary>
    /// 初始化体力的计时
    /// </summary>
    public void InitEp(System.Action callback)
    {
        // The work runs only inside the server-time callback, so nothing here is set up until the
        // reply arrives.
        NetTimeService.Instance.GetNetTime((string time)=>{
            duringtime = (int)(StaticValueManager.Instance.GetStaticValue(StaticType.EnergyRecoveryTime) * VipController.Instance.currentCard.energyPromote);
            int playerEp = 0;
            PlayerModuleStatus status = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(301);
            if (status != null)
            {
                playerEp = status.int1;
            }

            DateTime dt1970 = new DateTime(1970, 1, 1, 0, 0, 0);
            double realTime = 0; 

            // The server time string is turned into whole seconds since 1970 so that it can be
            // compared with module 301's int1, which holds the last recovery anchor in the same
            // units.
            TimeSpan toNow = DateTime.Parse(time) - dt1970;
            realTime = (int)toNow.TotalSeconds;

            // Whole intervals elapsed since the anchor. Example: duringtime 300, anchor 1000, now
            // 1950 gives 950 / 300 = 3 points.
            int during = ((int)(realTime - playerEp) / duringtime);
            // The anchor moves forward only by whole intervals (1000 + 3 * 300 = 1900), so the
            // partial 50 seconds still count toward the next point.
            int currenttime = playerEp + during * duringtime;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());

            dic.Add("type", "301");
            dic.Add("Int_1", currenttime.ToString());

            dic.Add("Int_2", "0");

            dic.Add("Int_3", "0");

            dic.Add("Int_4", "0");

            dic.Add("Int_5", "0");

            int Int6 = 0;
            if (status != null)
            {
                Int6 = status.int6;
            }
            dic.Add("Int_6", Int6.ToString());

            // Saves the advanced anchor in Int_1 and keeps int6. Int_2 to Int_5 are written as
            // zero.
            module_state.Instance.UpdateModule_State(dic, (LitJson.JsonData date) =>
            {
                return;
            }, null, null);

            Dictionary<string, string> paramDic = new Dictionary<string, string>();
            paramDic.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());

            // Below the cap, the full earned count is granted and the countdown starts. With the
            // numbers above, the next point is 300 - 950 % 300 = 250 seconds away, so willtime =
            // now + 250.
            if (Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep + during < userRoleInfo.GetMaxEp())
            {
                int willCurrettime = duringtime - ((int)(realTime - playerEp)) % duringtime;
                Singleton<UserRoleManager>.Instance.currnettime = realTime;
                Singleton<UserRoleManager>.Instance.willtime = willCurrettime + realTime;
                Singleton<UserRoleManager>.Instance.IsStartEpTime = true;
                paramDic.Add("num", during.ToString());
            }
            else
            {
                // At or over the cap, only the missing amount is requested and the countdown stays
                // off.
                int haveNum = userRoleInfo.GetMaxEp() - Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
                paramDic.Add("num", haveNum.ToString());
            }
            // GetNetTime turns true only when this grant succeeds, and Update waits for that flag.
            AddAndSubEpService.Instance.AddAndSubEp(paramDic,(LitJson.JsonData succ) =>
            {
                GetNetTime = true;
                EventDispatcher.SendEvent("ShowLevelEP");

            }, null, null);
            // The callback runs right after the requests are sent, without waiting for their
            // replies.
            if (callback != null)
            {
                callback();
            }

        }, (string code)=>{
            // If the server time fails, the callback still runs, but energy is not credited and
            // the clock stays off.
            if (callback != null)
            {
                callback();
            }
        });


    }


    /// <summary>
    /// Removes the same eight handlers that InitPlayerModuleStatus registers.
    /// </summary>
    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_daily_stats), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_force), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_team), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.user), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_pvp_rank), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_money), OnMoneyChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_module_status), OnPlayerModuleStatusChange);
    }

    /// <summary>
    /// options holds the table name, the event type and the changed row. Only the row is read, and
    /// it must contain type and int1 to int6 as ints.
    /// </summary>
    object[] OnPlayerModuleStatusChange(bool hasCallback, object[] options)
    {
        string tblName = (string)options[0];
        DataStoreEventType evt = (DataStoreEventType)options[1];
        Dictionary<string, object> data = (Dictionary<string, object>)options[2];
        int moduleType = (int)data["type"];
        PlayerModuleStatus ps;
        // A cached object is updated in place, so any reference taken earlier from
        // GetPlayerModuleStatus sees the new values.
        if (_playerModuleStatus.TryGetValue(moduleType, out ps))
        {
            ps.int1 = (int)data["int1"];
            ps.int2 = (int)data["int2"];
            ps.int3 = (int)data["int3"];
            ps.int4 = (int)data["int4"];
            ps.int5 = (int)data["int5"];
            ps.int6 = (int)data["int6"];
        }
        else
        {
            ps = new PlayerModuleStatus();
            ps.type = (int)data["type"];
            ps.int1 = (int)data["int1"];
            ps.int2 = (int)data["int2"];
            ps.int3 = (int)data["int3"];
            ps.int4 = (int)data["int4"];
            ps.int5 = (int)data["int5"];
            ps.int6 = (int)data["int6"];
            _playerModuleStatus.Add(moduleType, ps);
        }
        // Listeners are told after the cache is updated, so they can read the new values through
        // GetPlayerModuleStatus.
        EventDispatcher.SendEvent(DataEventDef.Data_PlayerModuleStatus_Change, ps.type);
        if (OnPlayerModuleStatus != null)
        {
            OnPlayerModuleStatus(ps);
        }
        return null;
    }

    /// <summary>
    /// Called for six player tables. It rebuilds server data from the local store, and it needs
    /// userRoleInfo to exist already.
    /// </summary>
    object[] OnPlayerChange(bool hasCallback, object[] options)
    {
        UserRoleSrvData srvData = UserRoleSrvData.CreateWithPlayerDB();
        userRoleInfo.Init(srvData);
        if (OnPlayerDataChanged != null)
        {
            OnPlayerDataChanged(srvData);
        }
        return null;
    }


    /// <summary>
    /// Called through GameRoot's onUpdate once Init has run. It does nothing until userRoleInfo is
    /// set.
    /// </summary>
    void Update()
    {
        if (Singleton<UserRoleManager>.Instance.userRoleInfo == null)
            return;
        // The clock ticks only when all of these hold: InitEp's grant has succeeded, energy is
        // below the cap, the countdown is armed and both clock values are nonzero.
        if (GetNetTime && Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep < userRoleInfo.GetMaxEp() && IsStartEpTime == true && currnettime != 0 && willtime != 0)
        {
            if (currnettime >= willtime)
            {
                int during = 0;
                // Counts every interval missed, including the one due now. With duringtime 300 and
                // an overshoot of 650: 650 / 300 + 1 = 3. For an overshoot under 300, both
                // branches give 1.
                if (currnettime - willtime >= duringtime)
                {
                    during = ((int)(currnettime - willtime)) / duringtime + 1;
                }
                else
                {
                    during = 1;
                }
                // The due time moves by whole intervals, so it stays on the same grid as the
                // anchor.
                willtime = willtime + during * duringtime;
                int oldPlayerEp = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;

                PlayerModuleStatus status = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(301);
                int playerEp = status != null ? status.int1 : 0;
                // The new anchor is based on the cached int1, which the module-status handler
                // updates when the store reports the saved row.
                int currenttime = playerEp + during * duringtime;
                Dictionary<string, string> modulestatus
                    = new Dictionary<string, string>();
                modulestatus.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());

                modulestatus.Add("type", "301");
                modulestatus.Add("Int_1", currenttime.ToString());

                modulestatus.Add("Int_2", "0");

                modulestatus.Add("Int_3", "0");

                modulestatus.Add("Int_4", "0");

                modulestatus.Add("Int_5", "0");
                int Int6 = 0;
                if (status != null)
                {
                    Int6 = status.int6;
                }
                modulestatus.Add("Int_6", Int6.ToString());

                module_state.Instance.UpdateModule_State(modulestatus, (LitJson.JsonData date) =>
                {
                    return;
                }, null, null);

                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("num", during.ToString());
                param.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                // oldPlayerEp is captured before the request, so the animation event gets the
                // before and after values.
                AddAndSubEpService.Instance.AddAndSubEp(param,(LitJson.JsonData succ) =>
                {
                    
                    int newPlayerEp = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
                    EventDispatcher.SendEvent("UserInforWidget_ShowEPAni", newPlayerEp,oldPlayerEp);
                    EventDispatcher.SendEvent("ShowLevelEP");
                }, null, null);
            }

            else
            {

                // Unscaled time keeps the countdown running while the game's time scale is changed
                // or paused.
                currnettime += Time.unscaledDeltaTime;
                delatime += Time.unscaledDeltaTime;
                // The UI receives the seconds left until the next point, at most about once per
                // second.
                if (delatime >= 1f)
                {
                    delatime = 0f;
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_EP_ChangeTime, (willtime - currnettime));
                }

            }
        }
        else if (GetNetTime && Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep >= userRoleInfo.GetMaxEp())
        {
            // When the cap is reached the countdown turns off. In this class, only InitEp turns it
            // back on.
            IsStartEpTime = false;
        }
        else
        {
            IsStartEpTime = false;
        }
    }

    /// <summary>
    /// Copies the four currency columns from the changed row, but listeners are given only gold and
    /// diamond.
    /// </summary>
    object[] OnMoneyChange(bool hasCallback, object[] options)
    {
        Dictionary<string, object> data = (Dictionary<string, object>)options[2];
        userRoleInfo.srvData.gold = (int)data["gold"];
        userRoleInfo.srvData.diamond = (int)data["diamond"];
        userRoleInfo.srvData.pvpgold = (int)data["pvp_gold"];
        userRoleInfo.srvData.clggold = (int)data["clg_gold"];
        if(onMoneyChanged != null)
        {
            onMoneyChanged(userRoleInfo.srvData.gold, userRoleInfo.srvData.diamond);
        }
        return null;
    }

    /// <summary>
    /// Hooks Update and OnDestroy into GameRoot's callbacks. It always returns true.
    /// </summary>
    public bool Init()
    {
        GameRoot.Instance.onUpdate += Update;
        GameRoot.Instance.onDestroy += OnDestroy;
        return true;
    }

    /// <summary>
    /// With userRoleInfo set to null, Update returns early and the money getters can no longer be
    /// used. Event handlers stay registered.
    /// </summary>
    public void Clear()
    {
        userRoleInfo = null;
        _playerModuleStatus.Clear();
    }

    /// <summary>
    /// Cache of module status rows, keyed by module type. It is filled by InitPlayerModuleStatus
    /// and kept current by OnPlayerModuleStatusChange.
    /// </summary>
    Dictionary<int, PlayerModuleStatus> _playerModuleStatus = new Dictionary<int, PlayerModuleStatus>();
    public Dictionary<int, PlayerModuleStatus> PlayerMoudleStatus
    {
        get { return _playerModuleStatus; }
    }

    /// <summary>
    /// Handlers are registered before the initial query, so store changes after this point reach
    /// the cache.
    /// </summary>
    public void InitPlayerModuleStatus()
    {
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_daily_stats), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_force), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_team), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.user), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_pvp_rank), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_money), OnMoneyChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_module_status), OnPlayerModuleStatusChange);
        List<Dictionary<string, object>> statuses = DataStore.Instance.Query("select * from player_module_status");
        for(int i = 0; i < statuses.Count; ++i)
        {
            PlayerModuleStatus ps = new PlayerModuleStatus();
            ps.type = (int)statuses[i]["type"];
            ps.int1 = (int)statuses[i]["int1"];
            ps.int2 = (int)statuses[i]["int2"];
            ps.int3 = (int)statuses[i]["int3"];
            ps.int4 = (int)statuses[i]["int4"];
            ps.int5 = (int)statuses[i]["int5"];
            ps.int6 = (int)statuses[i]["int6"];
            // If the query returns a type more than once, the first row is kept.
            if(!_playerModuleStatus.ContainsKey(ps.type))
            {
                _playerModuleStatus.Add(ps.type, ps);
            }
        }
    }




    /// <summary>
    /// Builds role data from the local store at once, then sends the last-login request. Callback
    /// runs only when that request succeeds.
    /// </summary>
    public void InitUserRoleData(Action Callback = null)
    {
        userRoleInfo = new UserRoleInfo();
        UserRoleSrvData srvdata = UserRoleSrvData.CreateWithPlayerDB();
        userRoleInfo.Init(srvdata);
        T_Player player = UserRoleSrvData.SelectPlayerTableData();
        userRoleInfo.setPlayerTable(player);
        int lastLogin = player.last_login;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("pid", srvdata.id.ToString());
        // On success, the player data is read again from the local store and applied to the same
        // userRoleInfo object.
        LastloginServer.Instance.LastLoginLocation(param, (LitJson.JsonData data) =>
        {
            srvdata = UserRoleSrvData.CreateWithPlayerDB();
            player = UserRoleSrvData.SelectPlayerTableData();
            userRoleInfo.Init(srvdata);
            userRoleInfo.setPlayerTable(player);
            // Compares Last_login with the creation day of year. For example, creation on day 100
            // and Last_login 102 gives 2, which sends the three-day login event.
            if (userRoleInfo.playerTable.Last_login - TimeUtil.GetServerTS(userRoleInfo.playerTable.Create_time).DayOfYear == 2)
            {
                SDK.SniperSDKMgr.GetInstance().adjustManager.Login3DaysEvent();
            }
            if (Callback != null)
            {
                Callback();
            }
        }, null, null);
    }

    /// <summary>
    /// Returns null for types that are not cached, so callers such as InitEp fall back to zero
    /// values.
    /// </summary>
    public PlayerModuleStatus GetPlayerModuleStatus(int type)
    {
        if (_playerModuleStatus.ContainsKey(type))
            return _playerModuleStatus[type];
        return null;
    }

    /// <summary>
    /// 根据位置获取用户安装的武器
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public WeaponData GetUserRoleWeapon(WeaponPosType type)
    {
        if (userRoleInfo == null)
            return null;

        // Only the primary slot is resolved. Every other position returns null.
        if (type == WeaponPosType.Primary)
        {
            return userRoleInfo.GetPrimaryWeapon();
        }
        return null;
    }

    /// <summary>
    /// Types not listed here give 0. userRoleInfo must be set, or reading srvData will throw.
    /// </summary>
    public int GetMoneyWithType(PriceType type)
    {
        int result = 0;
        switch(type)
        {
            case PriceType.Gold:
                result = userRoleInfo.srvData.gold;
                break;

            case PriceType.Diamond:
                result = userRoleInfo.srvData.diamond;
                break;

            case PriceType.PKCoin:
                result = userRoleInfo.srvData.pvpgold;
                break;

            case PriceType.ChlgCoin:
                result = userRoleInfo.srvData.clggold;
                break;
        }
        return result;
    }

    /// <summary>
    /// True only when id matches the loaded player's server id. userRoleInfo must be set.
    /// </summary>
    public bool IsPlayerId(int id)
    {
        return userRoleInfo.srvData.id == id ? true : false;
    }

}
