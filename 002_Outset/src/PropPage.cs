/*
 * Runs a shop-and-equip page for consumable props, where the player picks an item, sees its price,
 * owned count and 3D model, buys it with gold or diamonds, and equips it into a primary or
 * secondary skill slot. Init requests the consumable goods list, and AddItems builds one widget
 * per entry. Widget clicks arrive through the UI_Item_Click event in OnItemClick, which calls
 * RefreshUi. RefreshUi is the hub: it fills price colours, icons, slot counts and the visible
 * button set, and stores the current entry in _purchaseItem, which every button handler then
 * reads. Equip, unequip and replace actions call ReqItemSkillChange with slot 1 or 2, and their
 * success callbacks re-run RefreshUi and broadcast UI_RefreshProp. The selected id is written to
 * PlayerPrefs on click and on destroy, and Init reads it back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Outset;
using Random = UnityEngine.Random;

public class PropPage : PageBase
{
    /// <summary>
    /// Hides the PropModel child of the scene object "Player3D" when that object exists. Saves the
    /// selection so the next Init can restore it. Unregisters the four handlers that AttachEvent
    /// added in Init, so the dispatcher holds none of them once the page is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        GameObject go = GameObject.Find("Player3D");
        if (go != null)
        {
            go.transform.Find("PropModel").gameObject.SetActive(false);
        }
        // Both keys receive the same item id here; Init reads "PropID" for RefreshUi and
        // "propageSelect" for SelectWhichOne.
        PlayerPrefs.SetInt("PropID", PropId);
        PlayerPrefs.SetInt("propageSelect", PropId);
        DetachEvent();
        base.OnDestroy();
    }
    public Text price2;
    public Image itemShow;
    public Image PropImage;
    public Text Itemname;
    public Text ItemNum;
    public Text Function;
    public Text PropType;
    public Text Introduced;
    /// <summary>
    /// Shop entry currently shown. RefreshUi assigns it, and it is null when the looked-up id is
    /// unknown. Every button handler below dereferences it, so they rely on a RefreshUi call that
    /// found an entry.
    /// </summary>
    private Outset.PurchaseItem _purchaseItem;
    public Label desc;
    /// <summary>
    /// Storage record id copied in RefreshDataUi and passed to ReplacePage by PopReplacePage.
    /// </summary>
    private int _itemId;
    private int _equipIdx;

    List<ItemWeight> widgets = new List<ItemWeight>();

    public SlidingBox _sbox;
    public GameObject itemPrefab;
    public GameObject BuyMoney;
    /// <summary>
    /// Quantity used by OnBuyBtnClick. It starts at 1, the minus handler keeps it at 1 or more, and
    /// item clicks and purchases reset it to 1.
    /// </summary>
    private int _buyingCount = 1;
    public Text number;
    public string value;
    public string values;
    public Image Plus;
    public Image Minus;
    public Sprite JewelBtn;
    public Sprite CoinBtn;
    public ScrollRect sc;
    int Value;
    int Values;
    string money;
    int moneyItem;
    /// <summary>
    /// Id of the item last clicked; OnDestroy persists it to PlayerPrefs.
    /// </summary>
    int PropId;
    int PropPageID;
    int PropNmb = 0;
    int BuyInCount = 0;
    UserRoleInfo uri;
    /// <summary>
    /// Set to true by a successful OnBuyBtnClick purchase; from then on RefreshDataUi stops
    /// rewriting ItemNum.
    /// </summary>
    bool isShow = false;
    bool minus = false;
    bool plus = false;
    /// <summary>
    /// True once any item has been clicked. The purchase callback then refreshes PropId instead of
    /// the id restored from PlayerPrefs.
    /// </summary>
    bool Click = false;
    public Material BlackOrWhite;
    private Material None;
    float m_Delay;
    public float interval = 0.5f;
    /// <summary>
    /// Start copies this value into both m_Delay and p_Delay.
    /// </summary>
    public float delay = 0.8f;
    float p_Delay;
    float lastInvokeTime;
    public int ShowWeaponNum = -1;
    public Image PlusImage;
    public Image MinuImage;
    /// <summary>
    /// Values read from PlayerPrefs in Init. lastselect is also the refresh target of OnBuyBtnClick
    /// when no item has been clicked yet.
    /// </summary>
    int lastselect = 0;
    int LastSelect = 0;
    /// <summary>
    /// Storage record for the selected entry's item1_id, filled by RefreshDataUi. OnBuyBtnClick
    /// reads its count before buying.
    /// </summary>
    private PropInfo _propindo = new PropInfo();
    /// <summary>
    /// Filled by AddItems in matching order: iw holds each created widget's ItemWeight, pitem the
    /// filtered and sorted entries, and pcitem the entries that received a widget.
    /// </summary>
    List<ItemWeight> iw = new List<ItemWeight>();
    List<PurchaseItem> pitem;
    List<PurchaseItem> pcitem = new List<PurchaseItem>();
    public Player3DShow Prop3D;
    public GameObject EquipEdBtn;
    public GameObject Equipbtn;
    public GameObject DeleteBtn;
    public GameObject ShowLanWei;
    public Image EquipEdPropOneIcon;
    public Text EquipEdProppOneText;
    public Image EquipEdPropTwoIcon;
    public Text EquipEdProppTwoText;
    public Image NewIcon;
    /// <summary>
    /// Index 0 shows the primary skill slot and index 1 the secondary one; PropNum uses the same
    /// indexing.
    /// </summary>
    public Image[] images;
    public Text[] PropNum;
    public GameObject BuyBtn;
    /// <summary>
    /// Static, so the value from Init's first option outlives this page instance.
    /// </summary>
    public static int index = -1;
    /// <summary>
    /// Owned count before a purchase plus the quantity bought, set in the purchase callback.
    /// </summary>
    int a = 0;
    public ParticleSystem Gold;
    public ParticleSystem Jewel;
    public Text MoneyText;
    public Image PropMoneyIcon;
    /// <summary>
    /// Element 0 is the gold price icon and element 1 the diamond one, chosen in RefreshUi by
    /// price_type.
    /// </summary>
    public Sprite[] CoinOrJewel;

    /// <summary>
    /// Order matters here. uri must be cached before RefreshUi, which compares uri.srvData
    /// balances. Events are attached before the goods request and the first refresh so that
    /// broadcasts reach this page.
    /// </summary>
    public override void Init(params object[] options)
    {
        base.Init();

        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIEnter;
        PropInfo pInfo = new PropInfo();
        // PropInfo is a reference type, so TryGetValue leaves pInfo null when the id has no
        // storage entry. The null check therefore means the tertiary skill id is present in
        // storage, and that slot (3) is then cleared with count 0, ignoring the result.
        FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.tertiaryskill, out pInfo);
        if (pInfo != null)
        {
            FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.tertiaryskill, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 3, 0, () => { }, (ec, em) => { });
        }
        uri = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
        if (options.Length > 0)
        {
            // The first option must be a boxed int, or the cast throws.
            index = (int) options[0];
        }
        AttachEvent();
        RefreshWeaponBottomData();

        // PlayerPrefs.GetInt returns the default 0 for a missing key, so 0 means nothing was
        // saved.
        lastselect = PlayerPrefs.GetInt("PropID", 0);
        LastSelect = PlayerPrefs.GetInt("propageSelect", 0);
        if (lastselect != 0)
        {
            PropId = lastselect;
            RefreshUi(lastselect);
        }
        else
        {
            // With no saved selection the page shows entry 200001.
            RefreshUi(200001);
        }
        if (LastSelect != 0)
        {
            PropPageID = LastSelect;
            // SelectWhichOne scrolls to value × 0.25, so a saved value of 2 gives a horizontal
            // position of 0.5.
            SelectWhichOne(LastSelect);
        }
        else
        {
            SelectWhichOne(0);
        }
        FrameWork.Singleton<PushgitManager>.Instance.EnterPropPage();
        RefreshDataUi();
    }
    /// <summary>
    /// The delay values are copied here, after the inspector has assigned them, rather than in the
    /// field initialisers.
    /// </summary>
    void Start()
    {
        m_Delay = delay;
        p_Delay = delay;
    }
    void OnEnable()
    {
    }

    void OnDisable()
    {

    }
    /// <summary>
    /// Only records the id; the shown code does not read _equipIdx elsewhere.
    /// </summary>
    void OnClickByItem(int id)
    {
        _equipIdx = id;
    }
    public void OnValueChange()
    {
    }

    public void OnUpBtn()
    {
    }

    public void OnDownBtn()
    {
    }

    /// <summary>
    /// Each registration here has a matching UnRegEvent in DetachEvent; adding an event means
    /// updating both.
    /// </summary>
    void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Item_Click, OnItemClick);
        EventDispatcher.RegEvent("BuyItemChangeInfo", this.BuyItemChangeInfo);
        EventDispatcher.RegEvent("EquipItemChangeInfo", this.EquipItemChangeInfo);
        EventDispatcher.RegEvent("EquipPopPage_ClickItem", this.EquipPopPage_ClickItem);

    }

    void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Item_Click, OnItemClick);
        EventDispatcher.UnRegEvent("BuyItemChangeInfo", this.BuyItemChangeInfo);
        EventDispatcher.UnRegEvent("EquipItemChangeInfo", this.EquipItemChangeInfo);
        EventDispatcher.UnRegEvent("EquipPopPage_ClickItem", this.EquipPopPage_ClickItem);
    }

    /// <summary>
    /// options[0] is the shop item id and options[1] the page index, both boxed ints. The quantity
    /// is reset by writing "1" to the label and parsing it back, so _buyingCount becomes 1. The
    /// selection is saved under both keys and broadcast with UI_RefreshProp, and the detail view is
    /// refreshed only when itemShow is assigned.
    /// </summary>
    public object[] OnItemClick(bool hasCallback, object[] options)
    {
        Click = true;
        number.text = 1.ToString();
        value = number.text;
        Value = Convert.ToInt32(value);
        _buyingCount = Value;
        int _page = (int) options[1];
        PropId = (int) options[0];
        PropPageID = _page;
        PlayerPrefs.SetInt("propageSelect", PropId);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, PropId);
        PlayerPrefs.SetInt("PropID", PropId);
        if (itemShow != null)
        {
           RefreshUi((int)options[0]);
        }
        return null;
    }

    /// <summary>
    /// Broadcasts the value to the widgets and sets the ScrollRect position to item × 0.25. For
    /// example, 0 gives 0 (start), and 4 gives 1.0 (end).
    /// </summary>
    void SelectWhichOne(int item)
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, item);
        sc.horizontalNormalizedPosition = item * 0.25f;
    }

    /// <summary>
    /// The success callback builds the list, and request errors are ignored.
    /// </summary>
    void RefreshWeaponBottomData()
    {
        FrameWork.Singleton<StoreManager>.Instance.ReqShopGoodsList(StoreType.STORAGE_TYPE, SubStoreType.SUBSTORAGE_CONSUMABLE, delegate(List<int[]> goodsList) {
            AddItems(goodsList);
        },
        delegate(int ec, string em) {
        });
    }

    /// <summary>
    /// If the content already has children, the list was built before. The method then only asks
    /// the existing widgets to refresh and stops, which keeps duplicates from being instantiated.
    /// </summary>
    void AddItems(List<int[]> goodsList)
    {
        if (_sbox.slidBoxContent.transform.childCount > 0)
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp);
            return;
        }
        GridLayoutGroup glg = _sbox.slidBoxContent.GetComponent<GridLayoutGroup>();
        float wdith = itemPrefab.GetComponent<RectTransform>().rect.width;
        // The width uses the count of all goods, taken before the limit filter below. For example,
        // cell 200, 5 goods, left padding 10, spacing 20 and prefab width 200 give num = 1670 −
        // 1000 − (10 + 100 + 1000) = −440, so sizeDelta.x becomes 440.
        float num = 1670 - glg.cellSize.x * goodsList.Count - ( glg.padding.left + goodsList.Count * glg.spacing.x + goodsList.Count * wdith );
        _sbox.slidBoxContent.GetComponent<RectTransform>().sizeDelta = new Vector2(-num, 0);

        // Only entries with limit 0 are kept; GetById must return an entry for every listed good.
        pitem = new List<PurchaseItem>();
        for (int i = 0; i < goodsList.Count; i++)
        {
            Outset.PurchaseItem pItem = Outset.DAO<Outset.PurchaseItem>.GetById(goodsList[i][0]);
            if (pItem.limit == 0)
            {
                pitem.Add(pItem);
            }

        }
        // Bubble sort ascending by order. Each pass moves the largest remaining order to the end.
        // Because equal orders also swap, ties do not keep their list order.
        for (int j = 0; j < pitem.Count; j++)
        {
            for (int i = 0; i < pitem.Count - 1 - j; i++)
            {

                if (pitem[i].order >= pitem[i + 1].order)
                {
                    PurchaseItem temp = pitem[i + 1];
                    pitem[i + 1] = pitem[i];
                    pitem[i] = temp;

                }

            }
        }

        // pitem holds only limit-0 entries, so every sorted entry gets a widget. Init receives the
        // entry's id and its position i in the sorted list.
        for (int i = 0; i < pitem.Count; i++)
        {
            PurchaseItem pItem = pitem[i];
            if (pItem.limit == 0)
            {
                GameObject go = GameObject.Instantiate(_sbox.prefabs);
                go.transform.SetParent(_sbox.slidBoxContent.transform, false);
                go.GetComponent<ItemWeight>().Init(pItem.id, i);
                pcitem.Add(pItem);
                iw.Add(go.GetComponent<ItemWeight>());
            }
        }

    }


    /// <summary>
    /// Handler for the "BuyItemChangeInfo" event sent by PopBuyProp after a purchase. It refreshes
    /// the widgets and the name, effect and count texts.
    /// </summary>
    public object[] BuyItemChangeInfo(bool hasCallback, object[] options)
    {

        EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp);
        RefreshDataUi();
        return null;

    }
    /// <summary>
    /// The price is colour-checked against the balance of its currency: price_type 1 is gold and 2
    /// is diamond. For example, a gold price of 300 with 250 gold turns the price red. Any
    /// exception is caught and printed, which skips the remaining steps of the refresh.
    /// </summary>
    public void RefreshUi(int _goodid)
    {
        try
        {
            _purchaseItem = DAO<PurchaseItem>.GetById(_goodid);
            if (_purchaseItem == null)
            {
                // An unknown id leaves _purchaseItem null and stops here, before any widget
                // changes.
                return;
            }
            if (price2 != null)
            {
                price2.text = _purchaseItem.price.ToString();
                money = price2.text;
            }
            // The price goes through the label text and back to an int. When price2 is unassigned,
            // money keeps its previous value, and Convert.ToInt32 of a null string gives 0.
            moneyItem = Convert.ToInt32(money);
            if (_purchaseItem.price_type == 1)
            {
                if (uri.srvData.gold < moneyItem)
                {
                    price2.color = Color.red;
                }
                else
                {
                    price2.color = Color.black;
                }
            }
            if (_purchaseItem.price_type == 2)
            {
                if (uri.srvData.diamond < moneyItem)
                {
                    price2.color = Color.red;
                }
                else
                {
                    price2.color = Color.black;
                }
            }

            if (itemShow != null)
            {
                itemShow.sprite = ResUtil.GetItemBigIconById(_purchaseItem.icon);
            }
            if (PropImage != null)
            {
                PropImage.sprite = ResUtil.GetItemBigIconById(_purchaseItem.icon);
            }
            if (NewIcon != null)
            {
                // NewIcon is looked up by the item id, not by the icon field.
                NewIcon.sprite = ResUtil.GetItemBigIconById(_purchaseItem.id.ToString());
            }
            // Texts, the 3D model (shown by the id string) and the button set are refreshed before
            // the price and slot displays below.
            RefreshDataUi();
            ShowBuyBtn();
            Prop3D.gameObject.SetActive(true);
            Prop3D.PropShow(_goodid.ToString());
            ShowEquipBtn(_purchaseItem);
            // This second price display treats any price_type other than 1 as diamond, and it
            // turns white rather than black when the price is affordable.
            if (_purchaseItem.price_type == 1)
            {
                PropMoneyIcon.sprite = CoinOrJewel[0];
                if (MoneyText != null)
                {
                    if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold < _purchaseItem.price)
                    {
                        MoneyText.color = Color.red;
                    }
                    else
                    {
                        MoneyText.color = Color.white;
                    }
                }
            }
            else
            {
                if (MoneyText != null)
                {
                    PropMoneyIcon.sprite = CoinOrJewel[1];
                    if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < _purchaseItem.price)
                    {
                        MoneyText.color = Color.red;
                    }
                    else
                    {
                        MoneyText.color = Color.white;
                    }
                }

            }
            if (MoneyText != null)
                MoneyText.text = _purchaseItem.price.ToString();
            // For each slot with a nonzero skill id, the icon comes from that id's shop entry and
            // the count from storage. Counts display capped at 999, so 1500 shows "999".
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill != 0)
            {
                images[0].sprite = ResUtil.GetItemBigIconById(DAO<Outset.PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill).icon);
                images[0].enabled = true;

                PropInfo pInfo = new PropInfo();
                FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill, out pInfo);
                PropNum[0].enabled = true;
                PropNum[0].text = (pInfo.count <= 999 ? pInfo.count : 999).ToString();
            }
            else
            {
                PropNum[0].enabled = false;
                images[0].enabled = false;
            }
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill != 0)
            {
                images[1].sprite = ResUtil.GetItemBigIconById(DAO<Outset.PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill).icon);
                images[1].enabled = true;

                PropInfo pInfo = new PropInfo();
                FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill, out pInfo);
                PropNum[1].enabled = true;
                PropNum[1].text = (pInfo.count <= 999 ? pInfo.count : 999).ToString();
            }
            else
            {
                images[1].enabled = false;
                PropNum[1].enabled = false;
            }

        
        }
        catch (System.Exception err)
        {
            print(err);
        }
    }

    /// <summary>
    /// Chooses buttons from the owned count. With none owned, only Buy shows. When owned and
    /// equipped, Delete shows; when owned and not equipped, Equip shows. Buy is hidden once 999 or
    /// more are owned.
    /// </summary>
    public void ShowEquipBtn(PurchaseItem pi)
    {
        PropInfo pInfo = new PropInfo();
        FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi.id, out pInfo);
        // A missing storage entry is replaced by a fresh PropInfo, so it follows the same path as
        // an empty record.
        if (pInfo == null)
        {
            pInfo = new PropInfo();
        }
            if (pInfo.count == 0)
            {
                DeleteBtn.gameObject.SetActive(false);
                EquipEdBtn.gameObject.SetActive(false);
                Equipbtn.gameObject.SetActive(false);
                ShowLanWei.gameObject.SetActive(false);
                BuyBtn.SetActive(true);
            }
            else
            {
                if (pInfo.equiped > 0)
                {
                    DeleteBtn.gameObject.SetActive(true);
                    EquipEdBtn.gameObject.SetActive(false);
                    Equipbtn.gameObject.SetActive(false);
                    ShowLanWei.gameObject.SetActive(false);
                }
                else
                {
                    ShowLanWei.gameObject.SetActive(false);
                    DeleteBtn.gameObject.SetActive(false);
                    EquipEdBtn.gameObject.SetActive(false);
                    Equipbtn.gameObject.SetActive(true);
                }
                if (pInfo.count >= 999)
                {
                    BuyBtn.SetActive(false);
                }
                else
                {
                    BuyBtn.SetActive(true);
                }
            }

            ShowLanWeiBtn();
       
    }



    /// <summary>
    /// Unequips the selected item by sending count 0 for every slot that holds it: slot 1 for
    /// primary and slot 2 for secondary. The two checks are independent, and an item in neither
    /// slot sends nothing.
    /// </summary>
    public void DeleteBtnClicked()
    {
        if (_purchaseItem.id == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill)
        {
            FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(_purchaseItem.id, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 1, 0, () =>
            {
                RefreshUi(_purchaseItem.id);
                EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
            },
            (ec, em) =>
            {
            });
        }
        if (_purchaseItem.id == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill)
        {
            FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(_purchaseItem.id, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 2, 0, () =>
            {
                RefreshUi(_purchaseItem.id);
                EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
            },
            (ec, em) =>
            {
            });
        }
    }
    /// <summary>
    /// 替换按钮调用事件
    /// </summary>
    public void ChangeBtnclick(int a)
    {
        // An argument of 0 targets the primary slot, and any other value targets the secondary
        // one.
        int id = 0;
        if (a == 0)
        {
            id = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill;
        }
        else
        {
            id = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill;
        }
        var pItem = Outset.DAO<Outset.PurchaseItem>.GetById(id);
        var Name = Localization.Instance.GetText(pItem.name);
        var nameOfid = Outset.DAO<Outset.PurchaseItem>.GetById(_purchaseItem.id);
        var item = Localization.Instance.GetText(nameOfid.name);
        SimplePopPage.Options popoption = new SimplePopPage.Options();
        popoption.style = SimplePopPage.Style.OneBtn;
        popoption.title = string.Empty;
        // Equip032 receives the current slot item's name as {0} and the selected item's name as
        // {1}.
        popoption.content = string.Format(Localization.Instance.GetText("Equip032"), Name, item);
        popoption.tipMBtn = Localization.Instance.GetText("Equip014");
        // On confirm, the slot is first cleared with count 0. The selected item is then sent to
        // the same slot with its owned count capped at 99, so 250 owned becomes 99. The second
        // request is sent without waiting for the first, and only the second refreshes the page.
        popoption.actionMBtn = new Action(() =>
        {
            if (a == 0)
            {
                FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 1, 0, () =>
                {
                },
                (ec, em) =>
                {
                });
                PropInfo pInfo = new PropInfo();
                FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(_purchaseItem.id, out pInfo);
                int count = pInfo.count;
                if (count > 99)
                {
                    count = 99;
                }
                FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(_purchaseItem.id, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 1, count, () =>
                {
                    RefreshUi(_purchaseItem.id);
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
                },
                (ec, em) =>
                {
                });
            }
            else
            {
                FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 2, 0, () =>
                {
                },
                (ec, em) =>
                {
                });
                PropInfo pInfo = new PropInfo();
                FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(_purchaseItem.id, out pInfo);
                int count = pInfo.count;
                if (count > 99)
                {
                    count = 99;
                }
                FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(_purchaseItem.id, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 2, count, () =>
                {
                    RefreshUi(_purchaseItem.id);
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
                },
                (ec, em) =>
                {
                });
            }
        });
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(popoption);
    }
    /// <summary>
    /// 装备按钮调用事件
    /// </summary>
    public void EquipedBtnClick()
    {
        // Equips into the first empty slot, primary then secondary, with the count capped at 99
        // (for example, 120 becomes 99). When both slots are filled nothing is sent; replacing
        // goes through ChangeBtnclick.
        PropInfo pInfo = new PropInfo();
        FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(_purchaseItem.id, out pInfo);
        int count = pInfo.count;
        if (count > 99)
        {
            count = 99;
        }
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill == 0)
        {
            FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(_purchaseItem.id, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 1, count, () =>
             {
                 RefreshUi(_purchaseItem.id);
                 EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
             },
             (ec, em) =>
             {
             });
        }
        else if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill != 0 && FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill == 0)
        {
            FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(_purchaseItem.id, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 2, count, () =>
            {
                RefreshUi(_purchaseItem.id);
                EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
            },
            (ec, em) =>
            {
            });
        }
    }


    /// <summary>
    /// If the selected item already sits in a slot, that slot is re-sent with the current storage
    /// count, capped at 99. Otherwise EquipedBtnClick tries to place it in an empty slot.
    /// </summary>
    public void bayitemchangeinfo()
    {
        if (_purchaseItem.id == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill)
        {
            PropInfo pInfo = new PropInfo();
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(_purchaseItem.id, out pInfo);
            int count = pInfo.count;
            if (count > 99)
            {
                count = 99;
            }
            FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(_purchaseItem.id, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 1, count, () =>
            {
                
                RefreshUi(_purchaseItem.id);
                
                EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
            },
            (ec, em) =>
            {
            });
        }
        else if (_purchaseItem.id == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill)
        {
            PropInfo pInfo = new PropInfo();
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(_purchaseItem.id, out pInfo);
            int count = pInfo.count;
            if (count > 99)
            {
                count = 99;
            }
            FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(_purchaseItem.id, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, 2, count, () =>
           {
               RefreshUi(_purchaseItem.id);
               EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
           },
            (ec, em) =>
            {
            });
        }
        else
        {
            EquipedBtnClick();
        }
    }
    /// <summary>
    /// Handler for "EquipItemChangeInfo", which PopBuyProp sends first after a purchase.
    /// </summary>
    public object[] EquipItemChangeInfo(bool hasCallback, object[] options)
    {
        bayitemchangeinfo();
        return null;
    }
    /// <summary>
    /// Handler for "EquipPopPage_ClickItem"; re-shows the current item and notifies the widgets.
    /// </summary>
    private object[] EquipPopPage_ClickItem(bool hasCallback, object[] options)
    {
        RefreshUi(_purchaseItem.id);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
        return null;
    }

    /// <summary>
    /// While the ShowLanWei panel is active, it fills both slot displays with equipedCount and
    /// icon. A slot whose storage record is missing keeps its previous text and icon.
    /// </summary>
    public void ShowLanWeiBtn()
    {
        if (ShowLanWei.activeSelf)
        {  
                PropInfo pInfo1 = new PropInfo();
                FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill, out pInfo1);
                if (pInfo1 != null)
                {
                    EquipEdProppOneText.text = pInfo1.equipedCount.ToString();
                    Outset.PurchaseItem pItem = DAO<PurchaseItem>.GetById(pInfo1.id);
                     EquipEdPropOneIcon.sprite = ResUtil.GetItemBigIconById(pItem.icon);
                }
                PropInfo pInfo2 = new PropInfo();
                FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill, out pInfo2);
                if (pInfo2 != null)
                {
                    EquipEdProppTwoText.text = pInfo2.equipedCount.ToString();
                    Outset.PurchaseItem pItem = DAO<PurchaseItem>.GetById(pInfo2.id);
                    EquipEdPropTwoIcon.sprite = ResUtil.GetItemBigIconById(pItem.icon);
                }
        }
    }
    /// <summary>
    /// Storage is keyed by the entry's item1_id rather than its shop id. The name is wrapped in a
    /// rich-text colour tag. If no record exists, the count shows 0 and _itemId keeps its earlier
    /// value.
    /// </summary>
    public void RefreshDataUi()
    {
        if (_purchaseItem == null)
        {
            return;
        }
        if (Itemname == null || Function == null || ItemNum == null)
        {
            return;
        }
        if (FrameWork.Singleton<StorageManager>.Instance.consumableDict.ContainsKey(_purchaseItem.item1_id))
        {
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(_purchaseItem.item1_id, out _propindo);

            Itemname.text = "<color=#FF0000FF>" + Localization.Instance.GetText(_purchaseItem.name) + "</color>";
            Function.text = Localization.Instance.GetText(_purchaseItem.effectdesc);
            if (!isShow)
            {
                ItemNum.text = _propindo.count.ToString();
            }
            _itemId = _propindo.id;
        }
        else
        {
            Itemname.text = "<color=#FF0000FF>" + Localization.Instance.GetText(_purchaseItem.name) + "</color>";
            Function.text = Localization.Instance.GetText(_purchaseItem.effectdesc);
            ItemNum.text = 0.ToString();
        }
    }

    public void PopReplacePage()
    {
        // Opens ReplacePage with the storage id and the value 1.
        FrameWork.Singleton<PageManager>.Instance.PopPage("ReplacePage", _itemId, 1);
    }

    public void ShowBuyBtn()
    {
        if (_purchaseItem.price_type == 0)
        {
        }
    }
    /// <summary>
    /// The owned count is recorded before the request so that the callback can add the bought
    /// quantity to it.
    /// </summary>
    public void OnBuyBtnClick()
    {
        FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView(_purchaseItem);
        PropNmb = _propindo.count;

        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, _purchaseItem.price_type, (List<AwardData> awards) =>
        {
            BuyInCount = _buyingCount;
            a = PropNmb + BuyInCount;
            // After a click, the clicked item is refreshed; otherwise the id restored from
            // PlayerPrefs is refreshed.
            if (Click){
                RefreshUi(PropId);
            }else
            RefreshUi(lastselect);
            isShow = true;
        },
        (ec, em) =>
        {
        });
        // The quantity returns to 1 as soon as the request has been sent.
        number.text = 1.ToString();
        value = number.text;
        Value = Convert.ToInt32(value);
        _buyingCount = Value;
    }
    /// <summary>
    /// Releasing minus or plus ends the press and changes the buy quantity by one; it never goes
    /// below 1.
    /// </summary>
    public void OnClickMinus()
    {
        minus = false;
        MinuImage.transform.localScale = Vector3.one;
        if (_buyingCount > 1)
        {
            _buyingCount--;
        }
        number.text = _buyingCount.ToString();
    }
    public void OnClickPlus()
    {
        plus = false;
        PlusImage.transform.localScale = Vector3.one;
        _buyingCount++;
        number.text = _buyingCount.ToString();
    }
    /// <summary>
    /// Press handlers mark the button as held and shrink its icon to 0.8; the matching click
    /// handler restores scale 1.
    /// </summary>
    public void OnMinusPress()
    {
        minus = true;
        MinuImage.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }
    public void OnPlusPress()
    {
        plus = true;
        PlusImage.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }
    public void ShopPage()
    {
        // Opens StorePageLS with option 0; ShopJewelPage passes 1.
        FrameWork.Singleton<PageManager>.Instance.PopPage("StorePageLS",0);
    }
    public void ShopJewelPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("StorePageLS", 1);
    }

    /// <summary>
    /// Buys exactly one unit. If gold is short for a price_type 1 item, an Equip009 popup offers
    /// StorePageLS. Diamonds short for type 2 shows Equip010 instead. Both popups send no request;
    /// for example, price 500 with 400 gold only shows the popup.
    /// </summary>
    public void PopBuyProp()
    {
        if (_purchaseItem.price_type == 1 && FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold < _purchaseItem.price)
        {
            SimplePopPage.Options popoption = new SimplePopPage.Options();
            popoption.style = SimplePopPage.Style.OneBtn;
            popoption.title = string.Empty;
            popoption.content = Outset.Localization.Instance.GetText("Equip009");
            popoption.tipMBtn = Outset.Localization.Instance.GetText("Equip008");
            popoption.actionMBtn = new Action(() =>
            {
           
                FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS");
            });
            FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(popoption);
        }
        else if (_purchaseItem.price_type == 2 && FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < _purchaseItem.price)
        {
            SimplePopPage.Options popoption = new SimplePopPage.Options();
            popoption.style = SimplePopPage.Style.OneBtn;
            popoption.title = string.Empty;
            popoption.content = Outset.Localization.Instance.GetText("Equip010");
            popoption.tipMBtn = Outset.Localization.Instance.GetText("Equip008");
            popoption.actionMBtn = new Action(() =>
            {
               
                FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS");
            });
            FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(popoption);
        }
        else
        {
        // On success, three events are sent in order: first slot counts are re-sent, then the list
        // and texts refresh, then the current item is re-shown. After that, the gold or jewel
        // particles and the pay sound play.
        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, 1, false, _purchaseItem.price_type, 1f, (List<AwardData> awards) =>
        {
            EventDispatcher.SendEvent("EquipItemChangeInfo");
            PropInfo pInfo = new PropInfo();
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(_purchaseItem.item1_id, out pInfo);
            if(pInfo!=null)
            {
                
            }
            EventDispatcher.SendEvent("BuyItemChangeInfo");
            EventDispatcher.SendEvent("EquipPopPage_ClickItem");
            if (_purchaseItem.price_type == 1)
            {
                    Gold.gameObject.SetActive(true);
                    Gold.Play();
            }else
            {
                    Jewel.gameObject.SetActive(true);
                    Jewel.Play();

            }
            FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Pay_success, true);

        },
        (ec, em) =>
        {
        });

    }
    }

    public void PopEquipPage()
    {
        // Passes the whole current shop entry to EquipPopPage.
        FrameWork.Singleton<PageManager>.Instance.PopPage("EquipPopPage",_purchaseItem);
    }

    /// <summary>
    /// Hides the 3D prop display on exit; RefreshUi shows it again the next time an item is shown.
    /// </summary>
    protected override void OnExit()
    {
        Prop3D.gameObject.SetActive(false);
        base.OnExit();
    }
}
