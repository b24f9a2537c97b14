/*
 * Pop-up for picking one of three VIP offers by index and buying it. Start selects index 0. Each
 * later SelectVip call stores the index, highlights the matching image and writes that offer's
 * localized price. BuyVip maps the stored index to the week, month or year handler and then
 * closes. Each handler calls VipController.Subscribe and sends ShowLevelEP.
 */
using System;
using FrameWork;
using Outset;
using UnityEngine;
using FrameWork.Commercialization;
using UnityEngine.UI;

public class FreeVipPopPage_Two : PopPageBase
{
    public Text Info;

    public Image[] _Select;

    private int Index;
    public Text FreeText;
    public GameObject FreeObj;

    private void Start()
    {
        SelectVip(0);
    }

    void Update()
    {
        transform.SetAsLastSibling();
    }

    public void SelectVip(int index)
    {
        // Every highlight is cleared before only the matching one is enabled, so an index outside
        // the array leaves none lit.
        for (int i = 0; i < _Select.Length; i++)
        {
            _Select[i].enabled = false;
        }
        for (int i = 0; i < _Select.Length; i++)
        {
            if (i == index)
            {
                _Select[i].enabled = true;
            }
        }

        Index = index;
        float price = 0;
        string unit = string.Empty;
        // Offers map to consecutive Recharge rows: index 0 reads row 401 and index 2 reads row
        // 403.
        int idx = 401 + index;

        // A language missing from this switch keeps price 0 and an empty unit.
        switch (Localization.Instance._curl)
        {
            case CurlanguageS.ch_s:
                price = DAO<Recharge>.GetById(idx).price_cn;
                unit = "¥";
                break;
            
            case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                unit = "$";
                price = DAO<Recharge>.GetById(idx).price_us;
                break;
        }
             
        // Index 0 writes the same formatted text to Info and FreeText and shows FreeObj. Other
        // indices show unit plus price, for example "$" and 9.99 give "$9.99".
        if(index == 0)
        {
            Info.text = string.Format(Localization.Instance.GetText("Member20"), price);
            FreeText.text = string.Format(Localization.Instance.GetText("Member20"), price);
            FreeObj.SetActive(true);
        }
        else
        {
            Info.text = unit + price;
            FreeObj.SetActive(false);
        }
       
    }

    public void YearBtn()
    {
        VipController.Instance.Subscribe(VipType.Year);
        EventDispatcher.SendEvent("ShowLevelEP");
    }

    public void MonthBtn()
    {
        VipController.Instance.Subscribe(VipType.Month);
        EventDispatcher.SendEvent("ShowLevelEP");
    }
    /// <summary>
    /// 免费周卡
    /// </summary>
    public void WeekBtn()
    {
        // A current VIP only gets a one-button notice with an empty action. A non-VIP gets the
        // Test subscription until hasSubTestVip is set, and the Week subscription after that.
        if (VipController.Instance.isVip)
        {
            var options = new SimplePopPage.Options();
            options.style = SimplePopPage.Style.OneBtn;
            options.title = string.Empty;
            options.content = Localization.Instance.GetText("promname24");
            options.tipMBtn = Localization.Instance.GetText("Equip014");
            options.actionMBtn = () =>
            {
            };
            HudManager.Instance.PopSimplePopView(options);
        }
        else
        {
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
        }
    }

    public void BuyVip()
    {
        // Index comes from the last SelectVip call: 0 buys week, 1 buys month, and any other value
        // buys year.
        if (Index == 0)
        {
            WeekBtn();
        }
        else if (Index == 1)
        {
            MonthBtn();
        }
        else
        {
            YearBtn();
        }
        Close();
    }

    public void Close()
    {
        base.Close();       
    }
}
