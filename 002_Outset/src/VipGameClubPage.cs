/*
 * Membership purchase popup with week, month, year and free-trial tabs. Each tab method shows its
 * panel in VipEnter, picks which _tags markers appear and records BuyType. It then lets IsTestVip
 * choose between the normal and free buy buttons and writes the price through SelectVip.
 * BuyBtnClick subscribes the VipType that matches BuyType. Results come back through the
 * UI_VIPCARD_SUCCESS event and the VipController OnVipChanged delegate, and a trial result
 * switches the page to the week tab.
 */
using UnityEngine;
using Outset;
using FrameWork.Commercialization;
using System.Collections.Generic;
using UnityEngine.UI;

public class VipGameClubPage : PopPageBase 
{
    public Image _Weapon;
    public GameObject[] _tags;
    public GameObject[] VipEnter;
    public Text _coindesc;
    public Text _eptext;
    public Texture[] _WeaponIcon;
    public Text[] VipText;
    public GameObject BuyBtn;
    public GameObject FreeBuyBtn;
    public Text BuyBtnText;
    public Text Info;
    public Text FreeText;
    public GameObject FreeObj;
    public Text Week;
    public Text Free;
    /// <summary>
    /// Selected tab, read by BuyBtnClick and IsTestVip.
    /// </summary>
    public CurrentBuyType BuyType = CurrentBuyType.week;
    void Start()
    {
        // Registered in Start and removed in OnDestroy, so this event is handled even while the
        // page is disabled, whereas OnVipChanged is handled only while enabled.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_VIPCARD_SUCCESS, OnVipCardCallback);
    }

    object[] OnVipCardCallback(bool hascallback, object[] options)
    {
        // options[0] is expected to be a VipCardBase; an empty array is ignored. The handler
        // always returns null.
        if (options.Length > 0)
        {
            VipCardBase vipCardBase = (VipCardBase)options[0];
            if (vipCardBase.type == VipType.Test)//周体验卡
            {
                WeekBtnShow(0);
                IsTestVip();
            }
        }
        return null;
    }
    
    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_VIPCARD_SUCCESS, OnVipCardCallback);
    }
    private void OnEnable()
    {
        FrameWork.Singleton<VipController>.Instance.OnVipChanged += Chenggong;
    }
    private void OnDisable()
    {
        FrameWork.Singleton<VipController>.Instance.OnVipChanged -= Chenggong;
    }
    public override void Init(params object[] options)
    {
        List<Recharge> FirstRecharge = DAO<Recharge>.GetAllInfos("Recharge").FindAll(p => p.type == 4);

        // StaticValue rows 25 and 26 are multiplied by 100 before formatting, so a stored 0.25 is
        // shown as 25.
        _coindesc.text = string.Format(Localization.Instance.GetText("Member3"), (DAO<StaticValue>.GetById(25).value * 100));
        _eptext.text = string.Format(Localization.Instance.GetText("Member5"), (DAO<StaticValue>.GetById(26).value * 100));
        int MaxSlot = 0;
        MaxSlot = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();

        // Without a trial subscription the free tab opens on index 3; otherwise the week tab opens
        // on index 0.
        if (FrameWork.Singleton<VipController>.Instance.hasSubTestVip == false)
        {
            //试卡ui刷新
            FreeBtnShow(3);
        }
        else
        { 
            WeekBtnShow(0);
        }
        base.Init();
    }
    public override void Close()
    {
        // When parented under the lose page instance, the popup is only deactivated and skips the
        // base close.
        if (transform.parent.name == "LosePage(Clone)")
        {
            gameObject.SetActive(false);
            return;
        }
        base.Close();
    }

    /// <summary>
    /// Free-trial tab: shows the fourth panel and the first VipText, swaps the Week label for the
    /// Free label and sets BuyType to free. BuyType is set before IsTestVip because that method
    /// reads it.
    /// </summary>
    public void FreeBtnShow(int a)
    {
        VipText[1].gameObject.SetActive(false);
        VipText[0].gameObject.SetActive(true);
        VipEnter[0].SetActive(false);
        VipEnter[1].SetActive(false);
        VipEnter[2].SetActive(false);
        VipEnter[3].SetActive(true);
        _tags[0].gameObject.SetActive(false);
        _tags[1].gameObject.SetActive(true);
        _tags[2].gameObject.SetActive(true);
        _tags[3].gameObject.SetActive(false);
        BuyType = CurrentBuyType.free;
        Week.gameObject.SetActive(false);
        Free.gameObject.SetActive(true); ;
        IsTestVip();
        SelectVip(a);
    }
    /// <summary>
    /// Week tab: panel 0 with the second VipText. The Week and Free labels are left as they are.
    /// </summary>
    public void WeekBtnShow(int a)
    {
        VipText[1].gameObject.SetActive(true);
        VipText[0].gameObject.SetActive(false);
        VipEnter[0].SetActive(true);
        VipEnter[1].SetActive(false);
        VipEnter[2].SetActive(false);
        VipEnter[3].SetActive(false);
        _tags[0].gameObject.SetActive(false);
        _tags[1].gameObject.SetActive(true);
        _tags[2].gameObject.SetActive(true);
        _tags[3].gameObject.SetActive(false);

        BuyType = CurrentBuyType.week;
        IsTestVip();
        SelectVip(a);
    }
    public void MonthBtnShow(int a)
    {
        VipEnter[0].SetActive(false);
        VipEnter[1].SetActive(true);
        VipEnter[2].SetActive(false);
        VipEnter[3].SetActive(false);
        _tags[0].gameObject.SetActive(true);
        _tags[1].gameObject.SetActive(false);
        _tags[2].gameObject.SetActive(true);
        _tags[3].gameObject.SetActive(false);
        // Without a trial subscription, marker 3 is shown in place of marker 0.
        if (FrameWork.Singleton<VipController>.Instance.hasSubTestVip == false)
        {
            _tags[0].gameObject.SetActive(false);
            _tags[3].gameObject.SetActive(true);
        }
        BuyType = CurrentBuyType.mouth;
        IsTestVip();
        SelectVip(a);
    }
    public void YearBtnShow(int a)
    {
        VipEnter[0].SetActive(false);
        VipEnter[1].SetActive(false);
        VipEnter[2].SetActive(true);
        VipEnter[3].SetActive(false);
        _tags[0].gameObject.SetActive(true);
        _tags[1].gameObject.SetActive(true);
        _tags[2].gameObject.SetActive(false);
        _tags[3].gameObject.SetActive(false);
        // Same marker swap as on the month tab.
        if (FrameWork.Singleton<VipController>.Instance.hasSubTestVip == false)
        {
            _tags[0].gameObject.SetActive(false);
            _tags[3].gameObject.SetActive(true);
        }
        BuyType = CurrentBuyType.year;
        IsTestVip();
        SelectVip(a);
    }

    /// <summary>
    /// Handles OnVipChanged. A trial card switches to the week tab; then weapon cells are told to
    /// refresh and a one-button dialog with the Member22 text appears. The dialog's button action
    /// is empty.
    /// </summary>
    public void Chenggong(VipCardBase vipCardBase)
    {
        if (vipCardBase.type == VipType.Test)//周体验卡
        {
            WeekBtnShow(0);
        }
        EventDispatcher.SendEvent("Weaponmcell_RefashInfo");
        SimplePopPage.Options simpleConnect = new SimplePopPage.Options();
        simpleConnect.style = SimplePopPage.Style.OneBtn;
        simpleConnect.title = string.Empty;
        simpleConnect.content = Localization.Instance.GetText("Member22");
        simpleConnect.tipMBtn = Localization.Instance.GetText("Equip014");
        simpleConnect.actionMBtn = () =>
        {
            return;
        };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(simpleConnect);
    }

    /// <summary>
    /// 按钮
    /// </summary> 
    public void BuyBtnClick()
    {
        // Each case subscribes the matching VipType and then sends ShowLevelEP: mouth maps to
        // VipType.Month and free maps to VipType.Test.
        switch (BuyType)
        {
            case CurrentBuyType.week:
                {
                    FrameWork.Singleton<VipController>.Instance.Subscribe(VipType.Week);
                    EventDispatcher.SendEvent("ShowLevelEP");
                    break;
                }
            case CurrentBuyType.mouth:
                {
                    FrameWork.Singleton<VipController>.Instance.Subscribe(VipType.Month);
                    EventDispatcher.SendEvent("ShowLevelEP");
                    break;
                }
            case CurrentBuyType.year:
                {
                    FrameWork.Singleton<VipController>.Instance.Subscribe(VipType.Year);
                    EventDispatcher.SendEvent("ShowLevelEP");
                    break;
                }
            case CurrentBuyType.free:
                {
                    FrameWork.Singleton<VipController>.Instance.Subscribe(VipType.Test);
                    EventDispatcher.SendEvent("ShowLevelEP");
                    break;
                }
        }
    }
    /// <summary>
    /// Reads Recharge row 401 + index, so index 3 reads row 404. Simplified Chinese uses price_cn
    /// with ¥, and the other listed languages use price_us with $. Any unlisted language leaves the
    /// price at 0 with no symbol. Index 3 formats the price into Info through Member20; every other
    /// index writes symbol plus price into FreeText.
    /// </summary>
    public void SelectVip(int index)
    {
        float i = 0;
        string dw = string.Empty;
        int _index = 401 + index;
        switch (Localization.Instance._curl)
        {
            case CurlanguageS.ch_s:
                i = DAO<Recharge>.GetById(_index).price_cn;
                dw = "¥";
                break;
            case CurlanguageS.jp:
            case CurlanguageS.be:
            case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.es:
            case CurlanguageS.pt:
                dw = "$";
                i = DAO<Recharge>.GetById(_index).price_us;
                break;
        }
        if (index == 3)
        { Info.text = string.Format(Localization.Instance.GetText("Member20"), i); }
        else { FreeText.text = dw + i; }
    }
    private void IsTestVip()
    {
        // The free button appears only on the free tab while no trial subscription exists; every
        // other case shows the normal buy button.
        if (FrameWork.Singleton<VipController>.Instance.hasSubTestVip || BuyType != CurrentBuyType.free)
        {
            BuyBtn.SetActive(true);
            FreeBuyBtn.SetActive(false);
        }
        else
        {
            BuyBtn.SetActive(false);
            FreeBuyBtn.SetActive(true);
        }
    }
}
