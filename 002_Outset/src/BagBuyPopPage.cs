/*
 * Shows a purchase popup for one PurchaseItem, with a row for each price tier, a quantity stepper
 * from 1 to 99 and a buy button. Init takes the item from options[0] and calls RefreshUi, which
 * spawns the BuyPropValue rows, sets every PropIcon and shows the owned count. The plus and minus
 * handlers read the quantity back from takenumber, step it, grey out the button at a limit and
 * turn the total red when the gold (price_type 1) or diamond balance is too low. Everything after
 * Init relies on item and prop already being set.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class BagBuyPopPage : PopPageBase
{
    public Image Propimage;
    public Image MoneyImage;
    public Text Moneytext;

    public Text takenumber;
    private Outset.PurchaseItem item;
    private Outset.PurchaseItem prop;          //购买物品的基本信息

    public Sprite coin;                 //金币图片
    public Sprite jewel;                //钻石图片
    private string value;               //takenumber.text的string类型值
    private int Value;                  //value转换为int类型值
    private bool minus;                 //退票的开关
    private bool plus;                  //涨票的开关
    private float m_Delay;              //控制减票速度
    private float p_Delay;              //控制增票速度
    private float lastInvokeTime;       //长按累计时间

    public Image Plus;                  //加号
    public Image Minus;                 //减号
    public Material BlackOrWhite;       //设置灰函数
    private Material None;              //设置原本函数

    /// <summary>
    /// Starts at 1, and after each stepper click it matches the number shown in takenumber.
    /// </summary>
    private int _buyingCount = 1;

    private int Values;         //ItemCount转换为int类型值
    private string values;    //itemcount的string类型值
    private Outset.PurchaseItem _purchaseItem;


    private UserRoleInfo uri;

    public float interval = 0.5f;       //间隔时间
    public float delay = 0.8f;          //延迟时间

    #region 道具弹窗自适应
    public Image BG;
    public Sprite bg;
    public Image Low;
    public Sprite low;
    public Image MineImage;
    public Sprite minesprite;
    public Image PlusImage;
    public Sprite plussprite;
    public Image[] PropIcon;

    public Text OneText;
    public Text TenText;
    public Text TenTenText;
    public Text HaveCountText;

    float HaveCount;

    #region    Item预制体的实例化
    //预制体
    public GameObject obj;
    //父容器
    public Transform objPrent;
    #endregion

    #endregion
    // Use this for initialization
    void Start()
    {
    }

    private int a = 0;
    #region  初始化
    // Use this for initialization
    public override void Init(params object[] options)
    {
        uri = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
        base.Init(options);
        // options[0] must be a PurchaseItem, because an empty options array or another type makes
        // this cast throw before any UI is built.
        item = (Outset.PurchaseItem)options[0];

        RefreshUi();     //刷新UI文本显示
    }
    #endregion

    #region 自适应
    void RefreshImage()
    {
        a++;
        BG.sprite = bg;
        Low.sprite = low;
        MineImage.sprite = minesprite;
        PlusImage.sprite = plussprite;
    }

    #endregion
    public override void Close()
    {
        base.Close();
    }
    public void RefreshUi()
    {
        //购买时显示的内容
        string group_price = item.group_price.ToString();   //1:1_2:0.9_3:0.8_4:0.7_5:0.6
        // With the sample format, each '_' piece is one tier such as "2:0.9", which gives five
        // rows; BuyPropValue.init then splits each piece on ':'.
        string[] onelinetext = group_price.Split('_');
        for (int i = 0; i < onelinetext.Length; i++)
        {
            //实例化Item预制体
            GameObject obj1 = GameObject.Instantiate<GameObject>(obj);
            // SetParent keeps the world position by default, so the local position and scale are
            // reset to seat the row at the parent's origin. Each call adds a new set of rows under
            // objPrent.
            obj1.transform.SetParent(objPrent);
            obj1.transform.localPosition = Vector3.zero;
            obj1.transform.localScale = Vector3.one;
            obj1.GetComponent<BuyPropValue>().init(onelinetext[i], item);
        }

        prop = item;
        for (int i = 0; i < PropIcon.Length; i++)
        {
            PropIcon[i].sprite = Outset.ResUtil.GetItemBigIconById(prop.icon);
        }
        PropInfo like;
        // If the item is not in the consumable dictionary, like stays null and HaveCountText keeps
        // its previous text.
        FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(prop.item1_id, out like);
        if (like != null)
        {
            HaveCountText.text = like.count.ToString();
        }

    }

    #region  退票
    public void OnClickMinus()
    {
        minus = false;
        value = takenumber.text;
        // The quantity is read back from the label rather than from _buyingCount, so the label
        // must hold a plain integer or Convert.ToInt32 throws.
        Value = Convert.ToInt32(value);
        // Only values from 2 to 99 step down: "5" becomes 4, "1" stays 1, and anything above 99 is
        // left unchanged.
        if (Value <= 99 && Value > 1)
        {
            Value--;
        }
        takenumber.text = Value.ToString();                     //限制文本框的赋值
        _buyingCount = Value;

        // At the floor of 1, minus is greyed and stops receiving clicks; plus is re-enabled in
        // every case because a step down leaves room to go up.
        if (Value <= 1)
        {
            Minus.material = BlackOrWhite;
            Minus.raycastTarget = false;
        }
        else
        {
            Plus.material = None;
            Minus.raycastTarget = true;    //让减号有点击事件
        }
        Plus.raycastTarget = true;         //让加号有点击事件 
        // Unit price times quantity, shown with no decimals, so price 20 and quantity 3 show "60".
        Moneytext.text = (prop.price * Value).ToString("F0");  //文本框数值随着票数变化而变化；

        //金额不足show红色
        if (item.price_type == 1)
        {
            // price_type 1 is compared against gold and any other type against diamonds, and
            // OnClickPlus applies the same red or black rule.
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold < prop.price * Value)
            {
                Moneytext.color = Color.red;
            }
            else
            {
                Moneytext.color = Color.black;     //金额充足不显示红色
            }
        }
        else
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < prop.price * Value)
            {
                Moneytext.color = Color.red;
            }
            else
            {
                Moneytext.color = Color.black;
            }
        }
    }
    #endregion

    #region 涨票
    public void OnClickPlus()
    {
        plus = false;
        value = takenumber.text;
        Value = Convert.ToInt32(value);
        // Steps up only from 0 to 98, so 98 becomes 99 and 99 or more stays as it is.
        if (Value < 99 && Value >= 0)
        {
            Value++;
        }
        takenumber.text = Value.ToString();                     //限制文本框的赋值
        _buyingCount = Value;

        // At 99, plus is greyed and made unclickable, while minus is re-enabled below because
        // there is room to step down.
        if (Value >= 99)
        {
            Plus.material = BlackOrWhite;
            Plus.raycastTarget = false;
        }
        else
        {
            Minus.material = None;
            Plus.raycastTarget = true;    //让加号有点击事件
        }
        Minus.raycastTarget = true;         //让减号有点击事件 
        Moneytext.text = (prop.price * Value).ToString("F0");  //文本框数值随着价格变化而变化；

        //金额不足show红色
        if (item.price_type == 1)
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold < prop.price * Value)
            { 
                Moneytext.color = Color.red;
            }
            else
            {
                Moneytext.color = Color.black;
            }
        }
        else
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < prop.price * Value)
            {
                Moneytext.color = Color.red;
            }
            else
            {
                Moneytext.color = Color.black;
            }
        }
    }
    #endregion

    #region 按一次加减增加票数时的时间间隔
    public void OnMinusPress()
    {
        minus = true;
    }
    public void OnPlusPress()
    {
        plus = true;
    }
    #endregion

    #region 购买
    public void OnBuyBtnClick(int BuyCount)
    {
        Debug.Log("BagBuyPopPage(OnBuyBtnClick)");            //购买函数入口

        // StoreManager decides affordability from the item id and the requested count, not from
        // the total shown in Moneytext.
        if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(item.id, BuyCount))
        {
            SimplePopPage.Options op = new SimplePopPage.Options();
            op.style = SimplePopPage.Style.OneBtn;
            op.title = string.Empty;
            op.content = Outset.Localization.Instance.GetText("Equip009");   //金币余额不足，是否充值？
            op.tipMBtn = Outset.Localization.Instance.GetText("Equip008");  //取消  确定
             op.actionMBtn = () =>{
                 FrameWork.Singleton<PageManager>.Instance.PopPage("StorePageLS");
             };
            FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(op);

            return;
        }
        else
        {
            // The failure callback is empty, so after an error the page stays open and this code
            // shows no message.
            FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(item.id, BuyCount, false, item.price_type, (awards) =>
            {
                EventDispatcher.SendEvent("EquipItemChangeInfo");

                #region 数据请求
                PropInfo like;
                FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(prop.item1_id, out like);
                if (like != null)
                {
                    HaveCountText.text = like.count.ToString();
                }
                #endregion

                EventDispatcher.SendEvent("BuyItemChangeInfo");
                Close();  //关闭界面
            }, (ec, em) =>
            {
            });
        }
    }
    #endregion
}
