/*
 * Shows one aide goods entry in the store and buys it. Init takes the goods id and the count
 * already bought, then loads the PurchaseItem, the props record and the PropsRev record. From
 * these it fills in the discount, the name, the lease or max-power block, the purchase-limit and
 * time-limit tips, and the price. A purchase comes from the buy button or from a UI_SP_BuyGoods
 * event carrying this goods id. It checks money and requests the purchase; on success it counts
 * the buy against the limit, sends the sold-out event when the limit is reached, and opens
 * StoreGetAidePopPage.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class StoreAideItem : WidgetBase
{
    [Header("----- Aide Info -----")]
    public Image aideIcon;
    public Image aideSign;
    public Label aideSignName;
    public Label aideMaxFire;
    public Label aideName;
    public Label maxStarTip;
    public Text current;
    public Text max;
    public StarLvWidget curStarLvWidget;
    public StarLvWidget maxStarLvWidget;
    public PropColorBgWidget propColorBg;

    [Header("----- Buy Info -----")]
    public GameObject timeLimitBuyObj;
    public GameObject saleLimitBuyObj;
    public GameObject rentTimeObj;
    public GameObject discount;
    public Label lastNum;
    public Label countNum;
    public Label aideUseType;
    public Label timeBuyTip;
    public Label saleBuyTip;
    public Label rentTimeDesc;
    public Image priceIcon;
    public Image frame;
    public Label price;

    private int _goodsId;
    /// <summary>
    /// Number of purchases already made for this goods. It comes from Init, is raised after each
    /// successful buy, and is compared against PurchaseItem.limit.
    /// </summary>
    private int _boughtCount;

    
    private PurchaseItem _purchaseItem;
    private Props _props;
    private PropsRev _propsRev;
    /// <summary>
    /// RefreshData sets this to null. RefreshUI shows the max-power block only when it is non-null
    /// and shows the lease text otherwise.
    /// </summary>
    private RoleAttribute _maxAttr;

    /// <summary>
    /// The listener is attached in Start and removed only in OnDestroy, so it stays registered
    /// while the object is disabled.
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
        // options[0] must be the goods id and options[1] the bought count, both boxed ints; any
        // other type throws on the cast.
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
        //打开好卡规详情
        PageManager.Instance.PopPage("StoreAideDetailPopPage", new object[] { _goodsId });
    }

    private void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        // item1_id identifies the granted item and item1_rev_id its PropsRev row, whose level,
        // star, widget level and lease are read below.
        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_purchaseItem.item1_id);
        _propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);

        LansquenetRoleSrvData data = new LansquenetRoleSrvData();
        data.id = 0;
        data.lansq_id = _purchaseItem.item1_id;
        data.lv = _propsRev.level;
        data.exp = 0;
        data.star = _propsRev.star;
        data.equips = new int[5];
        // Copies the PropsRev widget level into all five equipment slots of the temporary role
        // data.
        for (int i = 0; i < 5; i++)
        {
            data.equips[i] = _propsRev.widget_level;
        }
        data.primary = 0;

        _maxAttr = null;
    }

    private void RefreshUI()
    {
        // A discount of zero hides the discount badge. Otherwise countNum shows (1 - discount) *
        // 100 through shop011, and lastNum shows discount * price.
        if (_purchaseItem.discount == 0)
        {
            discount.SetActive(false);
        }
        else
        {
            discount.SetActive(true);
            countNum.Text = string.Format(Localization.Instance.GetText("shop011"), (1 - _purchaseItem.discount) * 100);
            lastNum.Text = string.Empty + _purchaseItem.discount * _purchaseItem.price;
        }
        aideName.Key = _purchaseItem.name;

        if (_maxAttr != null)
        {
            aideMaxFire.gameObject.SetActive(true);
            maxStarLvWidget.gameObject.SetActive(true);

            rentTimeObj.SetActive(false);
            aideMaxFire.Text = string.Format("{0}\n<color=#F49612FF>{1}</color>", Localization.Instance.GetText("shop020"), (int)_maxAttr.battlePower);
        }
        else
        {
            aideMaxFire.gameObject.SetActive(false);
            maxStarLvWidget.gameObject.SetActive(false);

            rentTimeObj.SetActive(true);
            // Divides lease by 1440, the minutes in a day, and truncates to whole days. A lease of
            // 4320 shows 3, and anything under 1440 shows 0.
            rentTimeDesc.Text = Localization.Instance.GetText("shop038") + string.Format(Localization.Instance.GetText("shop031"), (int)(_propsRev.lease / 1440f));
        }

        // The use-type label depends only on whether lease is zero.
        if (_propsRev.lease == 0)
        {
            aideUseType.Key = "shop016"; //永久卡
        }
        else
        {
            aideUseType.Key = "shop037"; //限时卡
        }

        if (IsLimitBuyCount())
        {
            saleLimitBuyObj.SetActive(true);
            // Shows remaining purchases over the limit; a limit of 3 with 1 bought gives 2/3.
            saleBuyTip.Text = string.Format("{0}\n{1}/{2}", Localization.Instance.GetText("shop017"), _purchaseItem.limit - _boughtCount, _purchaseItem.limit);
        }
        else
        {
            saleLimitBuyObj.SetActive(false);
        }

        if (IsLimitBuyTime())
        {
            timeLimitBuyObj.SetActive(true);
            timeBuyTip.Text = string.Format("{0}\n{1}", Localization.Instance.GetText("shop030"), GetRemainTimeDesc(_purchaseItem.end));
        }
        else
        {
            timeLimitBuyObj.SetActive(false);
        }

        price.Text = string.Empty + _purchaseItem.price;
    }

    private bool IsLimitBuyCount()
    {
        // A limit of zero means no count limit. The end field uses the same zero rule in
        // IsLimitBuyTime.
        return _purchaseItem.limit != 0;
    }

    private bool IsLimitBuyTime()
    {
        return _purchaseItem.end != 0;
    }

    private string GetRemainTimeDesc(int since1970SecUtc)
    {
        // end is compared with TimeUtil.GetLocalTS in seconds, and integer division picks the
        // largest whole unit. For example, 90000 s left gives 1 day, 7200 s gives 2 hours and 150
        // s gives 2 minutes.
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

        // With under one minute left, or once end has passed, the result is an empty string.
        return string.Empty;
    }

    private void Buy()
    {
        Debug.Log("StoreAideItem(buy)");

        if (!StoreManager.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
        {
            StoreManager.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            return;
        }

        // Failures go to an empty handler, so a failed request leaves the count and the UI
        // unchanged.
        StoreManager.Instance.ReqPurchaseGoods(_purchaseItem.id, false, _purchaseItem.price_type, (awards) =>
        {
            if (IsLimitBuyCount())
            {
                _boughtCount++;

                // Reaching the limit sends the sold-out event with this goods id instead of
                // redrawing; StoreBoxSubPage, for one, removes the matching entry on this event.
                if (_boughtCount >= _purchaseItem.limit)
                {
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, new object[] { _goodsId });
                }
                else
                {
                    RefreshUI();
                }
            }

            // The award popup opens after every successful buy, whether the goods is limited or
            // not.
            PageManager.Instance.PopPage("StoreGetAidePopPage", new object[] { _goodsId });
        }, (ec, em) =>
        {

        });
    }

    /// <summary>
    /// Maps star counts 1 to 10 to the grade letters G through SSS; any other count gives an empty
    /// string.
    /// </summary>
    private string SwitchStar(int startCount)
    {
        string str = string.Empty;
        switch (startCount)
        {
            case 1:
                str = "G";
                break;
            case 2:
                str = "F";
                break;
            case 3:
                str = "E";
                break;
            case 4:
                str = "D";
                break;
            case 5:
                str = "C";
                break;
            case 6:
                str = "B";
                break;
            case 7:
                str = "A";
                break;
            case 8:
                str = "S";
                break;
            case 9:
                str = "SS";
                break;
            case 10:
                str = "SSS";
                break;
        }
        return str;
    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyAide);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyAide);
    }

    private object[] OnBuyAide(bool hasCallback, object[] options)
    {
        int goodsId = (int)options[0];
        // Every StoreAideItem receives UI_SP_BuyGoods, so the goods id selects the matching entry.
        // Unlike in StoreBoxItem, the buy runs immediately here.
        if (goodsId == _goodsId)
        {
            Buy();
        }
        return null;
    }
}
