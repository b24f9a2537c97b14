/*
 * Receives boss break-time updates through a static delegate shared by all instances. Each update
 * stores the duration as both timer and remaining time, along with the active flag.
 */
using UnityEngine;
using System;
using Outset;

public class BossBreakingTime : MonoBehaviour
{
    public delegate void EventHandler(float BrekingTime, bool activate);
    public static EventHandler GetBrekingTime;
    //血条的进度值
    public UnityEngine.UI.Image BossBT;
    //血条剩余血量数值
    public UnityEngine.UI.Text BossBTT;
    //计时器
    private float _breakingTime;
    //时间的剩余量
    private float _breakingTimeValue;

    private bool brekAc;
    void Start()
    {
        // Subscribing in Start and unsubscribing in OnDestroy keeps destroyed instances off the
        // shared static delegate.
        GetBrekingTime += CalculateBreakingTime;
        
    }

    void OnDestroy()
    {
        GetBrekingTime -= CalculateBreakingTime;
    }


    
    void Update()
    {
        
    }
    //处理boss破防的时间
    public void CalculateBreakingTime(float BrekingTime, bool activate)
    {
        brekAc = activate;
        _breakingTime = BrekingTime;
        _breakingTimeValue = BrekingTime;
        
    }

}
