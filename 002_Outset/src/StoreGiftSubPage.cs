/*
 * Shows a scrolling grid of gift-pack tiles. Init only marks the page dirty. The next LateUpdate
 * clears the tiles, requests the Mall/Gift goods list and spawns one StoreGiftItem per entry when
 * the reply arrives. The same reload repeats about every 60 seconds. Sold-out events remove the
 * matching tile. The event hook is attached in OnEnable and detached in OnDisable and OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Outset;

public class StoreGiftSubPage : WidgetBase
{
	public ScrollRect scrollRect;
	public RectTransform content;
	public GridLayoutGroup contentGrid;
	public GameObject itemPrefab;

	private float _autoRefreshDuration = 60.0f;
	private float _elapse = 0;
	private List<KeyValuePair<int, StoreGiftItem>> _giftItems = new List<KeyValuePair<int, StoreGiftItem>>();

	void OnEnable()
	{		
		AttachEvent();

		// Each time the page is enabled, scrolling stops and the list returns to its start.
		if (content != null)
		{
			scrollRect.StopMovement();
			content.anchoredPosition = Vector2.zero;
		}
	}

	void OnDisable()
	{		
		DetachEvent();
	}

	void OnDestroy()
	{		
		DetachEvent();
	}

	void LateUpdate()
	{
		// The dirty flag is set by Init; clearing it before the reload keeps the reload to one run
		// per Init.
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
		// Tiles are removed before the request, so the list stays empty until a reply arrives; on
		// an error it stays empty.
		ClearItems();
		FrameWork.Singleton<StoreManager>.Instance.ReqShopGoodsList(
			StoreType.Mall,
			SubStoreType.Gift,
			(List<int[]> goodsList) =>
			{
				AddItems(goodsList);
			},
			(int ec, string em) =>
			{

			}
		);
	}

	private void RefreshUI()
	{

	}

	private void AddItems(List<int[]> goodsList)
	{
		for (int i = 0; i < goodsList.Count; ++i)
		{
			GameObject go = GameObject.Instantiate(itemPrefab);
			go.transform.SetParent(content, false);

			StoreGiftItem widget = go.GetComponent<StoreGiftItem>();
			widget.Init(goodsList[i][0], goodsList[i][1]);
            Debug.Log("Gift ID = " + goodsList[i][0]);

			KeyValuePair<int, StoreGiftItem> kvp = new KeyValuePair<int, StoreGiftItem>(goodsList[i][0], widget);
			_giftItems.Add(kvp);        
		}
		{
			// Items fill two rows, so the width covers ceil(count/2) columns; for example, 5 items
			// give (5+1)/2 = 3 columns plus the left padding.
			float width = contentGrid.padding.left + (contentGrid.cellSize.x + contentGrid.spacing.x) * ((_giftItems.Count + 1) / 2);
			content.sizeDelta = new Vector2(width, content.sizeDelta.y);
		}
	}

	private void RemoveItem(int goodsId)
	{
		// Only the first match, searching from the end, is destroyed; the content width is left
		// unchanged.
		for (int i = _giftItems.Count - 1; i >= 0; --i)
		{
			KeyValuePair<int, StoreGiftItem> kvp = _giftItems[i];
			if (kvp.Key == goodsId)
			{
				Object.Destroy(_giftItems[i].Value.gameObject);
				_giftItems.RemoveAt(i);
				break;
			}
		}
	}

	private void ClearItems()
	{
		for (int i = _giftItems.Count - 1; i >= 0; --i)
		{
			Object.Destroy(_giftItems[i].Value.gameObject);
		}
		_giftItems.Clear();
	}

	private void AutoRefresh()
	{
		// Time.deltaTime accumulates until it passes 60 s; the timer then resets and the list
		// reloads, which also clears the tiles.
		_elapse += Time.deltaTime;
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

	private object[] OnGiftItemSoldOut(bool hasCallback, object[] options)
	{
		int goodsId = (int)options[0];

		RemoveItem(goodsId);
		return null;
	}
}
