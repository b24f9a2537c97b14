/*
 * Decides whether to offer a discounted weapon and fills the offer UI. ShowDiscount narrows the
 * weapon table to unowned, unlocked, non-recommended weapons of the newest unlocked chapter. It
 * then picks one that the player's diamonds can partly cover and stores it in ShowWeapon.
 * RefreshUi calls it and shows either the discount panel or the announcement object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Outset;

public class WeaponDiscount : MonoBehaviour
{
    private WeaponInfo ShowWeapon;
    public Image WeaponIcon;
    public Text YuanJiaText;
    public Text XianJiaText;
    public Text DiscountText;
    public GameObject DisCountObj;
    public GameObject GongGaoObj;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool ShowDiscount()
    {
        List<WeaponInfo> infos = new List<WeaponInfo>();
        infos = DAO<WeaponInfo>.GetInfosWithSql("select * from WeaponInfo where type_desc=" + 0);
        List<PurchaseItem> tt = new List<PurchaseItem>();
        tt = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
        // Only shop type 1 items count toward the cap below. With zero or one of them, keepCount
        // clamps to 0 and every weapon is dropped.
        tt.RemoveAll(p=>p.shop_type!=1);

        // Keeps only the first (shop_type 1 count - 1) weapons, clamped to the size of the weapon
        // list.
        int keepCount = Mathf.Clamp(tt.Count - 1, 0, infos.Count);
        infos.RemoveRange(keepCount, infos.Count - keepCount);

        int currentlastchapter = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();

        infos.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).price_type == 1);//移除推荐商品www 剧情进度
        // The chapter is the thousands digit of the purchase id: id 23105 gives 3105 / 1000 = 3.
        infos.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).id % 10000 / 1000 != currentlastchapter); //移除与未通关的章节
        infos.RemoveAll(p => FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).islock != true && FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).UnlockType != UnLockType.NoType); //移除未解锁商品
        // Removing in place steps i back so the element shifted into slot i is also checked.
        for (int i = 0; i < infos.Count; i++)
        {
            foreach (KeyValuePair<int, WeaponData> item in FrameWork.Singleton<StorageManager>.Instance.weaponDict)
            {
                if (item.Value.weaponInfo.id == infos[i].id)
                {
                    infos.Remove(infos[i]);
                    i--;
                    break;
                }
            }
        }//移除已拥有的武器

        if (infos.Count > 0)
        {
            ShowWeapon = infos[0];
            bool shuofandong = false;
            float userdaimond = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond;
            for (int i = 0; i < infos.Count; i++)
            {
                float price = DAO<PurchaseItem>.GetById(infos[i].id).price;
                // Picks the first weapon whose price lets the diamonds cover 20 to 60 percent of
                // it: at price 1000, holdings from 200 to 600 match.
                if (userdaimond >= price*0.2f && userdaimond <= price*0.6f)
                {
                    shuofandong = true;
                    ShowWeapon = infos[i];
                    break;
                }
            }
            // Even with a match, true is returned only if some owned weapon from the current
            // chapter with price type 1 has CalcPartUpNum above 0.4. Otherwise false is returned,
            // although ShowWeapon stays set.
            if (shuofandong == true)
            {
                foreach (KeyValuePair<int, WeaponData> item in FrameWork.Singleton<StorageManager>.Instance.weaponDict)
                {
                    PurchaseItem itempur = DAO<PurchaseItem>.GetById(item.Value.weaponInfo.id);
                    if (itempur.id % 10000 / 1000 == currentlastchapter && itempur.price_type== 1 && item.Value.CalcPartUpNum(item.Value.weaponInfo) > 0.4f)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void RefreshUi()
    {
        // ShowDiscount must run first because it sets the ShowWeapon read below.
        if (ShowDiscount() == true)
        {
            DisCountObj.SetActive(true);
            GongGaoObj.SetActive(false);
            PurchaseItem itm = DAO<PurchaseItem>.GetById(ShowWeapon.id);
            float Yuanjiage = itm.price;
            // Random.Range with ints excludes its upper bound, so the offer price is the diamonds
            // plus 30, 40 or 50.
            float Xianjiage = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond + 10 * UnityEngine.Random.Range(3, 6);

            float Zhekouzhi = Xianjiage / Yuanjiage;
            // The ratio is floored to two decimals: 400 diamonds plus 40 against a price of 1000
            // gives 0.44.
            float ShowZhekou = (float)(Mathf.Floor(Zhekouzhi * 100)) / 100;

            WeaponIcon.sprite = ResUtil.GetPropIconByIconName(itm.icon + "UINew",true,false);
            YuanJiaText.text = Yuanjiage + Localization.Instance.GetText("mall2");
            XianJiaText.text = Xianjiage + Localization.Instance.GetText("mall2");
            DiscountText.text = string.Format(Localization.Instance.GetText("Equip024"), ShowZhekou);
        }
        else
        {
            DisCountObj.SetActive(false);
            GongGaoObj.SetActive(true);
        }
    }

}
