using UnityEngine;

using FrameWork;
using AdSDK;

/// <summary>
/// Plain data for free purchases: counters plus limits on duration and count.
/// </summary>
public class FreeBuyData
{
    public bool isFree;
    public int lastBuyTime;
    public int boughtTimes;
    public int freeDuration;
    public int maxFreeTimes;
}
