/*
 * If the player is already VIP, shows a one-button notice and closes. Otherwise it subscribes to
 * the Test plan when no test subscription exists yet, or to the Week plan if one does. It then
 * sends "ShowLevelEP" and closes.
 */
using FrameWork.Commercialization;
using Outset;
using UnityEngine;

public class BuyFreeVip : PopPageBase
{

	// Use this for initialization
	void Start () {
		
	}

    void OnSubscriptionComplete(string obj)
    {
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void Buy()
    {
        if (FrameWork.Singleton<VipController>.Instance.isVip)
        {
            // The notice's button action is empty, so tapping it only dismisses the notice.
            SimplePopPage.Options theOptions = new SimplePopPage.Options();
            theOptions.style = SimplePopPage.Style.OneBtn;
            theOptions.title = string.Empty;
            theOptions.content = Localization.Instance.GetText("promname24");
            theOptions.tipMBtn = Localization.Instance.GetText("Equip014");
            theOptions.actionMBtn = () =>
            {
            };
            HudManager.Instance.PopSimplePopView(theOptions);
            base.Close();
            return;
        }
        // hasSubTestVip decides the plan, so the Test plan is offered once and the Week plan after
        // that.
        if (!VipController.Instance.hasSubTestVip)
        {
            VipController.Instance.Subscribe(VipType.Test);
            EventDispatcher.SendEvent("ShowLevelEP");
        }
        else
        {
            VipController.Instance.Subscribe(VipType.Week);
            EventDispatcher.SendEvent("ShowLevelEP");
        }
        base.Close();
    }
}
