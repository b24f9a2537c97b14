/*
 * Renders one gift-pack tile in the store list and performs its purchase. Init takes the goods id
 * and the bought count, loads the purchase record and the props of its first item, and fills the
 * icon, name, colour, limits, price and discount. A purchase starts from the tile's own button or
 * from a UI_SP_BuyGoods event. The event listener is registered in Start and removed in OnDestroy,
 * so every live tile hears the event, but only the tile whose id matches buys. After a successful
 * purchase the tile may broadcast sold-out, then opens StoreGetGiftPackPopPage.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;

public class StoreGiftItem : WidgetBase
{
	[Header("----- Gift Info -----")]
	public UnityEngine.UI.Image itemIcon;
	public UnityEngine.UI.Image colorBg;
	public Label itemName;
    public Label DiscountText;

	[Header("----- Buy Info -----")]
	public GameObject timeLimitBuyObj;
	public GameObject saleLimitBuyObj;
	public Label timeBuyTip;
	public Label saleBuyTip;
	public UnityEngine.UI.Image priceIcon;
	public Label price;

	private int _goodsId;
	private int _boughtCount;
	private PurchaseItem _purchaseItem;
	private Props _props;
	private PropsRev _propsRev;

	void Start()
	{
		AttachEvent();
	}

	void OnDestroy()
	{
		DetachEvent();
	}

	public override void Init(params object[] options)
	{
		// StoreGiftSubPage passes each goods-list entry's [0] (goods id) and [1] (bought count)
		// here.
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
		FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGiftDetailPopPage", _goodsId);
	}

	private void RefreshData()
	{
		_purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
		// Colour and rarity come from the pack's first item, item1_id, not from the pack itself.
		_props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_purchaseItem.item1_id);
		_propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
	}

	private void RefreshUI()
	{
		itemIcon.overrideSprite = ResUtil.GetPropIconByIconName(_purchaseItem.icon, false, false);
		itemName.Key = _purchaseItem.name;
		colorBg.color = ResUtil.GetColorByPropColor(_props.color);
		if (IsLimitBuyCount())
		{
			// The text shows remaining over total; for example, a limit of 5 with 2 bought shows
			// "3/5" under the shop017 text.
			saleBuyTip.Text = string.Format("{0}\n{1}/{2}",Localization.Instance.GetText("shop017"),(_purchaseItem.limit - _boughtCount), _purchaseItem.limit);
		}
		if (IsLimitBuyTime())
		{
			timeLimitBuyObj.SetActive(true);
			timeBuyTip.Text = string.Format("{0}\n{1}",Localization.Instance.GetText("shop030"),GetRemainTimeDesc(_purchaseItem.end));

		}
		else
		{
			timeLimitBuyObj.SetActive(false);
		}
		price.Text = string.Empty + _purchaseItem.price;
        // A zero discount hides the label; otherwise the label shows the product of discount and
        // price followed by "% OFF".
        if (_purchaseItem.discount != 0)
        {
            DiscountText.Text = (_purchaseItem.discount * _purchaseItem.price).ToString() + "% OFF";
        }
        else
        {
            DiscountText.gameObject.SetActive(false);
        }
	}

	private bool IsLimitBuyCount()
	{
		// A limit of 0 means the pack can be bought any number of times.
		return _purchaseItem.limit != 0;
	}

	private bool IsLimitBuyTime()
	{
		// An end of 0 means the pack has no time limit.
		return _purchaseItem.end != 0;
	}

	private string GetRemainTimeDesc(int since1970SecUtc)
	{
		// The function returns the largest non-zero whole unit, using truncating integer division.
		// For example, 90000 s gives 1 day, 7200 s gives 2 hours and 30 s gives an empty string.
		// An end time already in the past is negative, so it also gives an empty string.
		int remainSecUtc = (int)(since1970SecUtc - TimeUtil.GetLocalTS());
		int remainDay = remainSecUtc / (24 * 3600);
		if (remainDay > 0)
		{
			return string.Format(Localization.Instance.GetText("shop031"), remainDay);
		}
		int remainHour = remainSecUtc / (3600);
		if (remainHour > 0)
		{
			return string.Format(Localization.Instance.GetText("shop032"), remainHour);
		}
		int remainMin = remainSecUtc / (60);
		if (remainMin > 0)
		{
			return string.Format(Localization.Instance.GetText("shop033"), remainMin);
		}
		return string.Empty;
	}

	private void Buy()
	{
		Debug.Log("StoreGiftItem(buy)");

		// When funds are short, the shortage notice opens for the pack's currency and no request
		// is sent.
		if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
		{
			FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            return;
		}

		//购买
		FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoods(
			_purchaseItem.id,
			false,
			_purchaseItem.price_type,
			(List<AwardData> awards) =>
			{
				if (IsLimitBuyCount())
				{
					// This runs only on success. For example, with a limit of 3 and 2 already
					// bought, the count reaches 3, the sold-out event fires and the popup opens
					// without the buy-again option.
					_boughtCount++;
					if (_boughtCount >= _purchaseItem.limit)
					{
						EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, new object[] { _goodsId });						
						FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetGiftPackPopPage", _goodsId, false);						
					}
					else
					{
						// The tile re-renders so that its remaining-count text drops by one.
						RefreshUI();						
						FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetGiftPackPopPage", _goodsId, true);						
					}
				}
				else
				{					
					FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetGiftPackPopPage", _goodsId, true);					
				}
			},
			(int ec, string em) =>
			{

			}
		);
	}

	private void AttachEvent()
	{
		EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyGift);
	}

	private void DetachEvent()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyGift);
	}

	private object[] OnBuyGift(bool hasCallback, object[] options)
	{
		Debug.Log("StoreGiftItem(OnBuyGift)");
		// options[0] is the goods id sent by the gift popups; tiles with other ids ignore it.
		int goodsId = (int)options[0];

		if (goodsId == _goodsId)
		{
			Buy();
		}

		return null;
	}	
}
