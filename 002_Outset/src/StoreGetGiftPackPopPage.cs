/*
 * Shows the awards of a gift pack that has just been bought, with an optional button to buy the
 * same pack again. Init reads the goods id and a buy-again flag from its options. RefreshData then
 * loads the purchase record and rebuilds one AwardWidget per award under giftContent. RefreshUI
 * picks which buttons to show. Buying again broadcasts UI_SP_BuyGoods, and StoreGiftItem listens
 * for that event to run the purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;

public class StoreGetGiftPackPopPage : PopPageBase
{ 
	public Label price;
	public UnityEngine.UI.Image priceIcon;
	public Sprite goldSprite;
	public Sprite diamondSprite;

	public GameObject giftContent;
	public GameObject awardWidgetPrefab;

	public GameObject buyMoreBtnObj;
	public GameObject okMidBtnObj;
	public GameObject okBtnObj;

	private int _goodsId;
	private bool _isCanBuyMore;
	private List<AwardData> _awardList;
	private Outset.PurchaseItem _purchaseItem;
	private Outset.Props _awardInfo;
	private Outset.PropsRev _awardRev;
	private List<AwardWidget> _awardWidgets = new List<AwardWidget>();

	public override void Init(params object[] options)
	{		
		base.Init(options);

		// options[0] must be the int goods id and options[1] the bool flag; StoreGiftItem opens
		// this page with (_goodsId, true) or (_goodsId, false).
		_goodsId = (int)options[0];
		_isCanBuyMore = (bool)options[1];

		RefreshData();
		RefreshUI();
	}

	/// <summary>
	/// The override is empty, so the button handlers call base.Close() to reach the base behaviour.
	/// </summary>
	public override void Close()
	{
		
	}

	public void BuyBtnClicked()
	{		
		Debug.Log("StoreGetGiftPackPpopPage(BuyBtnClicked)");
		// The payload is the goods id and a count of 1; the StoreGiftItem with the matching id
		// performs the purchase.
		EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_BuyGoods, new object[] { _goodsId, 1 });
		base.Close();
	}

	public void OkBtnClicked()
	{
		base.Close();
	}

	private void RefreshData()
	{
		_purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
		_awardList = FrameWork.Singleton<StoreManager>.Instance.GetAwardsByGiftPackId(_goodsId);

		//Remove all
		for (int i = 0; i < _awardWidgets.Count; ++i)
		{
			// Widgets from an earlier Init are destroyed first, so that calling Init again does
			// not stack duplicate award rows.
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
		if (_isCanBuyMore)
		{
			buyMoreBtnObj.SetActive(true);
			okMidBtnObj.SetActive(false);
			okBtnObj.SetActive(true);

			price.Text = _purchaseItem.price + string.Empty;
			// A price_type of 1 selects the gold icon, and any other value selects the diamond
			// icon.
			priceIcon.overrideSprite = (_purchaseItem.price_type == 1) ? goldSprite : diamondSprite;
		}
		else
		{
			buyMoreBtnObj.SetActive(false);
			okMidBtnObj.SetActive(true);
			okBtnObj.SetActive(false);
		}
	}
}
