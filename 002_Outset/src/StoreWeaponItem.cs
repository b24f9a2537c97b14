/*
 * One weapon offer in the store. Init takes a goods id and a bought count. RefreshData loads the
 * purchase record, the props, the rev and weapon rows, and the max-level weapon data. RefreshUI
 * then fills in max firepower or rent info, the price with any discount, the count and time
 * limits, and the price icon or special buttons. Buy checks money and the limit, sends the
 * purchase request and, on success, updates the count and opens the obtained-weapon popup. Between
 * Start and OnDestroy the item also listens for UI_SP_BuyGoods so a purchase, with its count, can
 * be started from elsewhere.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 武器商品
/// </summary>
public class StoreWeaponItem : WidgetBase
{

    #region Weapon Info
    [Header("----- Weapon Info -----")]
    public Image weaponIcon;                    // 武器图标
    public Image weaponSign;                    // 武器图标
    public Image weaponframe;                   // 武器边框
    public Label weaponSignName;                // 武器类型
    public Label weaponRate;                    // 武器评级
    public Label weaponMaxFire;                 // 武器最大火力
    public Label weaponName;                    // 武器名字
    public Label maxStarTip;                    // 最大星段文本
    public Label WeaponLV;                      // 武器等级
    public StarLvWidget curStarLvWidget;        // 武器当前星级 (有fbuff的武器用这个显示星级)
    public StarLvWidget maxStarLvWidget;        // 武器最大星级 (有fbuff的武器用这个显示星级)
    public Text currrent;                       //当前火力
    public Text max;                            //最大火力
    public PropColorBgWidget propColorBg;       // 武器评级背景
    #endregion

    #region Buy Info
    [Header("----- Buy Info -----")]
    public GameObject timeLimitBuyObj;          //时间限购Obj
    public GameObject saleLimitBuyObj;          //掉装备限购Obj
    public GameObject rentTimeObj;              //租赁时间Obj
    public GameObject discount;                 //是否打折
    public Label discountNum;                   //折扣百分数
    public Label lastNum;                       //折扣前数字
    public Label weaponUseType;                 // 按时租用
    public Label timeBuyTip;                    // 时间限购提示
    public Label saleBuyTip;                    // 掉卖限购提示
    public Label rentTimeDesc;                  // 租赁时间描述
    public Image priceIcon;                     // 价格图标
    public Label price;                         // 价格
    public GameObject buyBtn;                  // 购买按钮
    public GameObject faceBookBtn;              // 购买按钮
    public GameObject GoogleBtn;              // 购买按钮
    #endregion


    /// <summary>
    /// Set by Init from options[0] and options[1].
    /// </summary>
    private int _goodsId = 0;
    private int _boughtCount = 0;
    /// <summary>
    /// Quantity for the next purchase request; OnBuyWeapon sets it, and Buy raises it to 1 if it is
    /// still 0.
    /// </summary>
    private int _buyingCount = 0;
    private PurchaseItem _purchaseItem;
    private Props _props;
    private PropsRev _propsRev;
    private WeaponInfo _weaponInfo;
    private WeaponData _maxLvWeaponData;
    private WeaponAppraise _weaponapprise;
    //获得价格
    public int Price
    {
        // The undiscounted list price from the purchase record; it throws if read before Init.
        get { return _purchaseItem.price; }
    }
    void Start()
    {
        AttachEvent();
    }

    private void OnDestroy()
    {
        DetachEvent();
    }

    public override void Init(params object[] options)
    {
        // Both options must be boxed ints, goods id first and bought count second.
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
        PageManager.Instance.PopPage("StoreWeaponDetailPopPage", _goodsId);
    }

    private void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        _props = StorageManager.Instance.GetProps(_purchaseItem.item1_id);
        _propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
        _weaponInfo = DAO<WeaponInfo>.GetById(_props.id);
        // Max-level data is built only when a rev row exists and its flag is 0. When it stays
        // null, RefreshUI shows the rent block instead of the max-firepower block.
        if (_propsRev != null && _propsRev.bIsDisableMaxAttrInShop == 0)
            _maxLvWeaponData = WeaponData.GetMaxLvWeaponDataWithId(_props.id, _propsRev.id, _propsRev.appraise);
        else
        {
            _maxLvWeaponData = null;
        }
    }

    private void RefreshUI()
    {
        weaponIcon.overrideSprite = ResUtil.GetPropIconByIconName(_props.icon);

        //如果有最大攻击火力
        if (_maxLvWeaponData != null)
        {
            weaponframe.color = ResUtil.GetWeaponColorByPropColor(_propsRev.appraise);
            maxStarTip.gameObject.SetActive(true);
            weaponMaxFire.gameObject.SetActive(true);

            rentTimeObj.SetActive(false);

            // The max-level power is appended on a new line in an orange rich-text color tag.
            weaponMaxFire.Text = Localization.Instance.GetText("shop019") + string.Format("\n<color=#E69800FF>{0}</color>", _maxLvWeaponData.power.Value);
        }
        else
        {
            maxStarTip.gameObject.SetActive(false);
            weaponMaxFire.gameObject.SetActive(false);
            rentTimeObj.SetActive(true);
        }

        // discount is a price multiplier, and 0 means no discount. Example: price 100 with
        // discount 0.8 shows about 20 in the shop011 text, 100 as the old price and 80 as the new
        // one.
        if (_purchaseItem.discount == 0.0f)
        {
            price.Text = string.Empty + _purchaseItem.price;
        }
        else
        {
            //有折扣才打开这个页面
            discount.SetActive(true);

            discountNum.Text = string.Format(Localization.Instance.GetText("shop011"), (1-(_purchaseItem.discount))*100);

            lastNum.Text = string.Empty + _purchaseItem.price;

            // Ceil rounds partial prices up, so 99 * 0.85 = 84.15 shows 85.
            price.Text = string.Empty + Mathf.Ceil(_purchaseItem.price * _purchaseItem.discount);
        }

        //显示掉落武器限购
        if (IsLimitBuyCount())
        {
            saleLimitBuyObj.SetActive(true);
            // Shows the remaining count over the limit, for example "2/3" when the limit is 3 and
            // one has been bought.
            saleBuyTip.Text = string.Format("{0}\n{1}/{2}", Localization.Instance.GetText("shop017"), (_purchaseItem.limit - _boughtCount), _purchaseItem.limit);
        }
        else
        {
            saleLimitBuyObj.SetActive(false);
        }

        //显示时间限购
        if (IsLimitBuyTime())
        {
            timeLimitBuyObj.SetActive(true);
            timeBuyTip.Text = string.Format("{0}\n{1}", Localization.Instance.GetText("shop030"), GetRemainTimeDesc(_purchaseItem.end));
        }
        else
        {
            timeLimitBuyObj.SetActive(false);
        }
        // The price text is parsed back to an int. A zero price only swaps the price icon. Nonzero
        // prices on records 30007 and 30008 show the Facebook or Google button in place of the buy
        // button.
        if(int.Parse(price.Text) == 0)
        {
            priceIcon.overrideSprite = ResManager.GetInstance().Load("Textues/Common/MenuIcon/FaceBook") as Sprite;
        }
        else if(_purchaseItem.id == 30007)
        {
            faceBookBtn.gameObject.SetActive(true);
            GoogleBtn.gameObject.SetActive(false);
            buyBtn.gameObject.SetActive(false);
        }
        else if (_purchaseItem.id == 30008)
        {
            faceBookBtn.gameObject.SetActive(false);
            GoogleBtn.gameObject.SetActive(true);
            buyBtn.gameObject.SetActive(false);
        }
    }

    private bool IsLimitBuyCount()
    {
        return _purchaseItem.limit != 0;
    }

    private bool IsLimitBuyTime()
    {
        return _purchaseItem.end != 0;
    }


    /// <summary>
    /// Takes an end time in seconds since 1970 and reports the largest whole unit that is left. For
    /// example, 90000 s gives 1 day, 7200 s gives 2 hours and 300 s gives 5 minutes. Under one
    /// minute, or a past end time, gives an empty string.
    /// </summary>
    private string GetRemainTimeDesc(int since1970SecUtc)
    {
        int remainingBuyTS = (int)(since1970SecUtc - TimeUtil.GetLocalTS());
        int remainingBuyDay = remainingBuyTS / 3600 / 24;

        if (remainingBuyDay > 0)
        {
            return string.Format(Localization.Instance.GetText("shop031"), remainingBuyDay);
        }

        int remainingBuyHour = remainingBuyTS / 3600;
        if (remainingBuyHour > 0)
        {
            return string.Format(Localization.Instance.GetText("shop032"), remainingBuyHour);
        }

        int remainingBuyMinute = remainingBuyTS / 60;
        if (remainingBuyMinute > 0)
        {
            return string.Format(Localization.Instance.GetText("shop033"), remainingBuyMinute);
        }

        return string.Empty;
    }

    private void Buy()
    {
        Debug.Log("StoreWeaponItem(buy)");
        // The money check runs first; if it fails, the not-enough-money view for this price type
        // opens and nothing is requested.
        if (!StoreManager.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
        {
            StoreManager.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            return;
        }

        // With a limit set, a bought count above the limit sends the sold-out event and no request
        // is made.
        if ((_purchaseItem.limit != 0 && _boughtCount > _purchaseItem.limit))
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, _goodsId);
            return;
        }

        // A direct button press leaves the count at 0, so the request goes out for one item. A
        // count set through OnBuyWeapon is sent unchanged.
        if (_buyingCount == 0)
        {
            _buyingCount++;
        }
        StoreManager.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, _purchaseItem.price_type, (awards) =>
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, _goodsId);
            if (IsLimitBuyCount())
            {
                _boughtCount++;
                if (_boughtCount >= _purchaseItem.limit)
                {
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, _goodsId);
                }
                else
                {
                    RefreshUI();
                }
            }

            PageManager.Instance.PopPage("StoreGetWeaponPopPage", _purchaseItem.item1_id, _purchaseItem.item1_rev_id);
        }, (ec, em) =>
        {
        });
    }

    /// <summary>
    /// Maps star counts 1 to 10 onto grades G, F, E, D, C, B, A, S, SS and SSS; any other value
    /// gives an empty string.
    /// </summary>
    private string SwitchStar(int startCount)
    {
        string SignType = string.Empty;
        switch (startCount)
        {
            case 1:
                SignType = "G";
                break;
            case 2:
                SignType = "F";
                break;
            case 3:
                SignType = "E";
                break;
            case 4:
                SignType = "D";
                break;
            case 5:
                SignType = "C";
                break;
            case 6:
                SignType = "B";
                break;
            case 7:
                SignType = "A";
                break;
            case 8:
                SignType = "S";
                break;
            case 9:
                SignType = "SS";
                break;
            case 10:
                SignType = "SSS";
                break;
        }
        return SignType;
    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyWeapon);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyWeapon);
    }

    /// <summary>
    /// options[0] is the goods id and options[1] the quantity. The quantity is stored by every item
    /// that receives the event, but only the item whose id matches buys.
    /// </summary>
    private object[] OnBuyWeapon(bool hasCallback, object[] options)
    {
        var goodsId = (int)options[0];
        _buyingCount = (int)options[1];
        if (goodsId == _goodsId)
        {
            Buy();
        }
        return null;
    }

    public void shareFaceBook()
    {
        FBShare();
    }

    public void FBShare()
    {

    }

    /// <summary>
    /// Shows a prompt with the warn078 text; confirming opens the store page and then runs Buy.
    /// </summary>
    public void GoogleComment()
    {
       
        HudManager.Instance.PopPromoteWarnTip(delegate () {
            Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
            Buy();
        }, Localization.Instance.GetText("warn078"));
        
    }
}
