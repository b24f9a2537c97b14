/*
 * A store tile for one consumable goods entry. Init takes the goods id and a bought count, looks
 * up the purchase record and the prop it grants, and fills in the icon, name and price. The buy
 * button checks funds first and only then sends the purchase request.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using System.Collections.Generic;

public class StoreConsumableItem : WidgetBase {

    public Image itemIcon;

    public Label itemName;

    public Image priceIcon;

    public Label price;

    private int _goodsId;

    private int _boughtCount;

    private PurchaseItem _purchaseItem;

    private Props _props;

    #region PageBase Impl
    public override void Init(params object[] options) {
        // Options are positional: [0] is the goods id and [1] is the bought count. Both are cast
        // straight to int.
        _goodsId = (int)options[0];
        _boughtCount = (int)options[1];
        RefreshData();
        RefreshUI();
    }
    #endregion

    #region Sender
    public void BuyBtnClicked() {
        Debug.Log("BuyBtnClicked");
        // When funds are short, the StoreManager's not-enough-money view is shown for this item's
        // price type, and no request is sent.
        if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id)) {
            FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            return;
        }
        // Both the success and the failure callbacks are empty, so this tile does not update
        // itself after a purchase.
        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoods(_purchaseItem.id, false, _purchaseItem.price_type, delegate (List<AwardData> awards) { }, delegate (int ec, string em) { });
    }
    public void ItemClicked() {

    }
    #endregion

    #region Other Method
    private void RefreshData() {
        // RefreshData must run before RefreshUI, because RefreshUI reads _purchaseItem for the
        // icon, name and price.
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_purchaseItem.item1_id);
    }
    private void RefreshUI() {
        itemIcon.overrideSprite = FrameWork.Singleton<StorageManager>.Instance.GetPropIconByPropId(_purchaseItem.item1_id);
        itemName.Key = _purchaseItem.name;
        price.Text = string.Empty + _purchaseItem.price;
    }

    #endregion
}
