/*
 * Shows the items of one cumulative sign-in gift pack. Refresh stores the SignAccAward row and
 * enables or blocks the gift button by flag. RefreshData then destroys the old award widgets and
 * builds one widget per item read from the table row. Reading the row also fills _signTime with
 * the row's day count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Outset;
using UnityEngine.UI;

/// <summary>
/// 每日签到中的礼包内容详情
/// </summary>
public class SignAwardDetail : MonoBehaviour
{
	public GameObject            giftContent;
	public GameObject            awardWidgetPrefab;
	List<AwardWidget>            _awardWidgets  = new List<AwardWidget>();
		private List<AwardData> _awardList;
		private SignAccAward        _awardItem;
	public Button _giftButton;
	public Text _signTime;
    public Image btnBlack;
    public void CloseBtnClicked()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Rebuilds the widget list under giftContent from the stored row's id.
	/// </summary>
	private void RefreshData()
	{
			_awardList = GetAwardsByGiftPackId(_awardItem.id);
		for(int i = 0, max = _awardWidgets.Count; i < max; ++i)
		{
			Destroy(_awardWidgets[i].gameObject);
		}
		_awardWidgets.Clear();
		for(int i = 0, max = _awardList.Count; i < max; ++i)
		{
			GameObject go = GameObject.Instantiate(awardWidgetPrefab);
			go.transform.SetParent(giftContent.transform, false);
			AwardWidget widget = go.GetComponent<AwardWidget>();
			widget.Init(_awardList[i]);
			_awardWidgets.Add(widget);   
		}
	}
	
	/// <summary>
	/// 获得礼包中的物品列表
	/// </summary>
	/// <returns></returns>
	public List<AwardData> GetAwardsByGiftPackId(int id)
	{
			List<AwardData> result = new List<AwardData>();
		SignAccAward award = DAO<SignAccAward>.GetById(id);
		if (award == null)
			return result;
		_signTime.text = string.Format(Outset.Localization.Instance.GetText("sign007"), award.days);
		// Fields item1 to item10 are read through reflection. Reading stops at the first missing
		// itemN_id field or the first zero id, so item3 being 0 hides any later items.
		for (int i = 1; i <= 10; ++i)
		{
			if (award.GetType().GetField("item" + i + "_id") == null)
				break;
			int aid = Convert.ToInt32(award.GetType().GetField("item" + i + "_id").GetValue(award));
			if (aid == 0)
				break;
			AwardData ad = new AwardData();
			ad.id = aid;
			ad.count = Convert.ToInt32(award.GetType().GetField("item" + i + "_num").GetValue(award));
			ad.rev = Convert.ToInt32(award.GetType().GetField("item" + i + "_rev_id").GetValue(award));
			result.Add(ad);
		}

		return result;
	}
    
	/// <summary>
	/// A flag of 1 makes the gift button usable and hides the black cover. Any other value blocks
	/// the button.
	/// </summary>
	public void Refresh(SignAccAward saa,int flag)
	{
		_awardItem = saa;
        if (flag == 1)
        {
            btnBlack.gameObject.SetActive(false);
            _giftButton.interactable = true;
        }
        else
        {
            btnBlack.gameObject.SetActive(true);
            _giftButton.interactable = false;
        }
		RefreshData();

	}

    /// <summary>
    /// Hides the panel, whereas CloseBtnClicked destroys it.
    /// </summary>
    public void OnClose()
    {
        base.gameObject.SetActive(false);
    }
}
