using System;
using UnityEngine;

public class TimeUtil : MonoBehaviour
{
    /// <summary>
    /// _serverOffset is device epoch seconds minus server epoch seconds. It stays 0 until
    /// SetServerTS runs, so before that the getters use the device clock.
    /// </summary>
    private static int _serverTS, _serverOffset;

    public static void SetServerTS(int sts)
    {
        _serverTS = sts;
        var startTime = new DateTime(1970, 1, 1, 0, 0, 0); // UTC时间2  
        TimeSpan span = DateTime.UtcNow - startTime;
        double t = span.TotalSeconds;
        // For example, device seconds of 1,000,100 against a server value of 1,000,000 give an
        // offset of 100, and GetUtcTimeNow then moves back 100 s. The (int) casts cut off the
        // fractional seconds.
        _serverOffset = (int)t - _serverTS;
    }

    public static DateTime GetUtcTimeNow()
    {
        var timeNow = DateTime.UtcNow;
        timeNow = timeNow.AddSeconds(-_serverOffset);
        return timeNow;
    }

    /// <summary>
    /// 时间 计时器用
    /// </summary>
    public static string ToDateTime(double time)
    {
        // Splits seconds into minutes and leftover seconds, padding seconds below 10 with a zero:
        // 150 gives "2:30" and 7.5 gives "0:07".
        double m = time / 60; // 算几分
        int minute = (int)m;      // 取得 几分
        int second = (int)((m - minute) * 60);     // 取得剩几秒
        if (second < 10)
        {
            string times = second.ToString();
            times = "0" + second;
            return String.Format("{0}:{1}", minute, times);
        }
        else
        {
            second = (int)((m - minute) * 60);     // 取得剩几秒
            return String.Format("{0}:{1}", minute, second);
        }
    }


    public static DateTime GetLocalTimeNow()
    {
        var timeNow = DateTime.Now;
        // Shifts device local time by the same server offset as GetUtcTimeNow.
        timeNow = timeNow.AddSeconds(-_serverOffset);
        return timeNow;
    }

    //创建角色了多少天
    public static int GetCreateDays()
    {
        // Integer division counts whole days and the +1 makes the creation day itself day 1:
        // 90,000 s after creation gives 2. The hours getter below takes the leftover, giving 1.
        var days = ((int)GetLocalTS() - FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.create_time) / 86400+1;
        return days;
    }

    public static int GetCreateDaysHours()
    {
        var hours = ((int)GetLocalTS() - FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.create_time) % 86400 / 3600;
        return hours;
    }

    public static int CompareLocalTimeTs(int sts)
    {
        var nowTs = (int)GetLocalTS();
        if (nowTs > sts)
        {
            return 1;
        }
        else if (nowTs < sts)
        {
            return -1;
        }
        return 0;
    }

    public static double GetLocalTS()
    {
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0); // UTC时间2  
        // Server-corrected seconds since the Unix epoch, as a double.
        return (TimeUtil.GetUtcTimeNow() - startTime).TotalSeconds;
    }

    public static DateTime GetServerTS(int sts)
    {
        var startTime = new DateTime(1970, 1, 1, 0, 0, 0); // UTC时间2  
        // Converts epoch seconds to a DateTime without applying any local time zone.
        startTime = startTime.AddSeconds((double)sts);
        return startTime;
    }

    public static int GetDayOfYear()
    {
        // The day, month and year-day getters read server-corrected UTC, not local time.
        return GetUtcTimeNow().DayOfYear;
    }

    public static int GetDayOfMonth()
    {
        return GetUtcTimeNow().Day;
    }

    public static int GetMonth()
    {
        return GetUtcTimeNow().Month;
    }

    public static TimeSpan GetTimeSpanUtcNow(int since1970SecUtc)
    {
        DateTime startTime = GetServerTS(since1970SecUtc);
        var span = GetUtcTimeNow() - startTime;
        return span;
    }

    /// <summary>
    /// 货币会有时效性<ID,开始时间><expire时间>
    /// </summary>
    public static double GetRemainTimeWithSince1970SecUtc(int since1970SecUtc, int expireSec)
    {
        // A start time now or in the future returns the full expireSec. Otherwise elapsed time is
        // subtracted and the result is clamped at 0, so a start 100 s ago with 300 s to expire
        // leaves 200.
        DateTime starttime = GetServerTS(since1970SecUtc);
        var span = GetUtcTimeNow() - starttime;
        if (span.TotalSeconds <= 0)
        {
            return (double)expireSec;
        }
        var result = expireSec - span.TotalSeconds;
        if (result <= 0)
        {
            result = 0;
        }
        return result;
    }

    public static DateTime GetDateTimeWithTimeZoneOffset(int offsetSec)
    {
        var net = GetUtcTimeNow();
        // Adds the offset to server-corrected UTC, so 28,800 seconds gives UTC+8.
        net = net.AddSeconds(offsetSec);
        return net;
    }
}
