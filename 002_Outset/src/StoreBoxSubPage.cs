/*
 * Lists the mall's box goods in a scroll area whose width grows with the number of items. Init
 * marks the page dirty. The next LateUpdate clears the list and requests the goods list from
 * StoreManager, whose callback spawns one StoreBoxItem per entry. The list is rebuilt the same way
 * every 60 seconds, and an entry is destroyed when a sold-out event names its goods id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Outset;

public class StoreBoxSubPage : WidgetBase
{
    public ScrollRect scrollRect;
    public RectTransform content;
    public GridLayoutGroup contentGrid;
    public GameObject itemPrefab;
    private float _elapse;
    /// <summary>
    /// Seconds between automatic reloads; AutoRefresh counts _elapse up to this value.
    /// </summary>
    private float _autoRefreshDuration = 60f;

    
    private List<KeyValuePair<int, StoreBoxItem>> _giftItems = new List<KeyValuePair<int, StoreBoxItem>>();
    
    private void OnEnable()
    {
        AttachEvent();
        if (content != null)
        {
            // Stops scroll inertia and returns the content to its start each time the page is
            // shown.
            scrollRect.StopMovement();
            content.anchoredPosition = Vector2.zero;
        }
    }

    private void OnDisable()
    {
        DetachEvent();
    }

    private void OnDestroy()
    {
        DetachEvent();
    }

    private void LateUpdate()
    {
        if (_isDirty)
        {
            Log.D("LateUpdate >> isDirty");
            _isDirty = false;
            RefreshData();
            RefreshUI();
        }
        AutoRefresh();
    }

    public override void Init(params object[] options)
    {
        _isDirty = true;
    }

    private void RefreshData()
    {
        // Items are destroyed before the request is sent, so if the request fails the page stays
        // empty until the next reload.
        ClearItems();
        StoreManager.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Box, (goodsList) =>
        {
            AddItems(goodsList);
        }, delegate (int ec, string em)
        {

        });
    }

    private void RefreshUI()
    {
    }

    private void AddItems(List<int[]> goodsList)
    {
        for (int i = 0; i < goodsList.Count; i++)
        {
            GameObject item = Instantiate(itemPrefab);
            item.transform.SetParent(content, false);
            StoreBoxItem btnScript = item.GetComponent<StoreBoxItem>();
            // Each entry is [goods id, bought count], passed straight to StoreBoxItem.Init.
            btnScript.Init(goodsList[i][0], goodsList[i][1]);
            Debug.Log("Gift ID = " + goodsList[i][0]);
            var kv = new KeyValuePair<int, StoreBoxItem>(goodsList[i][0], btnScript);
            _giftItems.Add(kv);
        }
        // The width fits columns of two items. Five items give (5 + 1) / 2 = 3 columns, so with
        // left padding 10, cell width 200 and spacing 20 the width is 10 + 220 * 3 = 670.
        float contentWidth = (contentGrid.padding.left + (contentGrid.cellSize.x + contentGrid.spacing.x) * ((_giftItems.Count + 1) / 2));
        content.sizeDelta = new Vector2(contentWidth, content.sizeDelta.y);
    }

    private void RemoveItem(int goodsId)
    {
        // Destroys and removes at most one entry with this goods id, searching from the end.
        for (int i = _giftItems.Count - 1; i >= 0; i--)
        {
            var kv = _giftItems[i];
            if (kv.Key == goodsId)
            {
                Destroy(_giftItems[i].Value.gameObject);
                _giftItems.RemoveAt(i);
                break;
            }
        }
    }

    private void ClearItems()
    {
        for (int i = _giftItems.Count - 1; i >= 0; i--)
        {
            Destroy(_giftItems[i].Value.gameObject);
        }
        _giftItems.Clear();
    }

    private void AutoRefresh()
    {
        _elapse += Time.deltaTime;

        // Counts scaled frame time. _elapse keeps its value while the page is disabled, because
        // LateUpdate does not run then.
        if (_elapse > _autoRefreshDuration)
        {
            _elapse = 0;
            RefreshData();
            RefreshUI();
        }
    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, OnGiftItemSoldOut);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, OnGiftItemSoldOut);
    }

    object[] OnGiftItemSoldOut(bool hasCallback, object[] options)
    {
        int goodsId = (int)options[0];
        RemoveItem(goodsId);

        return null;
    }
}
