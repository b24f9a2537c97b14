using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Countdowns on the real clock, keyed by id (the Constant *TimeID values, 900 + ad type, ...).
/// A running countdown sends UI_Time_Show and UI_Online_Time with (end time, seconds left,
/// UpdateTime) each time its seconds change, and UI_Time_Complete_Remove when it ends. Its end
/// time is kept in the player's module status row of the same type (int2), where InitTime reads
/// it back. SetTime/GetTime keep plain start times and lengths (PlayerPrefs), e.g. for upgrades.
/// </summary>
public class TimeManager : FrameWork.Singleton<TimeManager>
{
    private Dictionary<int, UpdateTime> _times = new Dictionary<int, UpdateTime>();
    private Dictionary<int, int> _lastShown = new Dictionary<int, int>();

    public void Init()
    {
        GameRoot.Instance.onUpdate += Update;
    }

    /// <summary>
    /// Restores the countdowns no other manager restores from their module status rows.
    /// </summary>
    public void InitTime()
    {
        int[] ids = { Constant.DailyTaskModTimeID, Constant.OnlineRewardTimeID, Constant.MainPageLimitTimeID };
        foreach (int id in ids)
        {
            PlayerModuleStatus status = UserRoleManager.Instance.GetPlayerModuleStatus(id);
            if (status != null)
            {
                InitTime(id, status.int2);
            }
        }
    }

    /// <summary>
    /// Restores a countdown that ends at endTime (Unix seconds); a past end gives a Complete one.
    /// </summary>
    public void InitTime(int id, int endTime)
    {
        _times[id] = new UpdateTime(id, endTime);
        _lastShown.Remove(id);
    }

    /// <summary>
    /// Starts (or restarts) the countdown of id with the given seconds and saves its end time.
    /// </summary>
    public void SetTimeUpdate(int id, int seconds)
    {
        int end = ToolUtil.getNowUtcSeconds() + seconds;
        InitTime(id, end);
        if (UserRoleManager.Instance.userRoleInfo == null)
        {
            return;
        }
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        args.Add("type", id.ToString());
        args.Add("Int_2", end.ToString());
        module_state.Instance.UpdateModule_State(args, null);
    }

    /// <summary>
    /// The countdown of id, or null when none was set.
    /// </summary>
    public UpdateTime GetUpdateTime(int id)
    {
        UpdateTime time;
        _times.TryGetValue(id, out time);
        return time;
    }

    /// <summary>
    /// Stores a start time and a length under id; (0, 0) clears it.
    /// </summary>
    public void SetTime(int id, int startTime, int length)
    {
        PlayerPrefs.SetInt("TimeManager_Start_" + id, startTime);
        PlayerPrefs.SetInt("TimeManager_Length_" + id, length);
    }

    /// <summary>
    /// The start time stored under id, 0 when none.
    /// </summary>
    public int GetTime(int id)
    {
        return PlayerPrefs.GetInt("TimeManager_Start_" + id, 0);
    }

    /// <summary>
    /// Brings every countdown up to the clock at once, e.g. after the game was in the background.
    /// </summary>
    public void ResetTime()
    {
        _lastShown.Clear();
        Update();
    }

    private void Update()
    {
        foreach (UpdateTime time in new List<UpdateTime>(_times.Values))
        {
            if (time.timeState != TimeState.Update)
            {
                continue;
            }
            int left = time.GetOverTime();
            int shown;
            if (_lastShown.TryGetValue(time.TimeID, out shown) && shown == left)
            {
                continue;
            }
            _lastShown[time.TimeID] = left;
            if (left <= 0)
            {
                time.timeState = TimeState.Complete;
            }
            EventDispatcher.SendEvent(UIEventKeyDef.UI_Time_Show, time.endTime, left, time);
            EventDispatcher.SendEvent(UIEventKeyDef.UI_Online_Time, time.endTime, left, time);
            if (time.timeState == TimeState.Complete)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_Time_Complete_Remove, time);
            }
        }
    }
}
