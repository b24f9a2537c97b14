/*
 * Popup for promotion 11. Init fills the diamond and price texts from that record, and the buy
 * handler runs the advertising and reward steps, then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using SDK;
using Outset;
using FrameWork;

public class deletevideo : PopPageBase
{
	public Text DimText;
	public Text RMBText;
	public Button EnterBtn;
	public Button CloseBtn;

	public deletevideo()
	{
	}

	public override void Init(params object[] options)
	{
		base.Init(options);
		CloseBtn.onClick.AddListener(CloseBtnClick);
		// A missing promotion leaves both texts as they were.
		var p = DAO<promotion>.GetById(11);
		if (p != null)
		{
			DimText.text = "X " + p.diamond;
			RMBText.text = StaticVoidCtrl.GetMoneyFuhao(p);
		}
	}

	private void CloseBtnClick()
	{
		Close();
	}

	public void ClickBuyDeleteVideo()
	{
		promotion proInfo = DAO<promotion>.GetById(11);
		if (proInfo != null)
		{
			SniperSDKMgr.GetInstance().gaManager.CloseADBuy();

			// These steps run in nested callbacks, so the page, the close, the IsBuyDeleteVideo
			// PlayerPrefs flag and the event happen only after AddReward calls back.
			FrameWork.Singleton<AdvertisingManager>.Instance.InvalidateInsertAdvertising(proInfo.google_play, () =>
			{
				DGAddService.Instance.AddReward(0, proInfo.diamond, (money) =>
				{
					PageManager.Instance.PopPage("NewAchievementsPopPage", proInfo.diamond);
					Close();
					PlayerPrefs.SetInt("IsBuyDeleteVideo", 1);
					EventDispatcher.SendEvent("AchievementsPopPage_ShowDeleteVideoAward");
				});
			});
		}
	}
}
