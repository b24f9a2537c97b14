/*
 * A daily-sale tile for one goods entry. It shows either a weapon layout or a plain item layout,
 * and, for limited goods, the number of purchases left. A purchase goes through StoreManager.
 * After a successful purchase it raises a money-refresh event and counts the purchase. When the
 * count reaches the limit it raises UI_SP_DailyGoodsEmpty, which StoreDailySubPage handles by
 * removing this tile. It also listens for UI_SP_DailyGoodsRefresh so that another view can bump
 * the count of the same goods.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class StoreDailyItem : WidgetBase {

    [Header("----- Daily Info -----")]
    public Image _itemIcon;

    public Image _weaponIcon;

    public Image _itemSign;

    public Label _itemName;

    public Image colorBg;

    [Header("----- Buy Info -----")]
    public GameObject saleLimitBuyObj;

    public Label saleBuyTip;

    public Image priceIcon;

    public Label price;

    private int _goodsId;

    private int _boughtCount;

    private PurchaseItem _purchaseItem;

    private Props _props;

    private PropsRev _propsRev;


    #region MonoBehaviour Impl
    void Awake() {
        // The handler is registered in Awake and unregistered in OnDestroy, so the tile keeps
        // listening while it is inactive.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_DailyGoodsRefresh, DailyGoodsRefresh);
    }
    void OnDestroy() {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_DailyGoodsRefresh, DailyGoodsRefresh);
    }
    object[] DailyGoodsRefresh(bool needCallBack, object[] options) {
        int goodsId = (int)options[0];
        // Every tile receives the event, so it filters by goods id and only the matching tile
        // updates its count.
        if (goodsId == _goodsId) {
            SetBuyCount();
        }
        return null;
    }
    #endregion

    #region PageBase Impl
    public override void Init(params object[] options) {
        _goodsId = (int)options[0];
        _boughtCount = (int)options[1];
        RefreshData();
        RefreshUI();
    }
    #endregion

    #region Other Method
    public void SetBuyCount() {
        _boughtCount++;

        if (saleLimitBuyObj != null) {
            // A limit of 0 hides the limit display. Otherwise the display shows the remaining
            // count over the limit. For example, with a limit of 5 and 2 bought, it shows the
            // localized label, then a new line, then "3/5".
            if (_purchaseItem.limit != 0) {
                saleLimitBuyObj.SetActive(true);
                saleBuyTip.Text = string.Format("{0}\n{1}/{2}",
                    Localization.Instance.GetText("shop017"), _purchaseItem.limit - _boughtCount, _purchaseItem.limit);
            }
            else {
                saleLimitBuyObj.SetActive(false);
            }
        }
    }
    #endregion

    #region Sender
    public void BuyBtnClicked() {
        Debug.Log("BuyBtnClicked");
        // Returns without buying once the counted purchases equal the limit.
        if (_boughtCount == _purchaseItem.limit) {
            return;
        }
        if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id)) {
            FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            return;
        }
        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoods(_purchaseItem.id, false, _purchaseItem.price_type, 
            (awards) => {
                // Runs only when the purchase succeeds. The money refresh carries this goods id.
                EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, new object[] { _goodsId });
                _boughtCount++;
                // The empty event fires on the exact purchase that makes the count equal the
                // limit. StoreDailySubPage then destroys this tile.
                if (_boughtCount == _purchaseItem.limit) {
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_DailyGoodsEmpty, new object[] { _goodsId });
                }
                if (saleLimitBuyObj != null) {
                    if (_purchaseItem.limit != 0) {
                        saleLimitBuyObj.SetActive(true);
                        saleBuyTip.Text = string.Format("{0}\n{1}/{2}",
                            Localization.Instance.GetText("shop017"), _purchaseItem.limit - _boughtCount, _purchaseItem.limit);
                    }
                    else {
                        saleLimitBuyObj.SetActive(false);
                    }
                }
            },
            (ec,em) => { });
    }

    private void RefreshData() {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        // The granted prop comes from StorageManager, and its variant record comes from the
        // purchase item's item1_rev_id.
        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_purchaseItem.item1_id);
        _propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
    }
    private void RefreshUI() {
        _itemName.Key = _purchaseItem.name;
        //是武器类的
        if(_props.type==4) {
            // In the weapon layout the weapon icon and the sign image are visible and the plain
            // item icon is hidden. The else branch reverses all three. Both branches take the
            // background color from the prop's color.
            _weaponIcon.gameObject.SetActive(true);
            _itemSign.gameObject.SetActive(true);
            _itemIcon.gameObject.SetActive(false);
            _weaponIcon.overrideSprite = ResUtil.GetPropIconByIconName(_props.icon, true, false);
            colorBg.color = ResUtil.GetColorByPropColor(_props.color);
        }
        else {
            _weaponIcon.gameObject.SetActive(false);
            _itemSign.gameObject.SetActive(false);
            _itemIcon.gameObject.SetActive(true);
            _itemIcon.overrideSprite = FrameWork.Singleton<StorageManager>.Instance.GetPropIconByPropId(_props.id);
            colorBg.color = ResUtil.GetColorByPropColor(_props.color);
        }
        if (saleLimitBuyObj != null) {
            if (_purchaseItem.limit != 0) {
                saleLimitBuyObj.SetActive(true);
                saleBuyTip.Text = string.Format("{0}\n{1}/{2}",
                    Localization.Instance.GetText("shop017"), _purchaseItem.limit - _boughtCount, _purchaseItem.limit);
            }
            else {
                saleLimitBuyObj.SetActive(false);
            }
        }
        price.Text = string.Empty + _purchaseItem.price;
    }

    public void OnClickDetails() {
        // Passes the goods id and the current bought count as the popup's options.
        FrameWork.Singleton<PageManager>.Instance.PopPage("BuyDaillyPopPage", new object[] { _goodsId, _boughtCount });
    }


    #endregion

}
