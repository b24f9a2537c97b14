/*
 * Runs a polling loop every 30 seconds that, while a role is loaded and the UI scene is up,
 * watches the clock in the role's server time zone for the 12 and 18 o'clock hours. Update only
 * runs once Init has hooked it into GameRoot's update event. GetNowDTWithHour turns a wall-clock
 * hour in the player's zone into a device-local DateTime, which NotificationLocalMessage feeds to
 * NotificationMessage for a month of twice-daily messages.
 */
using UnityEngine;
using System;
using FrameWork;
using Outset;
using Random = UnityEngine.Random;
using DG.Tweening;

public class NotificationManager : Singleton<NotificationManager> {

    private bool bSendRefresh = false;
    private float duration = 0;
    void Init()
    {
        GameRoot.Instance.onUpdate += Update;
    }

    void Update()
    {
        duration += Time.deltaTime;
        if (duration < 30f)
            return;

        duration = 0;
        if (UserRoleManager.Instance.userRoleInfo != null && PageManager.Instance.IsInUIScene)
        {
            DateTime curTime = TimeUtil.GetDateTimeWithTimeZoneOffset(UserRoleManager.Instance.userRoleInfo.srvData.tz);
            // bSendRefresh latches, so the log fires once per 12 or 18 o'clock hour and re-arms
            // only after a check falls outside both hours.
            if (bSendRefresh == false)
            {
                if (curTime.Hour == 12 || curTime.Hour == 18)
                {
	                Debug.Log("<<<<< TaskDailyRefresh");
                    bSendRefresh = true;
                }
            }
            else
            {
                if (curTime.Hour != 12 && curTime.Hour != 18)
                {
                    bSendRefresh = false;
                }
            }
        }
        

    }

    void NotificationLocalMessage()
    {
        DateTime dtNow = GetNowDTWithHour(12);
        DateTime dtNow1 = GetNowDTWithHour(18);
        int androidId = 1;         //android推送角标事件id
        // Queues 60 messages over 30 days, two a day, with android ids 1 to 60 alternating between
        // the 12 and 18 o'clock times.
        for (int i = 0; i < 30; i++)
        {
            NotificationMessage(Localization.Instance.GetText("push001"), dtNow, androidId, false);
            androidId++;
            NotificationMessage(Localization.Instance.GetText("push001"), dtNow1, androidId, false);
            androidId++;

            dtNow = dtNow.AddDays(1);
            dtNow1 = dtNow1.AddDays(1);
        }
    }

    DateTime GetNowDTWithHour(int hour, int minute = 0)
    {
        DateTime dtNow = DateTime.UtcNow;
        if (UserRoleManager.Instance.userRoleInfo != null)
        {
            // Takes the UTC date, sets the requested hour as if it were UTC, then subtracts the
            // zone offset in seconds: hour 12 with tz 28800 gives 04:00 UTC, which ToLocalTime
            // shows in the device's zone.
            dtNow = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, hour, minute, 0, DateTimeKind.Utc);
            dtNow = dtNow.AddSeconds(-UserRoleManager.Instance.userRoleInfo.srvData.tz);
            dtNow = dtNow.ToLocalTime();
        }
        else if (LocalDataManager.Instance.GetUserTimeZone() != -1)
        {
            int timezone = LocalDataManager.Instance.GetUserTimeZone();
            dtNow = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, hour, minute, 0, DateTimeKind.Utc);
            dtNow = dtNow.AddSeconds(-timezone);
            dtNow = dtNow.ToLocalTime();
        }
        else        //都没有的时候取当前手机时区
        {
            dtNow = DateTime.Now;
            dtNow = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, hour, minute, 0);
        }
        return dtNow;
    }

    public void NotificationMessage(string message, DateTime nowDate, int androidId = 0, bool isRepeatDay = false)
    {
       
    }

	private void CleanNotification() {
	}

    private int _badgeNum;
}
