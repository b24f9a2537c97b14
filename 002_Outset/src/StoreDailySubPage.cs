/*
 * The daily-sale page. It requests the daily goods list from StoreManager and builds one
 * StoreDailyItem per entry in a horizontal scroll whose width it computes. It also shows how many
 * manual refreshes are left out of a fixed maximum. Init only sets a dirty flag, and the next
 * LateUpdate does the actual rebuild, so several Init calls in one frame lead to a single rebuild.
 * While the page is enabled it listens for UI_SP_DailyGoodsEmpty and removes a tile once its goods
 * sell out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class StoreDailySubPage : WidgetBase {

    public Label autoRefreshTip;

    public Label refreshTimesTip;

    public GameObject refreshInfoObj;

    public GameObject freeTipObj;

    public GameObject priceObj;

    public Image priceIcon;

    public Label price;


    [Header("----- Daily Goods Scroll -----")]
    public ScrollRect scrollRect;

    public RectTransform content;

    public GridLayoutGroup contentGrid;

    public GameObject itemPrefab;

    private int _refreshTimes;

    /// <summary>
    /// This fixed maximum is compared with the count StoreManager reports, to get the remaining
    /// refreshes and to decide whether a refresh is allowed.
    /// </summary>
    private int _maxrefreshTimes = 10;

    /// <summary>
    /// Each pair maps a goods id to its spawned tile. RemoveItem uses this to find the tile to
    /// destroy when a sold-out event names that id.
    /// </summary>
    private List<KeyValuePair<int,StoreDailyItem>> _dailyItems = new List<KeyValuePair<int, StoreDailyItem>>();

    #region MonoBehaviour Impl
    private void OnEnable() {

        AttachEvent();

        // Each time the page is enabled, the scroll stops and returns to its start.
        if (content != null) {
            scrollRect.StopMovement();
            content.anchoredPosition = Vector2.zero;
        }
    }
    private void OnDisable() {
        DetachEvent();
    }
    private void OnDestroy() {
        DetachEvent();
    }
    private void LateUpdate() {
        if (_isDirty == true) {
            Log.D("LateUpdate >> isDirty");
            // The flag is cleared before the rebuild, so a later Init during this frame schedules
            // another pass.
            _isDirty = false;
            RefreshData();
            RefreshUI();
        }
    }
    #endregion

    #region PageBase Impl
    public override void Init(params object[] options) {
        _isDirty = true;
    }
    #endregion

    #region Refresh
    private void RefreshData() {
        // Old tiles are destroyed before the request, so tiles from a previous list never stay
        // next to the new ones. The refresh count is read again inside the callback.
        ClearItems();
        UpdateRefreshTimes();
        FrameWork.Singleton<StoreManager>.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.DailySale, (goodsList) => {
            UpdateRefreshTimes();
            AddItems(goodsList);
        }, (ec, em) => {

        });
    }
    private void RefreshUI() {
        // RefreshUI does not wait for the goods request's callback. The auto-refresh time is a
        // fixed literal.
        autoRefreshTip.Text = string.Format("{0} {1}",
            Localization.Instance.GetText("shop026"), "5:00 AM");
        // Shows remaining over maximum. For example, 3 refreshes used gives "7/10".
        refreshTimesTip.Text = string.Format("{0} {1}/{2}",
            Localization.Instance.GetText("shop027"), _maxrefreshTimes - _refreshTimes, _maxrefreshTimes);

        //能不能刷新呗
        if (!IsCanRefresh()) {
            // Once the used count reaches the maximum, the whole refresh area is hidden.
            refreshInfoObj.SetActive(false);
        }
        else {
            // IsFreeRefresh returns false, so this branch shows the price object and hides the
            // free tip.
            bool isFree = IsFreeRefresh();
            freeTipObj.SetActive(isFree);
            priceObj.SetActive(!isFree);
            //不是免费的 
            if (!isFree) {

            }
        }
    }
    #endregion

    #region Other Method
    private void AddItems(List<int[]> goodsList) {
        for (int i = 0; i < goodsList.Count; ++i) {
            GameObject obj = Instantiate(itemPrefab);
            obj.transform.SetParent(content, false);
            StoreDailyItem item = obj.GetComponent<StoreDailyItem>();
            // Each entry is an int array: [0] is the goods id and [1] is the bought count, passed
            // in that order to StoreDailyItem.Init.
            item.Init(goodsList[i][0], goodsList[i][1]);
            KeyValuePair<int,StoreDailyItem> pair = new KeyValuePair<int, StoreDailyItem>(goodsList[i][0],item);
            _dailyItems.Add(pair);
        }
        //加完item更换下content里的长度  左右padding + grid节点长度*（每行节点数（偶数按照一半）） 
        float width = contentGrid.padding.left + (contentGrid.cellSize.x + contentGrid.spacing.x) * ((_dailyItems.Count + 1) / 2);
        content.sizeDelta = new Vector2(width, content.sizeDelta.y);
    }

    private void RemoveItem(int goodsId) {
        // Scans from the end and stops at the first match, so only one tile is removed for each
        // id.
        for(int i=_dailyItems.Count-1;i>=0;--i) {
            KeyValuePair<int, StoreDailyItem> pair = _dailyItems[i];
            if(pair.Key==goodsId) {
                Destroy(_dailyItems[i].Value.gameObject);
                _dailyItems.RemoveAt(i);
                break;
            }
        }
    }


    private void ClearItems() {
        // All tile objects are destroyed before the list is emptied. Calling this on an empty list
        // does nothing.
        for (int i = _dailyItems.Count - 1; i >= 0; --i) {
            Destroy(_dailyItems[i].Value.gameObject);
        }
        _dailyItems.Clear();
    }

    private void UpdateRefreshTimes() {
        _refreshTimes = FrameWork.Singleton<StoreManager>.Instance.GetMallDailyRefreshCount();
    }

    private bool IsCanRefresh() {
        return _maxrefreshTimes > _refreshTimes ? true : false;
    }
    private bool IsFreeRefresh() {
        return false;
    }
    private void PopRefreshCountOut() {
        var options = new SimplePopPage.Options();
        options.title = Localization.Instance.GetText("warn001");
        options.style = SimplePopPage.Style.OneBtn;
        options.content = Localization.Instance.GetText("warn024");
        options.tipMBtn = Localization.Instance.GetText("button002");
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(options);
    }
    #endregion

    #region EventDispatcher
    private void AttachEvent() {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_DailyGoodsEmpty, OnDailyItemSoldOut);
    }

    private void DetachEvent() {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_DailyGoodsEmpty, OnDailyItemSoldOut);
    }


    private object[] OnDailyItemSoldOut(bool hasCallback, object[] options) {
        int itemId = (int)options[0];
        RemoveItem(itemId);
        return null;
    }
    #endregion

    #region TalkingData
    private void UpdateTalkingDataOfMallRefresh() {
    }
    #endregion
}
