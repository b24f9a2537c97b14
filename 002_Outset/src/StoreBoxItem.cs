/*
 * Shows one box goods entry in the store and buys it. Init takes the goods id and bought count,
 * loads its PurchaseItem, props and PropsRev records, and draws the icon, name, colour background,
 * description, purchase-limit and time-limit tips and price. A buy from the button or from a
 * matching UI_SP_BuyGoods event checks money and requests the purchase. On success it opens
 * StoreGetBoxPopPage with the awards, sending the sold-out event first when the limit is used up.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class StoreBoxItem : WidgetBase
{
    [Header("----- Gift Info -----")]
    public Image itemIcon;
    public Image colorBg;
    public Label itemName;
    public Label itemDesc;

    [Header("----- Buy Info -----")]
    public GameObject timeLimitBuyObj;
    public GameObject saleLimitBuyObj;
    public Label timeBuyTip;
    public Label saleBuyTip;
    public Image priceIcon;
    public Label price;
    
    private int _goodsId;
    private int _boughtCount;
    
    private PurchaseItem _purchaseItem;
    private Props _props;
    private PropsRev _propsRev;

    /// <summary>
    /// Listening starts in Start and ends in OnDestroy, so the entry keeps reacting to buy events
    /// while disabled.
    /// </summary>
    private void Start()
    {
        AttachEvent();
    }

    private void OnDestroy()
    {
        DetachEvent();
    }

    public override void Init(params object[] options)
    {
        // Both options must be boxed ints, the goods id and then the number already bought;
        // StoreBoxSubPage passes them from each goods-list entry.
        _goodsId = (int)options[0];
        _boughtCount = (int)options[1];

        RefreshData();
        RefreshUI();
    }

    public void BuyBtnClicked()
    {
        Buy();
    }

    public void ItemClicked()
    {
        PageManager.Instance.PopPage("StoreGiftDetailPopPage", new object[] { _goodsId });
    }

    private void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_purchaseItem.item1_id);
        _propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
    }

    private void RefreshUI()
    {
        itemIcon.overrideSprite = ResUtil.GetPropIconByIconName(_purchaseItem.icon);
        itemName.Key = _purchaseItem.name;
        // The background colour comes from the props record, so _props must have been found for
        // item1_id.
        colorBg.color = ResUtil.GetColorByPropColor(_props.color);
        itemDesc.Key = _purchaseItem.desc;

        if (IsLimitBuyCount())
        {
            saleLimitBuyObj.SetActive(true);
            // Remaining over limit; for example, a limit of 5 with 2 bought shows 3/5.
            saleBuyTip.Text = string.Format("{0}\n{1}/{2}", Localization.Instance.GetText("shop017"), _purchaseItem.limit - _boughtCount, _purchaseItem.limit);
        }
        else
        {
            saleLimitBuyObj.SetActive(false);
        }


        if (IsLimitBuyTime())
        {
            timeLimitBuyObj.SetActive(true);
            // GetRemainTimeDesc returns the largest whole unit left, or an empty string under one
            // minute.
            timeBuyTip.Text = string.Format("{0}\n{1}", Localization.Instance.GetText("shop030"), GetRemainTimeDesc(_purchaseItem.end));
        }
        else
        {
            timeLimitBuyObj.SetActive(false);
        }

        // Resizes the price icon to its sprite's pixel size.
        priceIcon.SetNativeSize();
        price.Text = string.Empty + _purchaseItem.price;
    }

    private bool IsLimitBuyCount()
    {
        return _purchaseItem.limit != 0;
    }

    private bool IsLimitBuyTime()
    {
        return _purchaseItem.end != 0;
    }

    private string GetRemainTimeDesc(int since1970SecUtc)
    {
        int leftSec = (int)(since1970SecUtc - TimeUtil.GetLocalTS());

        int leftDay = leftSec / 86400;
        if (leftDay > 0)
        {
            return string.Format(Localization.Instance.GetText("shop031"), leftDay);
        }
        int leftHour = leftSec / 3600;
        if (leftHour > 0)
        {
            return string.Format(Localization.Instance.GetText("shop032"), leftHour);
        }
        int leftMinute = leftSec / 60;
        if (leftMinute > 0)
        {
            return string.Format(Localization.Instance.GetText("shop033"), leftMinute);
        }

        return string.Empty;
    }

    private void Buy()
    {
        Debug.Log("StoreBoxItem(buy)");

        if (!StoreManager.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
        {
            StoreManager.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            return;
        }

        StoreManager.Instance.ReqPurchaseGoods(_purchaseItem.id, false, _purchaseItem.price_type, (awards) =>
        {
            if (IsLimitBuyCount())
            {
                _boughtCount++;
                
                // The third popup argument is false only when this buy used up the limit. The
                // sold-out event is sent before the popup is requested, so a listening page can
                // remove this entry.
                if (_boughtCount >= _purchaseItem.limit)
                {
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, new object[] { _goodsId });
                    PageManager.Instance.PopPage("StoreGetBoxPopPage", new object[] { _goodsId, awards, false, BoxType.PurchaseItem });
                }
                else
                {
                    // Below the limit only the remaining-count tip changes, so RefreshUI runs
                    // without reloading data.
                    RefreshUI();
                    PageManager.Instance.PopPage("StoreGetBoxPopPage", new object[] { _goodsId, awards, true, BoxType.PurchaseItem });
                }
            }
            else
            {
                PageManager.Instance.PopPage("StoreGetBoxPopPage", new object[] { _goodsId, awards, true, BoxType.PurchaseItem });
            }
        }, (ec, em) =>
        {

        });
    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyGift);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyGift);
    }

    private object[] OnBuyGift(bool hasCallback, object[] options)
    {
        int goodsId = (int)options[0];
        if (goodsId == _goodsId)
        {
            // Invoke calls Buy by its method name after 0.1 seconds, so renaming Buy breaks this
            // call without a compile error.
            Invoke("Buy", 0.1f); //延迟0.1秒做购买操作
        }
        return null;
    }
}
