using System;
using System.Collections.Generic;

/// <summary>
/// Helpers of the local services: parsing of request strings, random rolls and times.
/// Times are Unix seconds (UTC).
/// </summary>
public static class ToolUtil
{
    /// <summary>
    /// "k1=v1,k2=v2" to a dictionary; an entry without "=" is skipped.
    /// </summary>
    public static Dictionary<string, string> SplitByEquals(string str)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        if (isEmpty(str))
        {
            return result;
        }
        foreach (string pair in str.Split(','))
        {
            int index = pair.IndexOf('=');
            if (index > 0)
            {
                result[pair.Substring(0, index)] = pair.Substring(index + 1);
            }
        }
        return result;
    }

    /// <summary>
    /// "a|b|c" to a list of ints.
    /// </summary>
    public static List<int> splitByOr(string str)
    {
        List<int> result = new List<int>();
        if (isEmpty(str))
        {
            return result;
        }
        foreach (string value in str.Split('|'))
        {
            result.Add(Convert.ToInt32(value));
        }
        return result;
    }

    /// <summary>
    /// A random int from min to max, both included.
    /// </summary>
    public static int getRateInRange(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }

    /// <summary>
    /// Picks an index at random, each weighted by its rate.
    /// </summary>
    public static int hitRate(string[] rates)
    {
        float total = 0;
        foreach (string rate in rates)
        {
            total += Convert.ToSingle(rate);
        }
        float roll = UnityEngine.Random.Range(0f, total);
        for (int i = 0; i < rates.Length; i++)
        {
            roll -= Convert.ToSingle(rates[i]);
            if (roll < 0)
            {
                return i;
            }
        }
        return rates.Length - 1;
    }

    public static bool isEmpty(string str)
    {
        return string.IsNullOrEmpty(str);
    }

    public static int getTimeNow()
    {
        return getNowUtcSeconds();
    }

    public static int getNowUtcSeconds()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static int getDayNumOfYear(int time)
    {
        return DateTimeOffset.FromUnixTimeSeconds(time).UtcDateTime.DayOfYear;
    }

    public static int getUTCDayNumOfYear()
    {
        return DateTime.UtcNow.DayOfYear;
    }

    /// <summary>
    /// Today's day of the year from the network time; fail gets the device's UTC day instead.
    /// </summary>
    public static void getTodayNumOfYearAtNet(Action<int> succ, Action<int> fail)
    {
        NetTimeService.Instance.GetNetTime(time => succ(DateTime.Parse(time).DayOfYear),
            msg => fail(getUTCDayNumOfYear()));
    }
}
