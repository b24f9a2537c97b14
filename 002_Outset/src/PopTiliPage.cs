/*
 * Popup that restores energy for diamonds or for watching a video ad. OnEnable calls refushui,
 * which shows current and maximum energy, sets the diamond price and switches the first-buy, VIP
 * and video panels. The price is 5 while the stored IsFirstBuyEP preference is 0, and the FullEp
 * static value otherwise. Init subscribes OnTimeChaged so that TimeText follows the energy timer,
 * and Close unsubscribes it. BuyTiLi checks the limits and the balance, then sends the purchase
 * and refreshes when the server replies.
 */
using DG.Tweening;
using FrameWork;
using Outset;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork.Commercialization;
public class PopTiliPage : PopPageBase
{
    public Text EpText;
    public Text TimeText;
    public Text TextDesc;
    public Text MoneyText;
    public GameObject Buytili;
    public GameObject _NoVip;
    public GameObject _Video;
    public GameObject button;
    /// <summary>
    /// Seconds until the next energy point, as worked out by StartCalcTime.
    /// </summary>
    private double ClipTime;
    private StaticValue SV;
    /// <summary>
    /// Diamond price of one purchase, shown in MoneyText and compared with the balance in BuyTiLi.
    /// </summary>
    private float value;
    /// <summary>
    /// Sent to the server as the "IsFirst" parameter of the purchase.
    /// </summary>
    private bool IsFirstBuyEP = true;
    public GameObject _Vip;
    void OnEnable()
    {
        EventDispatcher.SendEvent("ShowLevelEP");
        refushui();
    }
    public override void Init(params object[] options)
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_EP_ChangeTime, OnTimeChaged);
    }

	void refushui()
	{
        if (Buytili != null)
        {
            // This local float hides the field of the same name; only the field assignments
            // further down change what BuyTiLi sends.
            float IsFirstBuyEP = PlayerPrefs.GetFloat("IsFirstBuyEP",0);
            // The first-buy panel shows only when no purchase is recorded and energy is exactly 0.
            if (IsFirstBuyEP == 0 && Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep == 0)
            {
                Buytili.SetActive(true);
            }
            else
            {
                Buytili.SetActive(false);
            }
        }
        StopCoroutine("TImeChange");
		float curEp = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
		float maxEp = Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp();
		EpText.text = curEp.ToString() + "/" + maxEp.ToString();
		value = Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.FullEp);
        float FirstBuyEP = PlayerPrefs.GetFloat("IsFirstBuyEP", 0);
        if (FirstBuyEP == 0)
        {
            value = 5;
            IsFirstBuyEP = true;
        }
        else
        {
            IsFirstBuyEP = false;
        }
        MoneyText.text = value.ToString();
        StartCalcTime();
        if (Singleton<VipController>.Instance.isVip)
        {
            _NoVip.SetActive(false);
        }
        else
        {
            _NoVip.SetActive(true);
        }
        // Inside the pause page, the VIP offer stays hidden whatever the VIP status.
        if (transform.parent != null && transform.parent.name == "PausePage(Clone)")
        {
            _NoVip.SetActive(false);
        }
        if(Singleton<AdvertisingManager>.Instance.IsEpVideoAdvertisiment())
        {
            _Video.SetActive(true);
        }
        else
        {
            _Video.SetActive(false);
        }
    }
	void StartCalcTime()
	{
		// Example: willtime 1300 and currnettime 1000 give a ClipTime of 300 seconds.
		ClipTime = Singleton<UserRoleManager>.Instance.willtime - Singleton<UserRoleManager>.Instance.currnettime;
	}

	public override void Close()
	{
        Debug.Log("PopTiliPage(Close)");
        // Over the lose page or during PVE the popup is only hidden; PVE also sets timeScale to 0
        // so the game stays paused. Otherwise it may set a 600-second VIP popup cooldown and then
        // closes normally.
        if (transform.parent.name == "LosePage(Clone)")
        {
            gameObject.SetActive(false);
        }
        else if (PVEUIManager.Instance != null)
        {
            gameObject.SetActive(false);
            Time.timeScale = 0;
        }
        else
        {
            if (Singleton<StageManager>.Instance.IsStageLevelWin(100105) && Singleton<PushgitManager>.Instance.IsPopVip && !Singleton<VipController>.Instance.hasSubTestVip && !Singleton<VipController>.Instance.isVip)
            {
                Singleton<PushgitManager>.Instance.SetVipTimeCD(600);
            }
            base.Close();
        }
        // The timer event is unsubscribed on every path through Close.
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_EP_ChangeTime, OnTimeChaged);
    }
	public void BuyTiLi()
	{
		// Checks run in this order: the IsMaxEp notice, then the full-energy notice, then the
		// balance check, and only then the purchase or the store prompt.
		if (Singleton<PushgitManager>.Instance.IsMaxEp)
		{
			SimplePopPage.Options param = new SimplePopPage.Options();
			param.style = SimplePopPage.Style.OneBtn;
			param.title = string.Empty;
			param.content = Localization.Instance.GetText("promname12");
			param.tipMBtn = Localization.Instance.GetText("Equip008");
			param.actionMBtn = () => { };
			Singleton<HudManager>.Instance.PopSimplePopView(param);
			return;
		}
        if (Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep >= Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp())
        {
            SimplePopPage.Options param = new SimplePopPage.Options();
            param.style = SimplePopPage.Style.OneBtn;
            param.title = string.Empty;
            param.content = Localization.Instance.GetText("114");
            param.tipMBtn = Localization.Instance.GetText("Equip014");
            param.actionMBtn = () => { };
            Singleton<HudManager>.Instance.PopSimplePopView(param);
            Close();
            return;
        }
        if (Singleton<UserRoleManager>.Instance.GetMoneyWithType(PriceType.Diamond) >= value)
        {
            // The old energy is captured before the request, so the callback can animate from ep0
            // to the new value ep1.
            int ep0 = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["pid"] = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString();
            parameters["IsFirst"] = IsFirstBuyEP.ToString();
            EpBuyService.Instance.EpBuy(parameters, (succ) =>
            {
                int ep1= Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
                refushui();
                EventDispatcher.SendEvent("ShowLevelEP");
                EventDispatcher.SendEvent("UserInforWidget_ShowEPAni", ep1, ep0);
            });
            // Close runs right after the request is sent and does not wait for the reply; the
            // callback still refreshes the display.
            Close();
            if (transform.parent.name == "PausePage(Clone)")
            {
                transform.parent.GetComponent<PausePage>().PauseBtn();
            }
            if (transform.parent.name == "LosePage(Clone)")
            {
                
            }
        }
        else
        {
            SimplePopPage.Options param = new SimplePopPage.Options();
            param.style = SimplePopPage.Style.OneBtn;
            param.title = string.Empty;
            param.content = Localization.Instance.GetText("Equip010");
            param.tipMBtn = Localization.Instance.GetText("Equip008");
            // During PVE the store opens as a popup; outside it, the store page replaces the
            // current one.
            param.actionMBtn = () =>
            {
                if (PVEUIManager.Instance != null)
                {
                    Singleton<PageManager>.Instance.PopPage("StorePopPage", 1);
                }
                else
                {
                    Singleton<PageManager>.Instance.GoPage("StorePageLS", 1);
                }
            };
            Singleton<HudManager>.Instance.PopSimplePopView(param);
            Close();
        }
        Close();
    }
    public void LookVideo()
    {
        Debug.Log("PopTiliPage(LookVideo)");
        // The callback is registered after the ad is shown. When the ad completes, the EPPop
        // reward is requested, and its result refreshes this popup.
        Adunion4Unity.Instance.ShowVideoAd("25");
        AdVedioCallBack.Instance.SetCallback(() =>
        {
            Singleton<AdvertisingManager>.Instance.PlayOtherVideoAdvertisiment(AdvertisementType.EPPop, null, (money)=>
            {
                LookVideoCallBack();
            });
        });
    }
    public void LookVideoCallBack()
    {
        refushui();
        // ShowLevelEP is sent 0.2 seconds after the refresh, through RefeshEp.
        Invoke("RefeshEp", 0.2f);
    }
    public void RefeshEp()
    {
        EventDispatcher.SendEvent("ShowLevelEP");
    }
    public void GoVip()
    {
    }

    private object[] OnTimeChaged(bool hascallback, object[] options)
    {
        // options[0] holds the remaining time, which TimeUtil.ToDateTime formats for display.
        double time = Convert.ToDouble(options[0]);
        TimeText.text = TimeUtil.ToDateTime(time);
        return null;
    }
}
