/*
 * A store tile for a fragment goods entry. Init looks up the purchase record by id and fills in
 * the icon, name, price and a color bar from the granted prop. Buy checks funds, then requests the
 * purchase and raises a money-refresh event when it succeeds.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class StoreFragmentItem : WidgetBase {

    public Image _weaponIcon;

    public Label _name;

    public Text _price;

    public Image _priceIcon;

    public PropColorBgWidget _colorBar;

    protected PurchaseItem _purchaseItem;

    protected Props _props;

    #region Impl
    public override void Init(params object[] options) {
        // Options[0] is the purchase item id. Every later line here depends on that lookup.
        _purchaseItem = DAO<PurchaseItem>.GetById( (int)options[0] );
        _weaponIcon.sprite = FrameWork.Singleton<StorageManager>.Instance.GetPropIconByPropId(_purchaseItem.item1_id);
        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_purchaseItem.item1_id);
        _name.Key = _purchaseItem.name;
        _price.text = _purchaseItem.price.ToString();
        _colorBar.SetColor((PropColor)_props.color);
    }
    #endregion

    public void Buy() {
        Debug.Log("StoreFragmentItem(buy)");
        PurchaseItem item = _purchaseItem;
        if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(item.id)) {
            FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)item.price_type);
            return;
        }
        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoods(item.id, false, item.price_type, (awards) => {
            // The failure callback is empty. Only a successful purchase raises the refresh.
            EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, new object[] { _purchaseItem.id });
        }, (ec, em) => {

        });
    }


    public void OnClickDetails() {
        // The second option passed to the popup is the purchase item's limit. StoreDailyItem
        // passes its bought count in that position.
        FrameWork.Singleton<PageManager>.Instance.PopPage("BuyDaillyPopPage", new object[] { _purchaseItem.id, _purchaseItem.limit });
    }
}
