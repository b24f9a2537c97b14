using FrameWork;
using Outset;
using UnityEngine;

/// <summary>
/// Bullet time: headshots fill the bt value; full, the bt button shows, and using it slows the
/// game to a tenth for a few seconds. The uses are counted for the stage report.
/// </summary>
public class BtManager : Singleton<BtManager>
{
    public const int MaxBtValue = 3;
    public const float BtDuration = 3f;

    public bool isInBt;
    public bool isShowbtbtn;

    private int _curbtValue;
    private int _btCount;
    private float _btEndTime;

    public int CurbtValue
    {
        get { return _curbtValue; }
    }

    public void OnbtValueChange(int value)
    {
        _curbtValue = Mathf.Min(_curbtValue + value, MaxBtValue);
        if (_curbtValue >= MaxBtValue && !isInBt && !isShowbtbtn)
        {
            isShowbtbtn = true;
            if (PVEUIManager.Instance != null)
            {
                PVEUIManager.Instance.control.OpenBtEffect();
            }
        }
    }

    /// <summary>
    /// Starts bullet time (from the bt button); it ends by itself after BtDuration real seconds.
    /// </summary>
    public void EnterBtState()
    {
        if (isInBt || !isShowbtbtn)
        {
            return;
        }
        isInBt = true;
        isShowbtbtn = false;
        _curbtValue = 0;
        _btCount++;
        Time.timeScale = 0.1f;
        _btEndTime = Time.realtimeSinceStartup + BtDuration;
        StartCoroutine(WaitBtEnd());
        ResetWaggle();
    }

    private System.Collections.IEnumerator WaitBtEnd()
    {
        while (isInBt && Time.realtimeSinceStartup < _btEndTime)
        {
            yield return null;
        }
        QuitBtState();
    }

    public void QuitBtState()
    {
        if (!isInBt)
        {
            return;
        }
        isInBt = false;
        Time.timeScale = 1f;
        if (PVEUIManager.Instance != null)
        {
            PVEUIManager.Instance.control.HideBtEffect();
        }
        ResetWaggle();
    }

    // The sniper's sway follows the current pulse.
    private void ResetWaggle()
    {
        ActionController player = ActorManager.Instance.LocalPlayer;
        if (player == null || player._aiAgent == null || player._aiAgent._weaponManager == null)
        {
            return;
        }
        Weapon_Snipe snipe = player._aiAgent._weaponManager.MasterWeapon as Weapon_Snipe;
        if (snipe != null)
        {
            snipe.BtResretWaggle(HeartBeatingManager.Instance.CurPulseEffect);
        }
    }

    // Number of bullet times used.
    public int BtUse()
    {
        return _btCount;
    }

    public void ClearBtCount()
    {
        _btCount = 0;
    }
}
