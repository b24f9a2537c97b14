/*
 * Plain record of free-purchase state: flag, last buy time, counts and limits.
 */
using UnityEngine;

using FrameWork;

public class FreeBuyData
{
    public bool isFree;
    public int lastBuyTime;
    public int boughtTimes;
    public int freeDuration;
    public int maxFreeTimes;
}
