/*
 * Shows the price and award list of a gift pack before it is bought; StoreGiftItem.ItemClicked
 * opens it with the goods id. RefreshData loads the purchase record and rebuilds the award
 * widgets. RefreshUI shows the price and chooses the currency icon. The buy button broadcasts
 * UI_SP_BuyGoods instead of purchasing directly, and the matching StoreGiftItem carries out the
 * purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;

public class StoreGiftDetailPopPage : PopPageBase
{
	[Header("----- Common Info -----")]
	public Label price;
	public UnityEngine.UI.Image priceIcon;
	public Sprite goldSprite;
	public Sprite diamondSprite;

	public GameObject giftContent;
	public GameObject awardWidgetPrefab;

	private int _goodsId;
	private List<AwardData> _awardList;
	private Outset.PurchaseItem _purchaseItem;
	private Outset.Props _awardInfo;
	private Outset.PropsRev _awardRev;
	private List<AwardWidget> _awardWidgets = new List<AwardWidget>();

	public override void Init(params object[] options)
	{		
		base.Init(options);

		_goodsId = (int)options[0];

		RefreshData();
		RefreshUI();
	}

	public void BuyBtnClicked()
	{		
		Debug.Log("StoreBtnClicked(BuyBtnClicked)");
		// The count is fixed at 1; the page closes right away, without waiting for the purchase
		// result.
		EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_BuyGoods, new object[] { _goodsId, 1 });
		Close();
	}

	public void CloseBtnClicked()
	{
		Close();
	}

	private void RefreshData()
	{
		_purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
		_awardList = FrameWork.Singleton<StoreManager>.Instance.GetAwardsByGiftPackId(_goodsId);

		//Remove all
		for (int i = 0; i < _awardWidgets.Count; ++i)
		{
			// Old widgets are destroyed before the new ones are built, so the award list mirrors
			// only the current pack.
			Object.Destroy(_awardWidgets[i].gameObject);
		}
		_awardWidgets.Clear();
		//Create all
		for (int i = 0; i < _awardList.Count; ++i)
		{
			GameObject go = GameObject.Instantiate(awardWidgetPrefab);
			go.transform.SetParent(giftContent.transform, false);

			AwardWidget widget = go.GetComponent<AwardWidget>();
			widget.Init(_awardList[i]);
			_awardWidgets.Add(widget);
		}
	}

	private void RefreshUI()
	{
		price.Text = _purchaseItem.price + string.Empty;
		// A price_type of 1 shows gold, and any other value shows diamond.
		priceIcon.overrideSprite = (_purchaseItem.price_type == 1) ? goldSprite : diamondSprite;
	}

	/// <summary>
	/// A Small card maps to the gold goods and any other card type to the diamond goods;
	/// BuyType.One picks the single buy, and any other value picks the ten-buy.
	/// </summary>
	private Outset.PurchaseItem GetPurchaseItemByCardAndBuyType(CardType cardType, BuyType buyType)
	{
		Outset.PurchaseItem curItem = null;
		if (cardType == CardType.Small)
		{
			if (buyType == BuyType.One)
				curItem = FrameWork.Singleton<StoreManager>.Instance.GetGoldBuyOne();
			else
				curItem = FrameWork.Singleton<StoreManager>.Instance.GetGoldBuyTen();
		}
		else
		{
			if (buyType == BuyType.One)
				curItem = FrameWork.Singleton<StoreManager>.Instance.GetDiamondBuyOne();
			else
				curItem = FrameWork.Singleton<StoreManager>.Instance.GetDiamondBuyTen();
		}

		return curItem;
	}
}
