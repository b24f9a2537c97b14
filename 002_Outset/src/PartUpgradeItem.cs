using System;
using UnityEngine;
using Outset;

/// <summary>
/// One timed weapon-part upgrade. The start time is kept in TimeManager under the part id, so an
/// upgrade goes on across restarts (WeaponPartUpgradeManager.InitUpgradeTime). Each new second it
/// sends UI_Upgrade_Time_Show with itself; when the time is up it sends
/// UI_Upgrade_TimeComplete_Show and waits in TimeEnd until the upgrade is claimed.
/// </summary>
public class PartUpgradeItem
{
    public WeaponPartInfo weaponPartInfo;
    /// <summary>
    /// The part id without its level digit: weaponId * 10 + slot.
    /// </summary>
    public int PartID;
    public UpgradeState upgradeState;

    private int _startTime;
    private Action _callback;
    private int _lastShown = -1;

    public void Init(WeaponPartInfo info, Action callback)
    {
        weaponPartInfo = info;
        PartID = info.id / 10;
        _callback = callback;
        _startTime = FrameWork.Singleton<TimeManager>.Instance.GetTime(info.id);
        if (_startTime == 0)
        {
            _startTime = ToolUtil.getNowUtcSeconds();
            FrameWork.Singleton<TimeManager>.Instance.SetTime(info.id, _startTime, (int)info.time);
        }
        upgradeState = UpgradeState.Processing;
    }

    /// <summary>
    /// Seconds left, never below zero.
    /// </summary>
    public float CureentTime()
    {
        float left = (_startTime - ToolUtil.getNowUtcSeconds()) + weaponPartInfo.time;
        return left > 0 ? left : 0;
    }

    /// <summary>
    /// Diamonds to finish now: the part's diamond price for the share of time still left, rounded
    /// up.
    /// </summary>
    public int CureentConsumGem()
    {
        if (weaponPartInfo.time <= 0)
        {
            return 0;
        }
        return Mathf.CeilToInt(weaponPartInfo.cost_gem * CureentTime() / weaponPartInfo.time);
    }

    public UpgradeState CureentState()
    {
        return upgradeState;
    }

    public void Update()
    {
        int left = (int)CureentTime();
        if (left == _lastShown)
        {
            return;
        }
        _lastShown = left;
        EventDispatcher.SendEvent(UIEventKeyDef.UI_Upgrade_Time_Show, this);
        if (left <= 0)
        {
            upgradeState = UpgradeState.TimeEnd;
            EventDispatcher.SendEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, this);
            if (_callback != null)
            {
                _callback();
            }
        }
    }

    /// <summary>
    /// Shows the time again at once, e.g. after the game was in the background.
    /// </summary>
    public void ResetTime()
    {
        _lastShown = -1;
    }

    /// <summary>
    /// The upgrade is claimed: the stored start time is cleared and the manager drops the item.
    /// </summary>
    public void CompeteledUpgrade()
    {
        upgradeState = UpgradeState.CompletedUpgrade;
        FrameWork.Singleton<TimeManager>.Instance.SetTime(weaponPartInfo.id, 0, 0);
    }
}
