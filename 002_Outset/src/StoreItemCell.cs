/*
 * Drives one entry in a store grid. Init takes an Outset.Recharge record and, according to
 * _thistype, fills the cell as a coin pack, a diamond pack or a gift bundle, then RefreshUi draws
 * the name, the first-purchase double badge and the price. OnClick and BuyLibao start a payment
 * and register a callback that, once the server confirms, records the purchase and either raises
 * UI events or opens the reward popup. Init captures r, promotion, weaponid and the rolled prop
 * counts in canshu, and the purchase handlers read them later, so Init must run first.
 * RefashVideo, PlayDimVideo and PlayCoinVideo reuse the cell as a free reward-video entry.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using System;
using Outset;
public class StoreItemCell : MonoBehaviour
{
    /// <summary>
    /// Chooses which branch of Init fills the cell, and decides in OnClick whether the coin/diamond
    /// purchase callback does any work.
    /// </summary>
    public StoreItemTypeNew _thistype;
    public Text _Price_Us;
    public Text _Price_Cn;
    public Text _Reward;
    public Image _ShowImage;
    public Text _Discount;

    /// <summary>
    /// Copy of r.id taken at the end of Init; OnClick sends it to the server as the "gp" parameter.
    /// </summary>
    private int id;
    private int country;
    /// <summary>
    /// Recharge row passed to Init; every other method reads it, so none of them may run before
    /// Init.
    /// </summary>
    private Outset.Recharge r;

    public int GiftID;
    public PackagePopPage Pack;

    //武器礼包的
    public Text WeaponName;
    public Text CoinText;
    public Text JewelText;
    public Image WeaponIcon;
    public Text[] PropText;
    public GameObject WeaponObj;
    public GameObject PropObj;
    /// <summary>
    /// Promotion row for gift cells, set in Init; BuyLibao reads it for the amounts it sends to the
    /// server and shows in the popup.
    /// </summary>
    promotion promotion;
    /// <summary>
    /// Id of the weapon that CalcWeapon picked for a weapon gift; it stays 0 for prop gifts, and
    /// BuyLibao sends it either way.
    /// </summary>
    int weaponid;

    /// <summary>
    /// Indexes 0, 1 and 2 serve promotions 6, 4 and 2; only those promotion ids change the image.
    /// </summary>
    public Sprite[] sprite;
    public Image image;

    /// <summary>
    /// Children are found by a transform name equal to a LootItem item_id, so each item that can be
    /// rolled needs a child named with its id.
    /// </summary>
    public List<GameObject> PropList = new List<GameObject>();
    /// <summary>
    /// Maps a prop item id to the amount rolled for it in Init; BuyLibao reads the entries for
    /// 200001 to 200004.
    /// </summary>
    Dictionary<int, int> canshu = new Dictionary<int, int>();

    //双倍
    public GameObject _Double;
    //礼包图片
    public Image _PropIcon;


    public Label ItemOFF;

    public GameObject CoinObj;
    public GameObject VideoObj;

    public Text _VideoMoneyText;


    public Label Name;
    public GameObject Dikuang1;
    public GameObject Dikuang2;

    /// <summary>
    /// options[0] must be an Outset.Recharge. Fills the cell for its type, stores r.id and then
    /// calls RefreshUi, so the name and price are drawn as well.
    /// </summary>
    public void Init(params object[] options)
    {
        r = (Outset.Recharge)options[0];
        // Lets other code redraw this cell through UI_Refresh_StoreItemCell; OnDestroy removes the
        // same handler.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Refresh_StoreItemCell, this.Refresh);
        switch (_thistype)
        {
            case StoreItemTypeNew.Gold:

                // The icon key is the prefix plus the recharge group; for example, group 3 gives
                // "coin3".
                _ShowImage.sprite = ResUtil.Store_GetIconByGroup("coin" + r.group);


                //判断成就奖励是否翻倍
                int coin = StaticVoidCtrl.MaxChapterAwardInt(r.gold);

                //修正显示超过10000的金币数显示不正确的问题 
                if (coin >= 10000)
                {
                    // The coin amount, already adjusted for chapter awards, goes through TopMenu's
                    // two converters from 10000 upward; smaller amounts are shown as plain digits.
                    string coinStr = TopMenu.ConvertInt(coin);
                    _Reward.text = TopMenu.ConverInfo(coinStr);
                }
                else
                {
                    _Reward.text = coin.ToString();
                }

                break;
            case StoreItemTypeNew.Dimond:

                _ShowImage.sprite = ResUtil.Store_GetIconByGroup("jewel" + r.group);


                // Diamond amounts are shown raw, without the chapter award adjustment that coins
                // get.
                _Reward.text = r.diamond.ToString();
                break;
            case StoreItemTypeNew.Gift:

                promotion pt = Outset.DAO<Outset.promotion>.GetById(r.promotion);

                promotion = pt;

                //计算配枪的武器-系统里面价格最高的武器
                WeaponInfo dd = CalcWeapon(r.promotion);



                // A gift with no prop package and no eligible weapon has nothing to show, so the
                // cell is hidden.
                if (pt.prop == 0 && dd == null)
                {
                    this.gameObject.SetActive(false);
                }
                else if (pt.prop == 0)
                {

                    // Weapon gift: shows the weapon with a count of 1 plus coin and diamond
                    // extras. A zero extra hides its row, and when both are zero the shared prop
                    // icon is hidden too.
                    WeaponObj.SetActive(true);
                    PropObj.SetActive(false);

                    WeaponName.text = Outset.Localization.Instance.GetText(dd.name) + "X1";

                    int maxgold = StaticVoidCtrl.MaxChapterAwardInt(pt.gold);

                    CoinText.text = "X" + maxgold;
                    JewelText.text = "X" + pt.diamond.ToString();

                    if (maxgold == 0)
                    {
                        CoinText.transform.parent.gameObject.SetActive(false);
                    }
                    if (pt.diamond == 0)
                    {
                        JewelText.transform.parent.gameObject.SetActive(false);
                    }
                    if (pt.diamond == 0 && maxgold == 0)
                    {
                        _PropIcon.enabled = false;
                    }

                    // The icon name is the PurchaseItem icon for the weapon's id with "UINew"
                    // appended.
                    WeaponIcon.sprite = Outset.ResUtil.GetPropIconByIconName(Outset.DAO<Outset.PurchaseItem>.GetById(dd.id).icon + "UINew", true, true);

                    weaponid = dd.id;

                    WeaponData ft = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(weaponid);


                    // Hides the gift when the player already has stored data for this weapon, and
                    // shows it otherwise.
                    if (ft != null)
                    {
                        this.gameObject.SetActive(false);
                    }
                    else
                    {
                        this.gameObject.SetActive(true);
                    }



                }
                else
                {
                    // Prop gift: each LootItem whose pkg_id equals pt.prop fills one row. A
                    // negative pt.prop also lands here but fills no rows.
                    WeaponObj.SetActive(false);
                    PropObj.SetActive(true);

                    if (pt.prop > 0)
                    {
                        List<LootItem> li = DAO<LootItem>.GetAllInfos("LootItem");
                        li.RemoveAll(p => p.pkg_id != pt.prop);

                        for (int i = 0; i < li.Count; i++)
                        {

                            // Find returns null when no PropList child carries this item id, and
                            // the SetActive call below would then throw.
                            GameObject d = PropList.Find(p => p.transform.name == li[i].item_id.ToString());
                            PurchaseItem purchase = DAO<PurchaseItem>.GetById(li[i].item_id);


                            d.SetActive(true);

                            int Min = li[i].min;//包含
                            int Max = li[i].max;//不包含

                            // Integer Random.Range includes Min and excludes Max, so min 1 and max
                            // 4 gives 1, 2 or 3. The amount is rolled once here and BuyLibao
                            // reuses it.
                            int num = UnityEngine.Random.Range(Min, Max);

                            d.transform.GetComponent<Text>().text = Outset.Localization.Instance.GetText(purchase.name) + "X " + num;

                            // A roll of zero or less hides the row, but the count is still stored
                            // below.
                            if (num <= 0)
                            {
                                d.SetActive(false);
                            }

                            // Dictionary.Add throws on a repeated key, so an item id listed twice
                            // in the package, or a second Init on the same cell, stops here.
                            canshu.Add(Convert.ToInt32(d.transform.name), num);
                        }
                    }
                }

                // Promotions other than 6, 4 and 2 keep whatever sprite the image already has.
                if (r.promotion == 6)
                {
                    image.sprite = sprite[0];
                }
                if (r.promotion == 4)
                {
                    image.sprite = sprite[1];
                }
                if (r.promotion == 2)
                {
                    image.sprite = sprite[2];
                }



                // For gift cells, RefreshUi overwrites this name only when r.type is 1 or 2.
                Name.Text = Outset.Localization.Instance.GetText(pt.name);

                break;


        }


        id = r.id;

        RefreshUi();
    }

    /// <summary>
    /// Handler for the refresh event; it ignores its arguments and returns null.
    /// </summary>
    private object[] Refresh(bool hasCallback, object[] options)
    {
        RefreshUi();
        return null;
    }

    /// <summary>
    /// Picks the gift's weapon by filtering candidates according to the promotion's weapon field
    /// and returning the one with the highest fire, or null when none remain. With weapon 1, the
    /// chapter filter uses the thousands digit of id % 10000; for example, 102522 gives 2522 / 1000
    /// = 2.
    /// </summary>
    public Outset.WeaponInfo CalcWeapon(int ID)
    {
        int id = ID;

        Outset.promotion pt = Outset.DAO<Outset.promotion>.GetById(id);

        List<WeaponInfo> Zlist = new List<WeaponInfo>();
        // Only weapons with type_desc 0 are candidates.
        Zlist = DAO<WeaponInfo>.GetInfosWithSql(string.Format("select * from WeaponInfo where type_desc={0}", 0));

        List<PurchaseItem> purchaseList = new List<PurchaseItem>();
        purchaseList = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
        purchaseList.RemoveAll(k => k.shop_type != 1);
        // Keeps the first N WeaponInfo rows, where N is the number of PurchaseItems with shop_type
        // 1; for example, 30 weapons and 25 such items leave the first 25. RemoveRange throws if N
        // exceeds the weapon count.
        Zlist.RemoveRange(purchaseList.Count, Zlist.Count - purchaseList.Count);

        if (pt.weapon == 1)
        {
            //1 取出已经开启的章节(npc)
            int type = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();


            //2 移除钻石和金币的购买方式的武器
            Zlist.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).price_type == 1);

            //3 移除非当前章节的武器
            Zlist.RemoveAll(p => (DAO<PurchaseItem>.GetById(p.id).id % 10000 / 1000) != type);

            //4 移除武器包里面包含的武器
            Zlist.RemoveAll((p => p.s_type == 3));

            //5 移除广告武器Ak47
            Zlist.RemoveAll((p => p.id == 102522));

            //6 以及id==102322的武器(Magnum 深渊礼包的武器)
            Zlist.RemoveAll((p => p.id == 102322));


        }
        else if (pt.weapon == 2)
        {
            // Keeps weapons that are still locked or whose unlock type is NoType, and drops
            // unlocked weapons that have any other unlock type.
            Zlist.RemoveAll(p => FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).islock == false && FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).UnlockType != UnLockType.NoType);

            Zlist.RemoveAll(p => p.id == 102322);
            //暂时不显示MicroUzi
            Zlist.RemoveAll(p => p.id == 103024);
        }
        else if (pt.weapon == 0)
        {
            //指定某武器礼包出现指定武器
            //NPCgift中 武器礼包 weapon为0时

        }
        else
        {
            // Any weapon value other than 0, 1 or 2 is read as a WeaponInfo id and becomes the
            // only candidate; weapon 0 leaves the list unfiltered.
            Zlist.Clear();
            Zlist.Add(DAO<WeaponInfo>.GetById(pt.weapon));

        }


        // Bubble sort, ascending by fire. Because equal values also swap, the first of several
        // tied top weapons ends up last: [A 5, B 5] becomes [B, A], so A is returned.
        for (int i = 0; i < Zlist.Count; i++)
        {
            for (int j = 0; j < Zlist.Count - i - 1; j++)
            {
                if (Zlist[j].fire >= Zlist[j + 1].fire)
                {
                    WeaponInfo Z = Zlist[j + 1];
                    Zlist[j + 1] = Zlist[j];
                    Zlist[j] = Z;
                }
            }
        }

        if (Zlist.Count == 0)
        {
            return null;
        }

        return Zlist[Zlist.Count - 1];
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    public void RefreshUi()
    {

        // The name key is "mall" plus an offset plus the group: type 1 with group 2 gives
        // "mall15", and type 2 with group 2 gives "mall8". Other types keep the name set earlier.
        string name = "mall";
        int ID = 0;
        if (r.type == 1)
        {
            ID = 13;
            ID += r.group;
            string name1 = name + ID;
            Name.Text = Outset.Localization.Instance.GetText(name1);
        }

        if (r.type == 2)
        {
            ID = 6;
            ID += r.group;
            string name1 = name + ID;
            Name.Text = Outset.Localization.Instance.GetText(name1);
        }


        // When the SKU counts as a first purchase, the double badge and Dikuang1 show; otherwise
        // Dikuang2 replaces them. Cells without _Double skip this step.
        if (_Double != null)
        {
            //标记是否配置了双倍
            if (!module_state.Instance.GetFirstSku(r.google_play))
            {
                _Double.SetActive(false);
                this.Dikuang1.SetActive(false);
                this.Dikuang2.SetActive(true);
            }
            else
            {
                _Double.SetActive(true);
                this.Dikuang1.SetActive(true);
                this.Dikuang2.SetActive(false);
            }
        }



        // Both currencies go into _Price_Cn. Simplified Chinese shows price_cn with ¥, the listed
        // languages show price_us with $, and any other language leaves the text unchanged.
        switch (Localization.Instance._curl)
        {
            case CurlanguageS.ch_s:
                _Price_Cn.text = "¥" + r.price_cn;
                break;
            case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                _Price_Cn.text = "$" + r.price_us;
                break;
        }
    }

    /// <summary>
    /// Starts payment for the SKU in r.google_play, then installs the completion callback. That
    /// callback does nothing for gift cells.
    /// </summary>
    public void OnClick()
    {
        UnityEngine.Debug.Log(string.Format("StoreItemCell(OnClick) " + r.google_play));

        Adunion4Unity.Instance.Pay(0, r.google_play);



        AdPayCallback.Instance.SetCallback((string str) =>
        {
            if (_thistype == StoreItemTypeNew.Gift)
            {
                return;
            }


            Dictionary<string, string> paramDict = new Dictionary<string, string>();

            paramDict.Add("gp", id.ToString());
            paramDict.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());



            // IsDouble is fixed before the server call, from the first-purchase state at that
            // moment, and is passed to the popup on success.
            bool IsDouble = false;

            if (module_state.Instance.GetFirstSku(r.google_play))
            {
                paramDict.Add("isFirstTime", "1");
                IsDouble = true;

            }
            else
            {
                paramDict.Add("isFirstTime", "0");

            }


            // The failure handler is empty, so a rejected server call changes nothing on screen.
            DBuyService.Instance.dBuy(paramDict,
             (JsonData succ) =>
             {


                 // Marks the SKU as bought in two places: through module_state and as a
                 // PlayerPrefs key named after the SKU.
                 module_state.Instance.RecordSku(r.google_play);
                 PlayerPrefs.SetString(r.google_play, "1");

                 switch (_thistype)
                 {
                     case StoreItemTypeNew.Gold:
                         UnityEngine.Debug.Log("buySuccess");
                         EventDispatcher.SendEvent("StorePageLS_OpenPopPage", r, IsDouble);
                         EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                         EventDispatcher.SendEvent("WeaponSystem_RefreshRed");

                         // Redraws so that the double badge is re-evaluated after the purchase has
                         // been recorded.
                         RefreshUi();
                         break;

                     case StoreItemTypeNew.Dimond:
                         EventDispatcher.SendEvent("StorePageLS_OpenPopPage", r, IsDouble);
                         EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                         EventDispatcher.SendEvent("WeaponSystem_RefreshRed");

                         RefreshUi();
                         break;

                     case StoreItemTypeNew.Gift:

                         break;


                 }
             },
                (int fail) =>
                {
                },
             null
             );

        }
        );

    }

    /// <summary>
    /// Gift purchase: pays for r.google_play and, on server success, shows the reward. It depends
    /// on Init's gift branch having set promotion, weaponid and canshu.
    /// </summary>
    public void BuyLibao()
    {
        UnityEngine.Debug.Log(string.Format("StoreItemCell(BuyLibao) " + r.google_play));

        Adunion4Unity.Instance.Pay(0, r.google_play);

        AdPayCallback.Instance.SetCallback((string str) =>
        {

            Dictionary<string, string> paramDictp = new Dictionary<string, string>();
            paramDictp.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            paramDictp.Add("diamond", promotion.diamond.ToString());
            // Sends the raw promotion gold, not the chapter-adjusted figure that Init displayed.
            paramDictp.Add("gold", promotion.gold.ToString());
            paramDictp.Add("weapon", weaponid.ToString());
            paramDictp.Add("prop", promotion.prop.ToString());



            PromotionService.Instance.PromotionPurchase(paramDictp,
            (JsonData data) =>
            {

                // Closes the package popup before the rewards are shown.
                EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");

                if (promotion.prop == 0)
                {
                    EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                    EventDispatcher.SendEvent("WeaponSystem_RefreshRed");

                    // The weapon gift popup receives true followed by diamond, gold and weapon id;
                    // the cell then hides itself.
                    FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { true, promotion.diamond, promotion.gold, weaponid });


                    this.gameObject.SetActive(false);
                }
                else
                {
                    //最多传四个道具数量 如果buff进去 会等级这个道具放在prop当中

                    int num = canshu[200001];
                    // Together with the line above and the next two, this indexer throws
                    // KeyNotFoundException if any of 200001 to 200004 was not rolled in Init.
                    int num1 = canshu[200002];
                    int num2 = canshu[200003];
                    int num3 = canshu[200004];


                    // The prop gift popup receives false followed by the four counts rolled in
                    // Init, in item id order.
                    FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { false, num, num1, num2, num3 });
                }
            },
                            null,
                            null);

        });

    }
    /// <summary>
    /// Turns the cell into a free video entry that shows num coins. With bl true, num is shown as
    /// given under Free002; with bl false, the chapter award adjustment is applied first and
    /// Free001 is used.
    /// </summary>
    public void RefashVideo(int num, bool bl)
    {
        CoinObj.SetActive(false);
        VideoObj.SetActive(true);
        _Double.SetActive(false);

        if (bl == false)
        {
            num = StaticVoidCtrl.MaxChapterAwardInt(num);
        }


        // Uses the same formatting rule as coin packs: 10000 and above goes through the TopMenu
        // converters.
        if (num >= 10000)
        {
            string dd = TopMenu.ConvertInt(num);
            _VideoMoneyText.text = TopMenu.ConverInfo(dd);
        }
        else
        {
            _VideoMoneyText.text = num.ToString();
        }





        if (bl == true)
        {
            Name.Text = Outset.Localization.Instance.GetText("Free002");
        }
        else
        {
            Name.Text = Outset.Localization.Instance.GetText("Free001");
        }
    }

    /// <summary>
    /// Shows video ad "22". When it completes, requests the MainPageExcitation reward, shows its
    /// gold and gems in the popup, hides the cell and notifies the store page through
    /// StorePageLS_FalseVideo.
    /// </summary>
    public void PlayDimVideo()
    {
        UnityEngine.Debug.Log(string.Format("StoreItemCell(PlayDimVideo)"));
        Adunion4Unity.Instance.ShowVideoAd("22");
        AdVedioCallBack.Instance.SetCallback(() =>
        {
            FrameWork.Singleton<AdvertisingManager>.Instance.PlayRefreshVideoAdvertisiment(AdvertisementType.MainPageExcitation, (money) =>
            {
                FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { money.Gold, money.Gem });

                this.gameObject.SetActive(false);
                RectTransform rec = transform.parent.GetComponent<RectTransform>();

                EventDispatcher.SendEvent("StorePageLS_FalseVideo");
            });
        });
    }

    /// <summary>
    /// Follows the same flow as PlayDimVideo, but uses ad "21" and the TaskPageExcitation reward.
    /// </summary>
    public void PlayCoinVideo()
    {
        UnityEngine.Debug.Log("StoreItemCell(PlayCoinVideo)");
        Adunion4Unity.Instance.ShowVideoAd("21");
        AdVedioCallBack.Instance.SetCallback(() =>
        {
            FrameWork.Singleton<AdvertisingManager>.Instance.PlayRefreshVideoAdvertisiment(AdvertisementType.TaskPageExcitation, (money) =>
            {
                FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { money.Gold, money.Gem });

                this.gameObject.SetActive(false);

                EventDispatcher.SendEvent("StorePageLS_FalseVideo");
            });
        });
    }

    void OnDestroy()
    {
        // Matches the registration in Init, so a destroyed cell stops receiving refresh events.
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Refresh_StoreItemCell, this.Refresh);
    }
}
