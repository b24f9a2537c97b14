/*
 * Holds one category's scrolling row of store goods, chosen by scrollType. Init and Refresh only
 * set the dirty flag. AddItems and AddDiscountItems filter the goods list, instantiate itemPrefab
 * widgets, and set the content width for a single row. A sold-out event removes the matching
 * widget and shrinks the width. The event hook lives from OnEnable to OnDisable or OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Outset;

public class StoreItemsScroll : WidgetBase
{
	public enum ScrollType
	{
		Weapon = 0,
		SubWeapon,
		Aide,
		Skin,
		Consumale,
		discount
	}

	public ScrollRect scrollRect;
	public RectTransform content;
	public GridLayoutGroup contentGrid;
	public GameObject itemPrefab;
	public ScrollType scrollType;
	public bool curSelect;

	private List<KeyValuePair<int, WidgetBase>> _scrollItems = new List<KeyValuePair<int, WidgetBase>>();

	void OnEnable()
	{
		AttachEvent();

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

	void Update()
	{

	}

	public override void Init(params object[] options)
	{
		_isDirty = true;
	}

	public override void Refresh(params object[] options)
	{
		_isDirty = true;
	}

	private SubStoreType GetSubStoreType(ScrollType sType)
	{
		// Any ScrollType without a case falls back to SubStoreType.Weapon.
		SubStoreType subStoreType = SubStoreType.Weapon;
		switch (sType)
		{
			case ScrollType.Weapon: subStoreType = SubStoreType.Weapon; break;
			case ScrollType.Aide: subStoreType = SubStoreType.Aide; break;
			case ScrollType.Skin: subStoreType = SubStoreType.Skin; break;
			case ScrollType.Consumale: subStoreType = SubStoreType.Consumable; break;
			case ScrollType.SubWeapon: subStoreType = SubStoreType.SubWeapon; break;
			case ScrollType.discount: subStoreType = SubStoreType.Discount; break;
			default: break;
		}
		return subStoreType;
	}

	private void AddItems(List<int[]> goodsList)
	{
		for (int i = 0; i < goodsList.Count; ++i)
		{
			PurchaseItem item = DAO<PurchaseItem>.GetById(goodsList[i][0]);
			// Only the first entry's widget gets true as its third option; the two branches are
			// otherwise identical.
			if (i == 0)
			{
				// An entry is shown while bought is below its limit or when there is no limit; for
				// example, a limit of 3 with 3 bought is skipped.
				if (item.limit > goodsList[i][1] || item.limit == 0)
				{
					GameObject go = GameObject.Instantiate(itemPrefab);
					go.transform.SetParent(content, false);

					WidgetBase widget = go.GetComponent<WidgetBase>();
					widget.Init(goodsList[i][0], goodsList[i][1], true);

					KeyValuePair<int, WidgetBase> kvp = new KeyValuePair<int, WidgetBase>(goodsList[i][0], widget);
					_scrollItems.Add(kvp);
				}
			}
			else
			{
				if (item.limit > goodsList[i][1] || item.limit == 0)
				{
					GameObject go = GameObject.Instantiate(itemPrefab);
					go.transform.SetParent(content, false);

					WidgetBase widget = go.GetComponent<WidgetBase>();
					widget.Init(goodsList[i][0], goodsList[i][1], false);

					KeyValuePair<int, WidgetBase> kvp = new KeyValuePair<int, WidgetBase>(goodsList[i][0], widget);
					_scrollItems.Add(kvp);
				}
			}
			// Width is padding + (cell + spacing) × count for a single row, recomputed on every
			// pass; for example, padding 10, cell 200, spacing 20 and 4 items give 890.
			float width = contentGrid.padding.left + (contentGrid.cellSize.x + contentGrid.spacing.x) * (_scrollItems.Count);
			content.sizeDelta = new Vector2(width, content.sizeDelta.y);
		}
	}

	private void AddDiscountItems(List<int[]> goodsList)
	{
		for (int i = 0; i < goodsList.Count; ++i)
		{
			PurchaseItem item = DAO<PurchaseItem>.GetById(goodsList[i][0]);
			// Only discounted goods still under their limit pass; goods with a limit of 0 never
			// pass, because 0 is not above a bought count of zero or more.
			if (item.discount != 0 && item.limit > goodsList[i][1])
			{
				GameObject go = GameObject.Instantiate(itemPrefab);
				go.transform.SetParent(content, false);

				WidgetBase widget = go.GetComponent<WidgetBase>();
				// Discount widgets get only two options, with no first-entry flag.
				widget.Init(goodsList[i][0], goodsList[i][1]);

				KeyValuePair<int, WidgetBase> kvp = new KeyValuePair<int, WidgetBase>(goodsList[i][0], widget);
				_scrollItems.Add(kvp);
			}
		}
		{
			float width = contentGrid.padding.left + (contentGrid.cellSize.x + contentGrid.spacing.x) * (_scrollItems.Count);
			content.sizeDelta = new Vector2(width, content.sizeDelta.y);
		}
	}

	private void RemoveItem(int goodsId)
	{
		for (int i = _scrollItems.Count - 1; i >= 0; --i)
		{
			KeyValuePair<int, WidgetBase> kvp = _scrollItems[i];
			if (kvp.Key == goodsId)
			{
				// Only one widget with that id is removed; the width below is recomputed from the
				// new count.
				Object.Destroy(_scrollItems[i].Value.gameObject);
				_scrollItems.RemoveAt(i);
				break;
			}
		}

		//Set Width
		{
			float width = contentGrid.padding.left + (contentGrid.cellSize.x + contentGrid.spacing.x) * (_scrollItems.Count);
			content.sizeDelta = new Vector2(width, content.sizeDelta.y);
		}
	}

	public void RefreshUI()
	{
	}

	public void RefreshWeaponTableView()
	{
	}

	private void AttachEvent()
	{
		EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, OnItemSoldOut);
	}

	private void DetachEvent()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, OnItemSoldOut);
	}

	/// <summary>
	/// The payload's options[0] is the sold-out goods id, as sent by StoreGiftItem.
	/// </summary>
	private object[] OnItemSoldOut(bool hasCallback, object[] options)
	{
		int goodsId = (int)options[0];

		RemoveItem(goodsId);
		return null;
	}
}
