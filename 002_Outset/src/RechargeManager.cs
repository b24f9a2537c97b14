/*
 * Holds in-app purchase state: a lazily created singleton, product entries keyed by string in
 * RechargeItemDict, and fields for the current order and its finish callback. A store error is
 * handled by hiding the HUD's waiting view after a delay, with localized text.
 */
using UnityEngine;
using System.Collections.Generic;

public class RechargeItemData
{
    public string productId;
    public string title;
    public string description;
    public string price;
}
/// <summary>
/// 充值管理
/// </summary>
public class RechargeManager
{
    private static RechargeManager _instance;
    private bool _bInitSuccess = false;
    private string _orderId = string.Empty;
    private Outset.Recharge _currentRechargeInfo;

    private System.Action _finishCallback;

    public Dictionary<string, RechargeItemData> RechargeItemDict;

    void OnDestroy()
    {
     
    }

    /// <summary>
    /// Created on first access; the constructor is private, so this property is the only way to get
    /// an instance.
    /// </summary>
    public static RechargeManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new RechargeManager();
            return _instance;
        }
    }

    RechargeManager()
    {
    }

    public void Init()
    {
    }

    //错误回调

    /// <summary>
    /// 出现错误、交易订单错误或者交易订单未完成。
    /// </summary>
    public void OnUnexpectedStoreError(int ec)
    {
        FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay(1, Outset.Localization.Instance.GetText("float034"));
    }

    public void BuyAction(int id)
    {
    }

    private void Buy(int id)
    {
    }
}
