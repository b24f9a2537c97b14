/*
 * Runs the login-time daily reset. After checking pid and the player row, it compares the player's
 * stored Last_login with the current UTC day of year. On a new day it regenerates daily tasks,
 * resets module states 201, 202 and 2, adds the advertisement module state and zeroes that day's
 * gacha counts. It then stores the day in Last_login and replies through DataManager.handleData
 * with a player-row sync built by Updatelast. LastLogin takes the day from a network query and
 * replies in its callback, falling back to the device's UTC day, while LastLoginLocation uses the
 * UTC day and replies at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Outset;

public class LastloginServer
{
    /// <summary>
    /// Created on first access to Instance and shared afterwards.
    /// </summary>
    private static LastloginServer _instance;
    public static LastloginServer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LastloginServer();
            }

            return _instance;
        }
    }
    public void LastLogin(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData jsonData = new JsonData();
        string temp;
        requestParam.TryGetValue("pid", out temp);
        if (string.IsNullOrEmpty(temp))
        {
            jsonData["ec"] = GameErrorCode.PARAM_LACK;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }
        // pid must be numeric text, because Convert.ToInt32 throws on other text instead of
        // producing an error code.
        int id = System.Convert.ToInt32(temp);

        // A missing player row is reported as USER_NOT_EXIST before any task or module state is
        // touched.
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", id);
        if (player == null)
        {
            jsonData["ec"] = GameErrorCode.USER_NOT_EXIST;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }

        // A null query result means there are no task rows yet, so tasks are generated and the
        // reply is ignored. If the day also changed, InitDailyTaskService runs a second time
        // below.
        List<T_PlayerDailyTask> playerdaily = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        if (playerdaily == null)
        {
            DailyTaskService.Instance.InitDailyTaskService(json =>
            {

            });
        }
        // Days are compared as day-of-year numbers, so only a larger number counts as a new day:
        // old 120 and now 121 runs the reset, while old 365 and now 1 does not.
        int now = ToolUtil.getUTCDayNumOfYear();
        int oldlogin = player.Last_login;
        if (oldlogin < now)
        {
            DailyTaskService.Instance.InitDailyTaskService(json =>
            {

            });
            // These module_state calls use the signed-in user's id from UserRoleManager rather
            // than the pid from the request, and they ignore their replies.
            Dictionary<string, string> requestParamLogin = new Dictionary<string, string>();
            requestParamLogin.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            requestParamLogin.Add("type", "201");
            requestParamLogin.Add("Int_1", "0");
            requestParamLogin.Add("Int_2", "0");
            requestParamLogin.Add("Int_3", "0");
            requestParamLogin.Add("Int_4", "0");
            requestParamLogin.Add("Int_5", "0");
            requestParamLogin.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParamLogin, date =>
            {

            });
            Dictionary<string, string> requestParamLogin1 = new Dictionary<string, string>();
            requestParamLogin1.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            requestParamLogin1.Add("type", "202");
            requestParamLogin1.Add("Int_1", "0");
            requestParamLogin1.Add("Int_2", "0");
            requestParamLogin1.Add("Int_3", "0");
            requestParamLogin1.Add("Int_4", "0");
            requestParamLogin1.Add("Int_5", "0");
            requestParamLogin1.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParamLogin1, date =>
            {

            });
            Dictionary<string, string> requestParamLogin2 = new Dictionary<string, string>();
            // Type 2 keeps the int2 value of module status 2, or 0 if there is none, while every
            // other field is zeroed.
            PlayerModuleStatus pms = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(2);
            requestParamLogin2.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            requestParamLogin2.Add("type", "2");
            requestParamLogin2.Add("Int_1", "0");
            if (pms == null)
            {
                requestParamLogin2.Add("Int_2", "0");
            }
            else
            {
                requestParamLogin2.Add("Int_2", pms.int2.ToString());
            }

            requestParamLogin2.Add("Int_3", "0");
            requestParamLogin2.Add("Int_4", "0");
            requestParamLogin2.Add("Int_5", "0");
            requestParamLogin2.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParamLogin2, date =>
            {

            });
            module_state.Instance.AddModule_State(Constant.Advertisement);
            // This player's per-day gacha counters are cleared in the table directly.
            DBManager.Instance.executeUpdate("update player_daily_stats set ggacha_count=0, dgacha_count=0 where player_id=?", id);
        }

        // The reply is sent only from one of these two callbacks, so succ runs after the network
        // day query finishes. A successful query's day becomes Last_login, and a failed query
        // falls back to the UTC day.
        ToolUtil.getTodayNumOfYearAtNet(new Action<int>((succedday) =>
        {

            now = succedday;
            player.Last_login = now;
            JsonData sync = new JsonData();
            sync = Updatelast(player);
            jsonData["ec"] = 0;
            jsonData["sync"] = sync;
            Debug.Log("data:" + jsonData.ToJson());
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
        }), new Action<int>((failday) =>
        {

            now = ToolUtil.getUTCDayNumOfYear();
            player.Last_login = now;
            JsonData sync = new JsonData();
            sync = Updatelast(player);
            jsonData["ec"] = 0;
            jsonData["sync"] = sync;
            Debug.Log("data:" + jsonData.ToJson());
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
        }));

    }


    public void LastLoginLocation(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData jsonData = new JsonData();
        string temp;
        requestParam.TryGetValue("pid", out temp);
        if (string.IsNullOrEmpty(temp))
        {
            jsonData["ec"] = GameErrorCode.PARAM_LACK;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }
        int id = System.Convert.ToInt32(temp);

        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", id);
        if (player == null)
        {
            jsonData["ec"] = GameErrorCode.USER_NOT_EXIST;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }

        List<T_PlayerDailyTask> playerdaily = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        if (playerdaily == null)
        {
            DailyTaskService.Instance.InitDailyTaskService(json =>
            {

            });
        }
        int now = ToolUtil.getUTCDayNumOfYear();
        int oldlogin = player.Last_login;
        // Unlike LastLogin, any different day number triggers the reset, including a year rollover
        // such as old 365 and now 1.
        if (oldlogin != now)
        {
            DailyTaskService.Instance.InitDailyTaskService(json =>
            {

            });
            Dictionary<string, string> requestParamLogin = new Dictionary<string, string>();
            requestParamLogin.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            requestParamLogin.Add("type", "201");
            requestParamLogin.Add("Int_1", "0");
            requestParamLogin.Add("Int_2", "0");
            requestParamLogin.Add("Int_3", "0");
            requestParamLogin.Add("Int_4", "0");
            requestParamLogin.Add("Int_5", "0");
            requestParamLogin.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParamLogin, date =>
            {

            });
            Dictionary<string, string> requestParamLogin1 = new Dictionary<string, string>();
            requestParamLogin1.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            requestParamLogin1.Add("type", "202");
            requestParamLogin1.Add("Int_1", "0");
            requestParamLogin1.Add("Int_2", "0");
            requestParamLogin1.Add("Int_3", "0");
            requestParamLogin1.Add("Int_4", "0");
            requestParamLogin1.Add("Int_5", "0");
            requestParamLogin1.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParamLogin1, date =>
            {

            });
            Dictionary<string, string> requestParamLogin2 = new Dictionary<string, string>();
            PlayerModuleStatus pms = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(2);
            requestParamLogin2.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            requestParamLogin2.Add("type", "2");
            requestParamLogin2.Add("Int_1", "0");
            if (pms == null)
            {
                requestParamLogin2.Add("Int_2", "0");
            }
            else
            {
                requestParamLogin2.Add("Int_2", pms.int2.ToString());
            }

            requestParamLogin2.Add("Int_3", "0");
            requestParamLogin2.Add("Int_4", "0");
            requestParamLogin2.Add("Int_5", "0");
            requestParamLogin2.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParamLogin2, date =>
            {

            });
            module_state.Instance.AddModule_State(Constant.Advertisement);
            DBManager.Instance.executeUpdate("update player_daily_stats set ggacha_count=0, dgacha_count=0 where player_id=?", id);
        }
        // The day is read again from the UTC clock and the reply is sent synchronously, with no
        // network lookup.
        now = ToolUtil.getUTCDayNumOfYear();
        player.Last_login = now;
        JsonData sync1 = new JsonData();
        sync1 = Updatelast(player);
        jsonData["ec"] = 0;
        jsonData["sync"] = sync1;
        Debug.Log("data:" + jsonData.ToJson());
        DataManager.Instance.handleData(jsonData, true, false, succ, null);

    }
    /// <summary>
    /// Wraps the player row in the {"update": [{tbl, data}]} shape used as the sync field of a
    /// reply.
    /// </summary>
    private JsonData Updatelast(T_Player pe)
    {
        JsonData updatedata = new JsonData();
        JsonData updateSync = new JsonData();
        JsonData update = new JsonData();
        update["tbl"] = Constant.tbl_player;
        update["data"] = pe.ToString();
        updateSync.Add(update);
        updatedata["update"] = updateSync;

        return updatedata;
    }


}
