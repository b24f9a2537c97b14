/*
 * Prices a weapon at a discount set by the headshot count in the current stage, then buys it with
 * diamonds. Init reads the stage's three headshot brackets and discounts, highlights the bracket
 * that data.Headshot falls in, stores the price in money and clears the temporary weapon. Buy
 * checks money against the diamond balance, sends a promotion purchase and closes the page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;
using LitJson;
public class WeaponDescountPopPage : PopPageBase
{
    public Image WeaponIcon,Icon;
    public Text WeaponName, Yuanjia, Xianjia,Zhnekou;
    WeaponInfo weaponInfo;
    int money;
    public Text HitNumber;
    public Text Level1,Level1_1,Level2,Level2_1,Level3,Level3_1;

    public Image image1,image2,image3;

    public GameObject StorePage;
    void Start()
    {

    }
        private void OnEnable()
    {
        // Moving to the last sibling draws the page above its siblings each time it is shown.
        transform.SetAsLastSibling();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public override void Init(params object[] options)
    {
        TempWeaponData data=(TempWeaponData)options[0];
       StageLevel st=DAO<Outset.StageLevel>.GetById(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
        List<int> tempInt = new List<int>();
        // Each hitheadnum string is parsed into an int list. The list is overwritten three times,
        // so the bracket checks below use hitheadnum2, which is parsed last.
        tempInt = st.hitheadnum1.GetIntBuyStr();
        Level1.text = string.Format(Localization.Instance.GetText("task10"), tempInt[1]);
        tempInt = st.hitheadnum3.GetIntBuyStr();
        Level3.text = string.Format(Localization.Instance.GetText("task9"), tempInt[0]);
       tempInt = st.hitheadnum2.GetIntBuyStr();
        Level2.text = string.Format(Localization.Instance.GetText("task7"), tempInt[0], tempInt[1]);
        Level1_1.text = string.Format(Localization.Instance.GetText("task11"), st.discount1.GetDiscountByFloat());
        Level2_1.text = string.Format(Localization.Instance.GetText("task11"), st.discount2.GetDiscountByFloat());
        Level3_1.text = string.Format(Localization.Instance.GetText("task11"), st.discount3.GetDiscountByFloat());
      
      

        int weaponId = data.TempWeapondata.weaponInfo.id;
        // Stage discounts are stored as tenths, so a value of 5 gives 0.5; bracket 2 is the
        // default.
        float discount = st.discount2 / 10f;
        // Fewer headshots than hitheadnum2[0] uses discount1, more than hitheadnum2[1] uses
        // discount3, and anything in between, both ends included, uses discount2.
        if (data.Headshot < tempInt[0])
        {
           discount =  st.discount1 / 10f;
            Level1_1.color = Color.green;
            Level1.color = Color.green;
            image1.gameObject.SetActive(true);
        }
        else if (data.Headshot > tempInt[1])
        {
            discount = st.discount3 / 10f;
            Level3_1.color = Color.green;
            Level3.color = Color.green;
            image3.gameObject.SetActive(true);

        }
        else
        {
            Level2_1.color = Color.green;
            Level2.color = Color.green;
            image2.gameObject.SetActive(true);
        }
        weaponInfo= DAO<WeaponInfo>.GetById(weaponId);
        WeaponIcon.sprite = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(weaponInfo.id).icon + "UINew", true, true);
        WeaponName.text = Localization.Instance.GetText(weaponInfo.name);
        // A price_type of 1 shows the gold icon; any other value shows the gem icon.
        if (DAO<PurchaseItem>.GetById(weaponInfo.id).price_type == 1)
        {
            Icon.sprite = ResUtil.GetEquipIcon("icon_gold");
        }
        else
        {
            Icon.sprite = ResUtil.GetEquipIcon("icon_gem");
        }
        int y = DAO<PurchaseItem>.GetById(weaponInfo.id).price;
        Yuanjia.text =y.ToString();
        Debug.Log("原价：" + y + " 折扣：" + discount);
        // Example: a price of 300 with a discount of 0.5 shows 150 and sets money to 150; the int
        // cast drops any fraction.
        Xianjia.text = (y * discount).ToString();
        money = (int)(y * (float)discount);
        // yishoufei is the share taken off in percent, which is 50 for a discount of 0.5.
        float yishoufei = (1 - discount) * 100;
       
        Zhnekou.text = string.Format(Localization.Instance.GetText("Equip024"), yishoufei + "%");
        HitNumber.text = string.Format(Localization.Instance.GetText("task8"), data.Headshot);
        // The temporary weapon is cleared only after its data has been read.
        FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.ClearTempWeapon();

    }




    public void Buy()
    {
        // When diamonds are short, a one-button popup opens StorePopPage with argument 1, and the
        // purchase is skipped.
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < money)
        {
            SimplePopPage.Options _options = new SimplePopPage.Options();
            _options.style = SimplePopPage.Style.OneBtn;
            _options.title = string.Empty;
            _options.content = Localization.Instance.GetText("Equip010");
            _options.tipMBtn = Localization.Instance.GetText("Equip008");
            _options.actionMBtn = () =>
            {
                FrameWork.Singleton<PageManager>.Instance.PopPage("StorePopPage", 1);
            };
            FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(_options);
            return;
        }
        Dictionary<string,string> map = new Dictionary<string, string>();
        map.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        // money is sent as a negative diamond change, with a gold change of 0.
        map.Add("diamond",(-money).ToString());
        map.Add("gold", 0.ToString());
        map.Add("weapon",weaponInfo.id.ToString());
        PromotionService.Instance.PromotionPurchase(map,
   delegate (JsonData d)
   {
       SDK.SniperSDKMgr.GetInstance().gaManager.TryWeapon(weaponInfo.id.ToString());
      FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", true, 0, 0,weaponInfo.id);
   },
   null, null);
        // The page closes right after the request is sent; the success callback calls
        // gaManager.TryWeapon and opens NewAchievementsPopPage with the weapon ID.
        CloseThis();

    }

    public void CloseThis()
    {
        base.Close();
    }
}
