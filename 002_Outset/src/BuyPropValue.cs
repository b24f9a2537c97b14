/*
 * Drives one price-tier row of the purchase popup. init parses a "count:factor" string, stores the
 * count, the factor and the cost (price × count × factor), colours the row for gold or diamonds
 * and places the two particle effects by row index. A discount badge and the undiscounted price
 * appear only when the factor is not 1. Buyprop checks the matching balance against the stored
 * cost and either opens a recharge prompt or sends a discounted purchase. On success it fires
 * change events and plays a particle effect and the payment sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BuyPropValue : MonoBehaviour
{
    public Text PropCount;
    public Text PropMoney;
    public Sprite Coin;
    public Sprite Jweel;
    public Image MoneyIcon;
    public Color CoinColor;
    public Color JweelColor;
    public Text ZheKouText;
    public string ZheKou;

    public Outset.PurchaseItem p;          //购买物品的基本信息
    private int BuyCount;
    private float NeedMoney;
    float dazhe;

    #region 特效动画
    public ParticleSystem Gold;
    public ParticleSystem Jewel;

    #endregion
    public GameObject yuanjia;
    public Text yuantext;
    // Use this for initialization 
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void init(string str, Outset.PurchaseItem item)
    {
        p = item;
        // For example, "3:0.8" with price 100 gives BuyCount 3, dazhe 0.8 and NeedMoney 240, shows
        // "+3", and passes 8 to the discount text with an original price of "300".
        string[] onelinetext = str.Split(':');
        int num = Convert.ToInt32(onelinetext[0]);
        float num1 = Convert.ToSingle(onelinetext[1]);
        dazhe = num1;
        float num2 = (float)num;
        float value = (float)(item.price * num * num1);
        NeedMoney = value;
        BuyCount = (int)num2;
        PropCount.text = "+" + num2.ToString();
        PropMoney.text = value.ToString();
        // If price_type is neither 1 nor 2, the icon and colours keep their prefab values.
        if (item.price_type == 1)
        {
            MoneyIcon.sprite = Coin;
            MoneyIcon.color = CoinColor;
            PropMoney.color = CoinColor;
        }
        if (item.price_type == 2)
        {
            MoneyIcon.sprite = Jweel;
            MoneyIcon.color = JweelColor;
            PropMoney.color = JweelColor;
        }
        ZheKouText.text = string.Format(Outset.Localization.Instance.GetText(ZheKou), num1 * 10);
        // This is an exact float comparison, and a factor written as "1" parses to exactly 1,
        // which hides the badge and the original price.
        if (num1 == 1)
        {
            ZheKouText.transform.parent.gameObject.SetActive(false);
            yuanjia.SetActive(false);
        }
        else
        {
            ZheKouText.transform.parent.gameObject.SetActive(true);
            yuanjia.SetActive(true);
            yuantext.text = string.Empty + item.price * num;
        }
        var like = this.Gold.transform.localPosition;
        // The effects shift 250 units left for each row before this one: index 0 gives x 500,
        // index 1 gives 250 and index 2 gives 0.
        like.x = 500 - (this.transform.GetSiblingIndex()) * (250);
        this.Gold.transform.localPosition = like;
        var like1 = this.Jewel.transform.localPosition;
        like1.x = 500 - (this.transform.GetSiblingIndex()) * (250);
        this.Jewel.transform.localPosition = like1;
    }
    #region 按钮点击事件
    public void Buyprop()
    {
        if (p.price_type == 1)
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold < NeedMoney)
            {
                SimplePopPage.Options op = new SimplePopPage.Options();
                op.style = SimplePopPage.Style.OneBtn;
                op.title = string.Empty;
                op.content = Outset.Localization.Instance.GetText("Equip009");   //金币余额不足，是否充值？
                op.tipMBtn = Outset.Localization.Instance.GetText("Equip008");  //取消  确定
                op.actionMBtn = () =>
                {
                    FrameWork.Singleton<PageManager>.Instance.PopPage("StorePageLS");
                };
                FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(op);
                return;
            }
        }
        else if (p.price_type == 2)
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < NeedMoney)
            {
                SimplePopPage.Options op = new SimplePopPage.Options();
                op.style = SimplePopPage.Style.OneBtn;
                op.title = string.Empty;
                op.content = Outset.Localization.Instance.GetText("Equip009");   //金币余额不足，是否充值？
                op.tipMBtn = Outset.Localization.Instance.GetText("Equip008");  //取消  确定
                op.actionMBtn = () =>
                {
                    FrameWork.Singleton<PageManager>.Instance.PopPage("StorePageLS");
                };
                FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(op);
                return;
            }
        }
        // Reached when the balance covers NeedMoney, or when price_type is neither 1 nor 2 and the
        // check is skipped; the tier's factor is sent with the count.
        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(p.id, BuyCount, false, p.price_type, dazhe, (awards) =>
        {
            EventDispatcher.SendEvent("EquipItemChangeInfo");
            PropInfo like;
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(p.item1_id, out like);
            if (like != null)
            {
            }

            EventDispatcher.SendEvent("BuyItemChangeInfo");
            EventDispatcher.SendEvent("EquipPopPage_ClickItem");
            // Every price type other than 1 plays the Jewel effect.
            if (p.price_type == 1)
            {
                Gold.gameObject.SetActive(true);
                Gold.Play();
            }
            else
            {
                Jewel.gameObject.SetActive(true);
                Jewel.Play();
            }
            FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Pay_success);
        }, (ec, em) =>
        {
        });
    }
    #endregion

}
