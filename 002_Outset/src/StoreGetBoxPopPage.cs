/*
 * A popup that opens a box and then shows what it contained. Init receives the id, the award list,
 * a can-buy-more flag and a box type, loads the box art from either the props table or the
 * purchase table, and starts the drop animation. When the shared static OnPlayComplete delegate is
 * invoked, PlayBox builds the award widgets and buttons. The first weapon-like award opens
 * StoreGetWeaponPopPage and turns off later PlayBox refreshes. The buy-more button raises
 * UI_SP_BuyGoods for the same goods.
 */
using Outset;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//打开特殊道具（礼包产出实体）
public class StoreGetBoxPopPage : PopPageBase {
    public delegate void playbox();
    public Label price;

    public Image priceIcon;

    public Sprite goldSprite;

    public Sprite diamondSprite;

    public Label title;

    public GameObject giftContent;//宝箱的奖品布局,

    public GameObject awardWidgetPrefab;

    public GameObject buyMoreBtnObj;

    public GameObject okMidBtnObj;

    public GameObject okBtnObj;

    public Box3Dshow boxShow;

    private int _goodsId;

    private bool _isCanBuyMore;

    private PurchaseItem _purchaseItem;

    private Props StorageBox;                //宝箱

    private Props _awardInfo;

    private PropsRev _awardRev;

    /// <summary>
    /// This delegate is static, so every open instance subscribes in Awake and removes itself in
    /// OnDestroy. One invocation reaches all of them.
    /// </summary>
    public static playbox OnPlayComplete;

    private BoxType _boxType;//宝箱类型
    private List<AwardWidget> _awardWidgets = new List<AwardWidget>();

    private List<AwardData> _awardinfoList = new List<AwardData>();//奖品展示

    /// <summary>
    /// Set to false once an award opens the weapon popup. After that, later PlayBox calls skip the
    /// refresh for this instance.
    /// </summary>
    bool isgopage = true;//标记是否跳转

    #region Monobehaviour Impl
    void Awake() {
        OnPlayComplete += PlayBox;
    }
    #endregion

    #region IUIPage Impl
    public override void Init(params object[] options) {
        base.Init(options);
        // A null options[0] leaves _goodsId unassigned here.
        if (options[0] != null)
            _goodsId = (int)options[0];//物品ID
        _awardinfoList = (List<AwardData>)options[1];

        _isCanBuyMore = (bool)options[2];
        _boxType = (BoxType)options[3];//宝箱类型

        // An id of 0 skips loading the box art, but PlayDown still runs.
        if (_goodsId != 0) {
            if (_boxType == BoxType.Props) {
                StorageBox = DAO<Props>.GetById(_goodsId);
                boxShow.Init(StorageBox.icon_special);
            }
            else if (_boxType == BoxType.StoreGoods) {
                _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
                // _purchaseItem is set only on this path. The buy-more branch of RefreshUI reads
                // its price.
                boxShow.Init(_purchaseItem.icon);
            }
        }
        boxShow.PlayDown();
    }
    //调用播放宝箱的方法,playcompelete 调用,回调,主要回调刷新奖品
    public void PlayBox() {
        if (isgopage) {
            RefreshData();
            RefreshUI();
        }
    }
    public override void Close() {
    }
    #endregion

    #region Sender
    public void BuyBtnClicked() {
        // The popup closes only when the id is nonzero, but the buy event is sent in both cases,
        // with a count of 1.
        if (_goodsId != 0)
            base.Close();
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_BuyGoods, new object[] { _goodsId, 1 });
    }
    public void OkBtnClicked() {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI, new object[] { });
        base.Close();
    }
    #endregion

    protected override void OnDestroy() {
        OnPlayComplete -= PlayBox;
    }

    #region Other Method


    private void RefreshData() {
        for (int i = 0; i < _awardWidgets.Count; ++i) {
            Destroy(_awardWidgets[i].gameObject);
        }
        _awardWidgets.Clear();
        for (int i = 0; i < _awardinfoList.Count; ++i) {
            GameObject obj = Instantiate(awardWidgetPrefab);
            obj.transform.SetParent(giftContent.transform, false);
            AwardWidget item = obj.GetComponent<AwardWidget>();
            item.Init(_awardinfoList[i]);
            _awardWidgets.Add(item);

            _awardInfo = DAO<Props>.GetById(_awardinfoList[i].id);
            // For each matching award a coroutine opens the weapon popup, so several matches open
            // several popups.
            if (_awardInfo.type == 1 || _awardInfo.type == 12) {//宝箱获取的是武器或者 5mm 12,//枪械模型
                StartCoroutine(GoPoppage(_awardinfoList[i].id, _awardinfoList[i].rev));
                isgopage = false;
            }
        }
        title.gameObject.SetActive(true);
        boxShow.gameObject.SetActive(false);
        // After the widgets are built, the title is shown, the 3D box is hidden and a sell-success
        // event is raised with no data.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SPPP_SellSuccess, new object[] { });
    }
    IEnumerator GoPoppage(int id, int rev) {
        // The page opens as soon as the coroutine starts. The one-second wait comes after and does
        // not delay it.
        FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetWeaponPopPage", new object[] { id, rev });
        yield return new WaitForSeconds(1f);
    }

    private void RefreshUI() {
        // When buying more is allowed, the buy-more and OK buttons are shown with the price. Price
        // type 1 shows gold and any other value shows diamond. Otherwise only the centered OK
        // button is shown.
        if (_isCanBuyMore) {//能买更多的情况只看到再次购买按钮
            buyMoreBtnObj.SetActive(true);
            okMidBtnObj.SetActive(false);
            okBtnObj.SetActive(true);
            price.Text = _purchaseItem.price + string.Empty;
            priceIcon.overrideSprite = _purchaseItem.price_type == 1 ? goldSprite : diamondSprite;
        }
        else {//不能买更多的情况下就一个确定按钮
            buyMoreBtnObj.SetActive(false);
            okMidBtnObj.SetActive(true);
            okBtnObj.SetActive(false);
        }
    }
    #endregion
}
