/*
 * Drives one weapon draw card in the store: cardType Small reads the gold goods and free-draw
 * state from StoreManager, any other value reads the diamond ones. Init only marks the widget
 * dirty, and the next LateUpdate reloads the single and ten-draw goods and redraws prices, the
 * free-draw countdown, the tip line and the ten-draw discount. A buy comes from the two buttons or
 * from a dispatcher event and checks money unless the single draw is free. It then sends the
 * purchase request and, on success, plays a full-screen movie, opens the award popup and
 * broadcasts the bought goods id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Outset;

public class FineWeaponCardWidget : WidgetBase
{
    public CardType cardType = CardType.Small;

    public GameObject priceBuyOneObj;
    public Label priceBuyOne;
    public Image redIcon;
    public Label priceBuyTen;
    public Label saleLabel;
    public Label tipBuyOne;

    public GameObject timeObj;
    public TimeCountDown timeCount;
    public GameObject blackMask;
    
    private BuyType _buyType;

    private PurchaseItem _buyOne;
    private PurchaseItem _buyTen;
    private FreeBuyData _freeBuyData;

    /// <summary>
    /// Default count for the middle card tip. RefreshData overwrites it from StoreManager only for
    /// the middle card, and the small card never reads it.
    /// </summary>
    private int _MiddleBuyOneShowTimes = 10;

    private void OnEnable()
    {
        AttachEvent();
    }

    private void OnDisable()
    {
        DetachEvent();
    }

    private void OnDestroy()
    {
        DetachEvent();
    }

    /// <summary>
    /// Because Init only sets the dirty flag, data and UI are rebuilt here in the next LateUpdate,
    /// and several Init calls in one frame cause a single refresh.
    /// </summary>
    private void LateUpdate()
    {
        if (_isDirty)
        {
            _isDirty = false;
            RefreshData();
            RefreshUI();
        }
    }

    public override void Init(params object[] options)
    {
        _isDirty = true;
    }

    public void BuyOneBtnClicked()
    {
        _buyType = BuyType.One;
        Buy(BuyType.One);
    }

    public void BuyTenBtnClicked()
    {
        _buyType = BuyType.Ten;
        Buy(BuyType.Ten);
    }

    public void DescBtnClicked()
    {
        // Tells the preview popup which card is shown; any cardType other than Small maps to
        // MiddleCard.
        WeaponPreviewType type = cardType == CardType.Small ? WeaponPreviewType.SmallCard : WeaponPreviewType.MiddleCard;
        PageManager.Instance.PopPage("StoreWeaponPreViewPopPage", new object[] { type });
    }

    private void RefreshData()
    {
        if (cardType == CardType.Small)
        {
            _buyOne = StoreManager.Instance.GetGoldBuyOne();
            _buyTen = StoreManager.Instance.GetGoldBuyTen();
            _freeBuyData = StoreManager.Instance.IsFreeGoldBuyOne();
            timeCount.SetPreWord(Localization.Instance.GetText("shop010") + ": ");
        }
        else
        {
            _buyOne = StoreManager.Instance.GetDiamondBuyOne();
            _buyTen = StoreManager.Instance.GetDiamondBuyTen();
            _freeBuyData = StoreManager.Instance.IsFreeDiamondBuyOne();
            timeCount.SetPreWord(Localization.Instance.GetText("shop010") + ": ");
            _MiddleBuyOneShowTimes = StoreManager.Instance.GetShowTimesOfMiddleCardBuyOne();
        }
    }

    private void RefreshUI()
    {
        // A free single draw replaces the price with the shop013 text, shows redIcon and hides the
        // countdown, because the free draw is already available.
        if (_freeBuyData.isFree)
        {
            timeObj.SetActive(false);

            priceBuyOneObj.SetActive(true);
            redIcon.gameObject.SetActive(true);
            priceBuyOne.Text = Localization.Instance.GetText("shop013");
        }
        else
        {
            priceBuyOneObj.SetActive(true);
            redIcon.gameObject.SetActive(false);
            priceBuyOne.Text = _buyOne.price.ToString();

            // While free draws remain, the countdown runs from lastBuyTime over freeDuration. When
            // it ends, its callback reloads from StoreManager and redraws, which switches the card
            // to the free state.
            if (_freeBuyData.boughtTimes < _freeBuyData.maxFreeTimes)
            {
                timeObj.SetActive(true);
                timeCount.Reset(_freeBuyData.lastBuyTime, _freeBuyData.freeDuration, TimeDisplayType.h_m_s, () =>
                {
                    RefreshData();
                    RefreshUI();
                });
            }
            else
            {
                timeObj.SetActive(false);
            }
        }

        if (cardType == CardType.Small)
        {
            //小卡：白色>0，红色=0

            string colorStr = string.Empty;
            // Remaining free draws are maxFreeTimes - boughtTimes. For example, max 3 with 1
            // bought shows an all-white 2/3, while max 3 with 3 bought shows a red 0 followed by a
            // white /3.
            if ((_freeBuyData.maxFreeTimes - _freeBuyData.boughtTimes) > 0)
            {
                colorStr = "{0}: <color=white>{1}/{2}</color>";
            }
            else
            {
                colorStr = "{0}: <color=red>{1}</color><color=white>/{2}</color>";
            }
            tipBuyOne.Text = string.Format(colorStr, Localization.Instance.GetText("shop012"), _freeBuyData.maxFreeTimes - _freeBuyData.boughtTimes, _freeBuyData.maxFreeTimes);
        }
        else
        {
            //中卡：
            tipBuyOne.Text = string.Format(Localization.Instance.GetText("shop051"), _MiddleBuyOneShowTimes);
        }

        priceBuyTen.Text = _buyTen.price.ToString();
        // Compares one tenth of the ten-draw price with the single price. A single price of 100
        // and a ten price of 800 give 800 * 0.1 / 100 = 0.8, which GetSaleDesc turns into 20%.
        saleLabel.Text = string.Format(Localization.Instance.GetText("shop011"), GetSaleDesc((_buyTen.price * 0.1f / _buyOne.price)));
    }

    private void Buy(BuyType type)
    {
        Debug.Log("FineWeaponCardWidget(buy)");
        PurchaseItem item = _buyTen;
        if (type == BuyType.One)
            item = _buyOne;

        // IsFreeBuy is true only for a single draw while the free flag is set, so free draws skip
        // the money check and ten draws are always checked.
        if (!IsFreeBuy(type) && !StoreManager.Instance.IsMoneyEnoughToPurchase(item.id))
        {
            StoreManager.Instance.PopNotEnoughMoneyView((PriceType)item.price_type);
            return;
        }

        bool isFree = IsFreeBuy(type);
        // No failure callback is passed, so a failed request does nothing here. On success
        // OnBuySucc runs as a coroutine on this widget, and it stops if the widget's GameObject is
        // deactivated.
        StoreManager.Instance.ReqPurchaseGoods(item.id, isFree, item.price_type, (awards) =>
        {
            StartCoroutine(OnBuySucc(type, awards));
        }, null);
    }

    private IEnumerator OnBuySucc(BuyType type, List<AwardData> awards)
    {
        // blackMask is optional. It covers the card while the movie starts and is hidden after the
        // end of the frame.
        if (blackMask != null)
            blackMask.SetActive(true);

        ShowBuySuccCG(type);
        yield return new WaitForEndOfFrame();

        if (blackMask != null)
            blackMask.SetActive(false);

        PurchaseItem item = _buyTen;
        if (type == BuyType.One)
            item = _buyOne;

        // The popup and the refresh below read the _buyType field, which only the button handlers
        // set, while the goods id broadcast at the end comes from the type argument.
        PageManager.Instance.PopPage("StoreGetAwardPopPage", new object[] { cardType, _buyType, awards });

        // Only a single draw reloads the free-draw state and prices at this point.
        if (_buyType == BuyType.One)
        {
            RefreshData();
            RefreshUI();
        }

        EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_FineWeapon_Buy_OneOrTen_Succ, new object[] { item.id });
    }

    private void ShowBuySuccCG(BuyType type)
    {
        UIAudioManager.Instance.StopBgMusic();

        string videoName = string.Empty;
        if (type == BuyType.One)
        {
            videoName = "oneGot.mp4";
        }
        else
        {
            videoName = "tenGot.mp4";
        }

        // The movie file is chosen by draw count. Background music is stopped before it and is not
        // restarted anywhere in this class.
        Handheld.PlayFullScreenMovie(videoName, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
    }

    private bool IsFreeBuy(BuyType bType)
    {
        bool isFreeOne = false;
        if (bType == BuyType.One)
        {
            isFreeOne = _freeBuyData.isFree;
        }
        return isFreeOne;
    }

    private string GetSaleDesc(float times)
    {
        // Turns the ratio into a percent, rounds it up and returns the rest as the saving. 0.8
        // becomes 80 and "20%", while 0.853 becomes 86 and "14%", so fractional savings round
        // down.
        times = 100f * times;
        int val = Mathf.CeilToInt(times);
        return (100 - val) + "%";
    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_FineWeapon_Buy_OneOrTen, OnBuyMore);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_FineWeapon_Buy_OneOrTen, OnBuyMore);
    }

    private object[] OnBuyMore(bool hasCallback, object[] options)
    {
        // options[0] is the card type and options[1] the buy type. Only the widget whose cardType
        // matches starts the purchase, so both cards can listen to the same event.
        CardType cardType = (CardType)options[0];
        BuyType type = (BuyType)options[1];
        if (cardType == this.cardType)
        {
            Buy(type);
        }
        return null;
    }
}
