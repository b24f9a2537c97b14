/*
 * Drives the upgrade page for the five parts of one owned weapon. Init takes either a weapon id
 * plus a StageLevel, which picks the part to show, or a part id, weapon-data id and click number;
 * it then builds the 3D model and calls RefreshUI. RefreshUI runs FlushInfo, which loads the
 * selected part's next-level record into partinfo and fills in cost, level and stat comparisons,
 * before the timer widgets that read partinfo. OnUpgradeBtn checks the balance, sends the upgrade
 * request, and refreshes in its callback, through LevelIpReafashInfo for instant upgrades. Events
 * registered in OnEnable feed Refresh, RefreshRed and PlayParticle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LitJson;
using Outset;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class WeaponPartInfoPage : PageBase
{
    /// <summary>
    /// Declared but not read anywhere on this page.
    /// </summary>
    private List<PurchaseItem> pitem = new List<PurchaseItem>();
    public Text LvNum;
    private wpPartShow wpshow;

    public WeaponSystemPro[] WeaponPro;

    public Image MoneyImage;
    public Image JewelImage;
    public Text MoneyText;
    public Text JewelText;
    public GameObject NoTopLevel;
    /// <summary>
    /// Selected part, 1 to 5; it indexes props.widgets directly and HightLight as PartId - 1.
    /// </summary>
    private int PartId   = 0;
    private WeaponData _weaponData;
    /// <summary>
    /// Key into StorageManager's weapon data, not the weapon's info id.
    /// </summary>
    private int WeaponDateID = 0;
    /// <summary>
    /// Part levels at or above this count as maxed; FlushInfo and Close compare the stored widget
    /// level against it.
    /// </summary>
    private int MaxLv    = 5;
    /// <summary>
    /// Static, so the last clicked slot and weapon survive after this page instance closes; -1
    /// means nothing selected yet.
    /// </summary>
    public static int ClickNumber = -1;
    public static int ClickID     = -1;

    public GameObject weaponItemPrefabs;

    private int Count = 0;

    public List<Text> Leveluptext = new List<Text>();

    public Image[] partred;

    private int wid = 0;

    public Player3DShow playershow;

    public Text[] PartLVText;
    public Text PartLv;

    private List<Outset.Attribute> li = new List<Outset.Attribute>();

    public GameObject AddPower;//代表加符号
    public Transform TextParent;

    public Image[] LevelIcon;
    public Color HaveLevel;
    public Color NoLevel;

    public Text _PartName;

    public Text[] _partNames;

    public Text _CurPower;
    public Text _UpPower;

    public Text _WeaponName;

    public Transform Jiaobiao;

    public float canshu;

    /// <summary>
    /// Cost mode of the last upgrade request (0 gold, 1 gem, 2 gold topped up with gems), set by
    /// OnUpgradeBtn and read by PlayParticle; -1 until the first request.
    /// </summary>
    private int type = -1;

    /// <summary>
    /// Only shown by FlushInfo when the next level has a nonzero upgrade time.
    /// </summary>
    public Text[] leveuptexts;//表示部件强化时间文本
    public GameObject[] LeveupTilp;//强化时间UI

    public Image[] icon;
    public Color iconcolor;
    public Text[] NextLeveTime;

    public WeaponPartInfoPage()
    {
    }

    /// <summary>
    /// With two options the first is a weapon id and the second a StageLevel, which may be null.
    /// With any other count, three ints are expected: part id, weapon-data id and click number.
    /// Base init, refresh and model animation run only after _weaponData and PartId are set,
    /// because RefreshUI indexes both.
    /// </summary>
    public override void Init(params object[] options)
    {
        bool flag = false;
        // Clears the shown part so PlayShowAni below starts from no highlighted part.
        playershow.wpnow = wpPartShow.None;
        // The attribute table is reloaded on every open; FlushInfo reads it by fixed index, so it
        // must hold at least ten entries.
        li = DAO<Outset.Attribute>.GetAllInfos("Attribute");

        bool isCalcWeaponInfo = true;
        if (options.Length == 2)
        {
            int weaponid = (int)options[0];
            WeaponData wd = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(weaponid);
            StageLevel sl = (StageLevel)options[1];
            // A stage target makes CalcMoney recommend the part whose next level reaches the
            // stage's fire requirement. Without one, CalcPartid picks a part with a finished
            // timer, and the weapon-info event at the end is not sent.
            if (sl != null)
            {
                PartId = CalcMoney(wd, sl);
            }
            else
            {
                PartId = CalcPartid(weaponid);
                isCalcWeaponInfo = false;
            }
            _weaponData   = wd;
            WeaponDateID  = weaponid;
            _3dShow(wd.weaponInfo.id);
            // These fixed info ids set flag, which is passed to playershow.StopRote; the two paths
            // check different id sets.
            if (wd.weaponInfo.id == 102522)
            {
                flag = true;
            }
        }
        else
        {
            PartId        = (int) options[0];
            WeaponDateID  = (int) options[1];
            ClickNumber   = (int) options[2];
            ClickID       = WeaponDateID;
            _weaponData   = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(WeaponDateID);
            _3dShow(_weaponData.weaponInfo.id);
            if (_weaponData.weaponInfo.id == 102522 || _weaponData.weaponInfo.id == 103522)
            {
                flag = true;
            }

            // Only this path re-initialises the stat rows with the weapon-data id; the two-option
            // path leaves them as they were.
            for (int i = 0; i < WeaponPro.Length; i++)
            {
                WeaponPro[i].init(WeaponDateID);
            }
        }

        base.Init(options);
        playershow.StopRote(flag);
        RefreshUI();
        PlayShowAni();
        if (isCalcWeaponInfo)
        {
            // Sent after RefreshUI so listeners see this page's ClickNumber and weapon-data id,
            // which are already set.
            EventDispatcher.SendEvent("WeaponSystem_CalcWeaponinfo", WeaponDateID, ClickNumber);
        }
        playershow.ChangeCameraFov(65, -0.3f);
        //强化时间
        if (FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked() > 1)
        {
            for (int i = 0; i < LeveupTilp.Length; i++)
            {
                LeveupTilp[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < LeveupTilp.Length; i++)
            {
                LeveupTilp[i].SetActive(true);
            }
        }
        
    }


    /// <summary>
    /// Scans the timed-upgrade list for an entry whose part id divided by 100 equals the argument
    /// and whose remaining time is zero or less, and returns that entry's part type. The first
    /// match wins. With no match, or an empty list, it falls back to part 1.
    /// </summary>
    public int CalcPartid(int _Calcid)
    {
        int __partid = 1;
        for (int i = 0; i < FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.PartUpgradeItemList.Count; i++)
        {
            if (FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.PartUpgradeItemList[i].weaponPartInfo.id / 100 == _Calcid
                && FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.PartUpgradeItemList[i].CureentTime() <= 0)

            {
                __partid = FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.PartUpgradeItemList[i].weaponPartInfo.type;
                break;
            }
        }

        return __partid;
    }

    /// <summary>
    /// Undoes OnEnable's subscriptions and resets the camera FOV to 50 from the 65 set in Init.
    /// TextPower._text is a shared list of floating power labels that belong to this page, so it is
    /// emptied before the model is destroyed.
    /// </summary>
    public override void TweenExit()
    {
        playershow.ChangeCameraFov(50);
        EventDispatcher.UnRegEvent("WeaponPartInfo_PlayParticle", PlayParticle);
        EventDispatcher.UnRegEvent("WeaponPartInfo_Refresh", Refresh);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show,Refresh);
        playershow.Deletemodel();
        TextPower._text.Clear();
        base.TweenExit();
    }

    public void RefreshLV()
    {
    }

    /// <summary>
    /// FlushInfo must run first: it sets partinfo, which IsHaveMsLevelupPart and the upgrade-time
    /// labels below read. HightLight[PartId - 1] assumes PartId is 1 to 5 and the array holds at
    /// least PartId entries.
    /// </summary>
    public void RefreshUI()
    {
        FlushInfo();
        RefreshLV();

        if (HightLight != null)
        {
            for (int i = 0; i < HightLight.Length; i++)
            {
                HightLight[i].SetActive(false);
            }
        }
        if (HightLight != null)
        {
            HightLight[PartId - 1].SetActive(true);
        }
        IsHaveMsLevelupPart();

        for (int i = 0; i < NextLeveTime.Length; i++)
        {
            // The localized format gets whole minutes; the division truncates, so a record with
            // time 150 shows 2.
            NextLeveTime[i].text = string.Format(Localization.Instance.GetText("Weapon038"), (int)(partinfo.time / 60));
        }
        // Checks all five part slots for a running or finished timed upgrade. Each record id is
        // weaponInfoId * 100 + part * 10 + level, with the level digit taken from the selected
        // part. The manager is keyed by id / 10, which drops that digit. With info id 1025, slot 3
        // and level 2, partInfoId is 102532 and the key is 10253.
        for (int i = 1; i < 6; i++)
        {
            int partInfoId = _weaponData.weaponInfo.id * 100 + i * 10 + _weaponData.props.widgets[PartId];
            WeaponPartInfo partInfo = DAO<WeaponPartInfo>.GetById(partInfoId);
            PartUpgradeItem item = FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.GetInfo(partInfoId / 10);
            if (item != null)
            {
                // Processing shows an in-progress label; TimeEnd shows a claim label plus the red
                // dot; every other state, or no timer entry, clears both.
                if (item.upgradeState == UpgradeState.Processing)
                {
                    Leveluptext[i - 1].text = Localization.Instance.GetText("Member30");
                    partred[i - 1].enabled = false;
                }
                else if (item.upgradeState == UpgradeState.TimeEnd)
                {
                    Leveluptext[i - 1].text = Localization.Instance.GetText("Weapon037");
                    partred[i - 1].enabled = true;
                }
                else
                {
                    Leveluptext[i - 1].text = string.Empty;
                    partred[i - 1].enabled  = false;
                }
            }
            else
            {
                Leveluptext[i - 1].text = string.Empty;
                partred[i - 1].enabled  = false;
            }
        }
    }
    //显示人物身上部件的
    public void PlayShowAni()
    {
        // The part id is cast straight to the wpPartShow enum, so the enum's values must line up
        // with part numbers 1 to 5.
        playershow.WeaponShowPart((wpPartShow)PartId);
    }

    /// <summary>
    /// Places the model slightly back on Z, then loads it. Once loading finishes, the callback
    /// switches off auto-rotation on the RotateRoot under the scene object "Player3D", so the model
    /// stays still while parts are shown.
    /// </summary>
    public void _3dShow(int id)
    {
        playershow.RefeshWeaponModel(new Vector3(0, 0, -0.23f), Vector3.zero);
        playershow.RefreshWeapon(id, delegate
        {
            GameObject go = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").gameObject;
            ItemAutoRotate r = go.GetComponent<ItemAutoRotate>();
            r._beRotate = false;
        });
    }

    public void Select()
    {
    }

    /// <summary>
    /// Stores in wid the storage key of the owned weapon with the same info id; if several match,
    /// the last one enumerated wins.
    /// </summary>
    public void FlushPartRed()
    {
        foreach (KeyValuePair<int, WeaponData> item in FrameWork.Singleton<StorageManager>.Instance.weaponDict)
        {
            if (item.Value.weaponInfo.id == _weaponData.weaponInfo.id)
            {
                wid = item.Key;
            }
        }
    }

    /// <summary>
    /// Runs on every activation, so subscriptions pair with the unregister calls in TweenExit.
    /// MoneyText's current colour is saved as the normal colour that FlushInfo and RefreshRed go
    /// back to after marking a shortfall red. The buy buttons are re-enabled in case a previous
    /// session left them locked mid-request.
    /// </summary>
    private void OnEnable()
    {
        // Requests a full-screen ad with placement key "16" each time the page is enabled.
        Adunion4Unity.Instance.ShowFullScreenAd("16");
        EventDispatcher.RegEvent("WeaponPartInfo_PlayParticle", PlayParticle);
        EventDispatcher.RegEvent("WeaponPartInfo_Refresh", Refresh);
        EventDispatcher.RegEvent("WeaponPartInfo_RefreshRed", RefreshRed);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, Refresh);
        textcolor = MoneyText.color;
        if (BuyBtn != null)
        {
            for (int k = 0; k < BuyBtn.Length; k++)
            {
                BuyBtn[k].interactable = true;
            }
        }
    }

    private void Start()
    {
    }

    private void Update()
    {		
    }
    private Color textcolor;
    private int id;
    /// <summary>
    /// Extra levels added on top of the stored widget level when FlushInfo decides whether the part
    /// is maxed; LevelIpReafashInfo resets it to 0.
    /// </summary>
    private int levelup;
    /// <summary>
    /// Next-level record while the part can still be upgraded, or the current-level record once it
    /// is maxed; null until the first FlushInfo.
    /// </summary>
    private WeaponPartInfo partinfo;
    public GameObject _CoinAndDim;
    public Text NewCoin;
    public Text NewDim;
    public GameObject LookVideoUpLevel;
    public GameObject[] HightLight;
    public Button[] BuyBtn;
    public Text ChangePower;
    private int UpValue;
    public GameObject[] objs;
    public ParticleSystem Gold;
    public ParticleSystem Jewel;
    public ParticleSystem GoldParticleSystem;
    public ParticleSystem JewelParticleSystem;
    public Transform LVPos;
    public Transform[] PartLvPos;

    /// <summary>
    /// Reloads the weapon data on each call, so levels changed by the server are picked up. id is
    /// built from the current widget level, and id + 1 is the next-level record, which holds the
    /// cost and timer. Example: info id 1025, part 2, level 3 gives id 102523, and the lookup uses
    /// 102524.
    /// </summary>
    private void FlushInfo()
    {
        _weaponData = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(WeaponDateID);

        id = _weaponData.weaponInfo.id * 100 + PartId * 10 + _weaponData.props.widgets[PartId];

        if (_weaponData.props.widgets[PartId] + levelup < MaxLv)
        {
            NoTopLevel.gameObject.SetActive(true);
            ChangePower.text = "+" + _weaponData.CalcPartUpPower(_weaponData, PartId);
            ChangePower.color = Color.green;
            partinfo = DAO<WeaponPartInfo>.GetById(id + 1);
            // The next-level record's Level minus one is shown, which is the part's current level.
            LvNum.text = "LV" + (partinfo.Level - 1);
            if (partinfo.cost_type == 1)
            {
                MoneyText.transform.parent.parent.gameObject.SetActive(true);
                JewelText.transform.parent.parent.gameObject.SetActive(false);
                MoneyText.text = partinfo.cost_gold.ToString();
                MoneyText.color = textcolor;
                _CoinAndDim.SetActive(false);
                // When gold is short, the panel switches to a gold-plus-gem offer. The gem price
                // is the gold cost divided by a per-gem rate, rounded up; the rate comes from
                // MaxChapterAwardInt starting at 100. With a cost of 250 and a rate of 100, the
                // price is ceil(2.5) = 3 gems. The result is stored in needjewelvalue for the
                // cost-mode 2 check and request.
                if (partinfo.cost_gold > FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold)
                {
                    int needcoin = partinfo.cost_gold;
                    int needjewel = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond;
                    int unlockChapterCoinNumber = 100;
                    unlockChapterCoinNumber = StaticVoidCtrl.MaxChapterAwardInt(unlockChapterCoinNumber);
                    int showneedjewel = Mathf.CeilToInt((float)needcoin / unlockChapterCoinNumber);
                    JewelText.transform.parent.parent.gameObject.SetActive(false);
                    MoneyText.transform.parent.parent.gameObject.SetActive(false);
                    _CoinAndDim.SetActive(true);
                    NewCoin.text = needcoin.ToString();
                    NewDim.text = showneedjewel.ToString();
                    needjewelvalue = showneedjewel;
                }
            }
            else
            {
                // Gem-priced levels have no gold-plus-gem offer; a shortfall only turns the price
                // red.
                _CoinAndDim.SetActive(false);
                MoneyText.transform.parent.parent.gameObject.SetActive(false);
                JewelText.transform.parent.parent.gameObject.SetActive(true);
                JewelText.text = partinfo.cost_gem.ToString();
                JewelText.color = textcolor;
                if (partinfo.cost_gem > FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond)
                    JewelText.color = Color.red;
            }
            MoneyImage.gameObject.SetActive(true);
            JewelImage.gameObject.SetActive(true);
            if (partinfo.time != 0)
            {
                for (int i = 0; i < leveuptexts.Length; i++)
                {
                    leveuptexts[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < leveuptexts.Length; i++)
                {
                    leveuptexts[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Maxed part: partinfo becomes the current-level record so the timer lookups in
            // RefreshUI still have an id. Cost UI and stat-row texts are hidden.
            WeaponPartInfo wt = DAO<WeaponPartInfo>.GetById(id);
            partinfo = wt;
            LvNum.text = "MAX";

            NoTopLevel.SetActive(false);
            _weaponData = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(WeaponDateID);
            Sprite es = ResUtil.GetEquipIcon(wt.icon);
            ChangePower.text = string.Empty;
            for (int i = 0; i < WeaponPro.Length; i++)
            {
                WeaponPro[i].textclose();
            }
            _CoinAndDim.SetActive(false);
            MoneyImage.gameObject.SetActive(false);
            JewelImage.gameObject.SetActive(false);
        }
        float max_num = 0;
        float color   = 0;
        float old   = 0;
        float newer = 0;

        _WeaponName.text = Localization.Instance.GetText(DAO<PurchaseItem>.GetById(_weaponData.weaponInfo.id).name);

        // Each stat row's Number picks an entry of the attribute table and a property code; the
        // two don't always match. For example, row 5 uses table entry 5 with property 8, and row 8
        // uses entry 8 with property 5. old is the current value and newer the value after
        // upgrading PartId; both are passed with the table's max and colour for the bar.
        for (int i = 0; i < WeaponPro.Length; i++)
        {
            int Number = WeaponPro[i].Number;
            Outset.Attribute li_;
            switch (Number)
            {
                case 0://武器攻击力
                    li_   = li[1];
                    max_num = li_.max_num;
                    color   = li_.color;

                    old   = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 1);
                    newer = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 1, PartId);
                    WeaponPro[i].changepro(old, newer, max_num, color, li_, _weaponData.weaponInfo.fire);
                    break;
                case 1://暴击
                    li_ = li[2];
                    max_num = li_.max_num;
                    color = li_.color;

                    old = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 2);
                    newer = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 2, PartId);
                    WeaponPro[i].changepro(old, newer, max_num, color, li_, _weaponData.weaponInfo.fire);
                    break;
                case 2://射速
                    li_ = li[7];
                    max_num = li_.max_num;
                    color = li_.color;

                    old = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 7);
                    newer = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 7, PartId);
                    WeaponPro[i].changepro(old, newer, max_num, color, li_, _weaponData.weaponInfo.fire);
                    break;
                case 3://装弹
                    li_ = li[3];
                    max_num = li_.max_num;
                    color = li_.color;

                    old = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 3);
                    newer = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 3, PartId);
                    WeaponPro[i].changepro(old, newer, max_num, color, li_, _weaponData.weaponInfo.fire);
                    break;
                case 4://冷却
                    li_ = li[4];
                    max_num = li_.max_num;
                    color = li_.color;

                    old = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 4);
                    newer = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 4, PartId);
                    WeaponPro[i].changepro(old, newer, max_num, color, li_, _weaponData.weaponInfo.fire);
                    break;
                case 5://BUFF
                    li_ = li[5];
                    max_num = li_.max_num;
                    color = li_.color;

                    old = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 8);
                    newer = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 8, PartId);
                    WeaponPro[i].changepro(old, newer, max_num, color, li_, _weaponData.weaponInfo.fire);
                    break;
                case 6://DPS
                    li_ = li[9];
                    max_num = li_.max_num;
                    color = li_.color;

                    old = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 9);
                    newer = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 9, PartId);
                    WeaponPro[i].changepro(old, newer, max_num, color, li_, _weaponData.weaponInfo.fire);
                    break;
                case 7:
                    li_ = li[6];
                    max_num = li_.max_num;
                    color = li_.color;

                    old = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 6);
                    newer = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 6, PartId);
                    WeaponPro[i].changepro(old, newer, max_num, color, li_, _weaponData.weaponInfo.fire);
                    break;
                case 8:
                    li_ = li[Number];
                    max_num = li_.max_num;
                    color = li_.color;

                    old = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 5);
                    newer = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 5, PartId);
                    WeaponPro[i].changepro(old, newer, max_num, color, li_, _weaponData.weaponInfo.fire);
                    break;
                case 9:
                    // Row 9 shows total power: current power against current plus the part's
                    // upgrade gain, scaled to the weapon's max power. There is no attribute entry,
                    // and the colour argument is 1.
                    int upgradePower = _weaponData.CalcPartUpPower(_weaponData, PartId);
                    old         = _weaponData.power.Value;
                    newer       = old + upgradePower;
                    max_num     = _weaponData.GetWeaponMaxPower(_weaponData.weaponInfo);
                    WeaponPro[i].changepro(old, newer, max_num, 1, null, _weaponData.weaponInfo.fire);
                    break;
            }
        }
        FlushPartRed();
    }

    /// <summary>
    /// Recommends which part to upgrade for a stage. The first pass asks whether any part's
    /// next-level fire_growth, added to current power, reaches sl.fire. If one does, the smallest
    /// such growth wins; otherwise the largest growth among all parts wins. Ties prefer gold-priced
    /// parts and the cheapest gold cost, then go by type. Example: power 900, target 1000, growths
    /// 50, 120, 150; parts with 120 and 150 qualify and 120 is chosen. The part digit is recovered
    /// as id % 100 / 10.
    /// </summary>
    public int CalcMoney(WeaponData WD, StageLevel sl)
    {
        int partid = 0;
        bool flag  = false;
        for (int i = 1; i <= 5; i++)
        {
            // Next-level record id for part i; a null lookup means that part has no further level
            // and is skipped.
            int id = WD.weaponInfo.id * 100 + i * 10 + WD.props.widgets[i] + 1;
            WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetById(id);
            if (wpi == null)
            {
                continue;
            }
            else
            {
                if (WD.power.Value + wpi.fire_growth >= sl.fire)
                {
                    flag = true;
                    break;
                }
            }
        }


        // Here at least one part qualified, so power and power_ are not empty and power_[0] below
        // exists.
        if (flag)
        {
            List<WeaponPartInfo> power = new List<WeaponPartInfo>();
            int minpower = Int32.MaxValue;
            int growth = 0;
            for (int i = 1; i <= 5; i++)
            {
                int id = WD.weaponInfo.id * 100 + i * 10 + WD.props.widgets[i] + 1;
                WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetById(id);
                if (wpi == null)
                {
                    continue;
                }
                else
                {
                    growth = wpi.fire_growth;
                    if (WD.power.Value + wpi.fire_growth >= sl.fire)
                    {
                        power.Add(wpi);
                        if (growth <= minpower)
                        {
                            minpower = growth;
                        }
                    }

                }

            }

            List<WeaponPartInfo> power_ = power.FindAll(p => p.fire_growth == minpower);
            if (power_.Count > 1)
            {

                // Gold-priced candidates are preferred over gem-priced ones when growth is tied.
                List<WeaponPartInfo> money = power_.FindAll(p => p.cost_type == 1);
                if (money.Count > 0)
                {
                    if (money.Count > 1)
                    {
                        int minmoney = Int32.MaxValue;
                        int time = 0;
                        for (int i = 0; i < money.Count; i++)
                        {
                            time = money[i].cost_gold;
                            if (time <= minmoney)
                            {
                                minmoney = time;
                            }
                        }
                        int q = 0;
                        for (int a = 0; a < money.Count; a++)
                        {
                            if (money[a].cost_gold == minmoney)
                            {
                                q++;
                            }
                        }
                        // Several candidates share the lowest gold cost, so the choice goes on to
                        // their type field. minmoney is reused here to hold that comparison value.
                        if (q > 1)
                        {
                            List<WeaponPartInfo> jewel = money.FindAll(p => p.cost_gold == minmoney);
                            for (int i = 0; i < jewel.Count; i++)
                            {
                                time = jewel[i].type;
                                if (time <= minmoney)
                                {
                                    minmoney = time;
                                }
                            }
                            int id = jewel.Find(p => p.type == minmoney).id;
                            partid = id % 100 / 10;
                        }
                        else
                        {
                            int id = money.Find(p => p.cost_gold == minmoney).id;
                            partid = id % 100 / 10;
                        }

                    }
                    else
                    {
                        int id = money[0].id;
                        partid = id % 100 / 10;
                    }
                }
                else
                {
                    // No tied candidate costs gold, so the tie is settled by gem cost; the first
                    // entry found at the lowest gem cost supplies the part.
                    List<WeaponPartInfo> jewel = power_.FindAll(p => p.cost_type == 2);
                    if (jewel.Count > 1)
                    {
                        int minmoney = Int32.MaxValue;
                        int time = 0;
                        for (int i = 0; i < jewel.Count; i++)
                        {
                            time = jewel[i].cost_gem;
                            if (time <= minmoney)
                            {
                                minmoney = time;
                            }
                        }
                        int q = 0;
                        for (int a = 0; a < money.Count; a++)
                        {
                            if (money[a].cost_gem == minmoney)
                            {
                                q++;
                            }
                        }
                        if (q > 1)
                        {
                            List<WeaponPartInfo> jewel_10 = money.FindAll(p => p.cost_gem == minmoney);
                            for (int i = 0; i < jewel_10.Count; i++)
                            {
                                time = money[i].type;
                                if (time <= minmoney)
                                {
                                    minmoney = time;
                                }
                            }
                            int id = jewel_10.Find(p => p.type == minmoney).id;
                            partid = id % 100 / 10;
                        }
                        else
                        {
                            int id = jewel.Find(p => p.cost_gem == minmoney).id;
                            partid = id % 100 / 10;
                        }
                    }
                    else
                    {
                        int id = jewel[0].id;
                        partid = id % 100 / 10;
                    }
                }
            }
            else
            {
                int id = power_[0].id;
                partid = id % 100 / 10;
            }
            return partid;

        }
        else
        {
            // No single upgrade reaches the target, so the part with the largest growth is
            // recommended, with the same tie-break rules.
            List<WeaponPartInfo> power = new List<WeaponPartInfo>();
            int maxpower = Int32.MinValue;
            int growth = 0;
            for (int i = 1; i <= 5; i++)
            {
                int id = WD.weaponInfo.id * 100 + i * 10 + WD.props.widgets[i] + 1;
                WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetById(id);
                if (wpi == null)
                {
                    continue;
                }
                else
                {
                    growth = wpi.fire_growth;
                    power.Add(wpi);
                    if (growth >= maxpower)
                    {
                        maxpower = growth;
                    }
                }

            }

            List<WeaponPartInfo> power_ = power.FindAll(p => p.fire_growth == maxpower);
            if (power_.Count > 1)
            {

                List<WeaponPartInfo> money = power_.FindAll(p => p.cost_type == 1);
                if (money.Count > 0)
                {
                    if (money.Count > 1)
                    {
                        int minmoney = Int32.MaxValue;
                        int time = 0;
                        for (int i = 0; i < money.Count; i++)
                        {
                            time = money[i].cost_gold;
                            if (time <= minmoney)
                            {
                                minmoney = time;
                            }
                        }
                        int q = 0;
                        for (int a = 0; a < money.Count; a++)
                        {
                            if (money[a].cost_gold == minmoney)
                            {
                                q++;
                            }
                        }
                        if (q > 1)
                        {
                            List<WeaponPartInfo> jewel = money.FindAll(p => p.cost_gold == minmoney);
                            for (int i = 0; i < jewel.Count; i++)
                            {
                                time = jewel[i].type;
                                if (time <= minmoney)
                                {
                                    minmoney = time;
                                }
                            }
                            int id = jewel.Find(p => p.type == minmoney).id;
                            partid = id % 100 / 10;
                        }
                        else
                        {
                            int id = money.Find(p => p.cost_gold == minmoney).id;
                            partid = id % 100 / 10;
                        }

                    }
                    else
                    {
                        int id = money[0].id;
                        partid = id % 100 / 10;
                    }
                }
                else
                {
                    List<WeaponPartInfo> jewel = power_.FindAll(p => p.cost_type == 2);
                    if (jewel.Count > 1)
                    {
                        int minmoney = Int32.MaxValue;
                        int time = 0;
                        for (int i = 0; i < jewel.Count; i++)
                        {
                            time = jewel[i].cost_gem;
                            if (time <= minmoney)
                            {
                                minmoney = time;
                            }
                        }
                        int q = 0;
                        for (int a = 0; a < money.Count; a++)
                        {
                            if (money[a].cost_gem == minmoney)
                            {
                                q++;
                            }
                        }
                        if (q > 1)
                        {
                            List<WeaponPartInfo> jewel_10 = money.FindAll(p => p.cost_gem == minmoney);
                            for (int i = 0; i < jewel_10.Count; i++)
                            {
                                time = money[i].type;
                                if (time <= minmoney)
                                {
                                    minmoney = time;
                                }
                            }
                            int id = jewel_10.Find(p => p.type == minmoney).id;
                            partid = id % 100 / 10;
                        }
                        else
                        {
                            int id = jewel.Find(p => p.cost_gem == minmoney).id;
                            partid = id % 100 / 10;
                        }
                    }
                    else
                    {
                        int id = jewel[0].id;
                        partid = id % 100 / 10;
                    }
                }
            }
            else if (power_.Count > 0)
            {
                int id = power_[0].id;
                partid = id % 100 / 10;
            }
            return partid;
        }
    }

    public void backbtn()
    {
        FrameWork.Singleton<PageManager>.Instance.Back();
    }

    /// <summary>
    /// i is the cost mode of the pressed button: 0 gold, 1 gems, 2 gold topped up with
    /// needjewelvalue gems. A shortfall opens a popup instead of sending a request. The id field
    /// from the last FlushInfo must be current, since id + 1 is the record charged.
    /// </summary>
    public void OnUpgradeBtn(int i)
    {
        WeaponPartInfo wt = DAO<WeaponPartInfo>.GetById(id + 1);
        string s = string.Concat(new string[]
                {
                    string.Empty,
                    _weaponData.weaponInfo.id.ToString(),
                    PartId.ToString(),
                    0 + "",
                    _weaponData.props.widgets[PartId].ToString()
                });
        if ((i == 0 && wt.cost_gold > FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold))
        {
            int needcoin = (wt.cost_gold - FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold);
            // The video offer appears only if the missing gold is at most 1500 per unlocked
            // chapter (chapter 3 allows 4500), an ad is loaded, and the coin-shortage ad type is
            // within its limit. Otherwise a store-only popup is shown.
            if (FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked()*1500 >= needcoin
				&& FrameWork.Singleton<AdvertisingManager>.Instance.IsLoadedAdvertisiment() &&
				 FrameWork.Singleton<AdvertisingManager>.Instance.IsLimitAndRefreshCD(AdvertisementType.CoinNotEnough))
            {
                SimplePopPage.Options op = new SimplePopPage.Options();
                op.style = SimplePopPage.Style.HaveIcon;
                op.title = string.Empty;
                op.content = Localization.Instance.GetText("Equip009");
                op.tipLBtn = Localization.Instance.GetText("Equip008");
                op.Icon    = ResUtil.GetEquipIcon("icon_gold");
                op.AddCoinNum = "+" + needcoin.ToString();
                op.actionLBtn = delegate ()
                {
                    FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 0);
                };
                op.actionVideoBtn = delegate ()
                {
                    PlayVideo(needcoin);
                };
                FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(op);
            }
            else
            {
                SimplePopPage.Options op = new SimplePopPage.Options();
                op.style = SimplePopPage.Style.OneBtn;
                op.title = string.Empty;
                op.content = Localization.Instance.GetText("Equip009");
                op.tipMBtn = Localization.Instance.GetText("Equip008");
                op.actionMBtn = delegate ()
                {
                    FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 0);
                };
                FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(op);
            }
        }
        else if (i == 1 && wt.cost_gem > FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond)
        {
            SimplePopPage.Options op = new SimplePopPage.Options();
            op.style = SimplePopPage.Style.OneBtn;
            op.title = string.Empty;
            op.content = Localization.Instance.GetText("Equip010");
            op.tipMBtn = Localization.Instance.GetText("Equip008");
            op.actionMBtn = delegate ()
            {
                FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 1);
            };
            FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(op);
        }
        else if(i == 2 && needjewelvalue>FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond)
        {
            SimplePopPage.Options op = new SimplePopPage.Options();
            op.style = SimplePopPage.Style.OneBtn;
            op.title = string.Empty;
            op.content = Localization.Instance.GetText("Equip010");
            op.tipMBtn = Localization.Instance.GetText("Equip008");
            op.actionMBtn = delegate ()
            {
                FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 1);
            };
            FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(op);
        }
        else
        {
            // Buttons stay locked until the server answers, so the same level cannot be bought
            // twice. The timed path unlocks them in its callback; the instant path unlocks them at
            // the end of AnimatorUP.
            if (BuyBtn != null)
            {
                for (int k = 0; k < BuyBtn.Length; k++)
                {
                    BuyBtn[k].interactable = false;
                }
            }
            // Stored for PlayParticle, which can fire from an event after this method returns.
            type = i;
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            dictionary.Add("id", _weaponData.props.id.ToString());
            dictionary.Add("part", PartId.ToString());
            dictionary.Add("CostType", i.ToString());
            dictionary.Add("NeedJewel", needjewelvalue.ToString());
            // A nonzero time means the server starts a timed upgrade; the page only refreshes so
            // RefreshUI can show the timer. Zero means an instant level-up with the full
            // animation.
            if (partinfo.time != 0)
            {
                // The delayed-upgrade sub-tutorial starts the first time a timed upgrade is
                // bought, once the main tutorial phase is past 7.
                if (!FrameWork.Singleton<SubTutorialManager>.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade) &&
                    (int)GlobalMiscData.TutorialPhase > 7)
                {
                    FrameWork.Singleton<SubTutorialManager>.Instance.InitSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade, delegate
                    {

                    });
                }
                WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(dictionary, delegate (JsonData data)
                {
                    RefreshUI();
                    if (BuyBtn != null)
                    {
                        for (int k = 0; k < BuyBtn.Length; k++)
                        {
                            BuyBtn[k].interactable = true;
                        }
                    }
                    // Gem requests (mode 1) play the gem effect; modes 0 and 2 play the gold
                    // effect.
                    if(i==1)
                    { 
                        Jewel.gameObject.SetActive(true);
                        Jewel.Play();
                        JewelParticleSystem.Play();
                    }
                    else
                    {
                        Gold.gameObject.SetActive(true);
                        Gold.Play();
                        GoldParticleSystem.Play();
                    }
                });
            }
            else
            {
                WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(dictionary, delegate (JsonData data)
                {
                    LevelIpReafashInfo();
                    if (i == 1)
                    {
                        Jewel.gameObject.SetActive(true);
                        Jewel.Play();
                        JewelParticleSystem.Play();
                    }
                    else
                    {
                        Gold.gameObject.SetActive(true);
                        Gold.Play();
                        GoldParticleSystem.Play();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Asks the server to finish the selected part's running timed upgrade at once. It then plays
    /// the instant level-up sequence and hides the timer panel.
    /// </summary>
    public void NowLevelUp()
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        dictionary.Add("id", _weaponData.props.id.ToString());
        dictionary.Add("part", PartId.ToString());
        WeaponComponentUpgradeService.Instance.WeaponComponentUpgradeCompletet(dictionary, delegate (JsonData data)
        {
            LevelIpReafashInfo();
            _TimeLevelUp.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Shows the power gain as a floating label, then refreshes data and replays the weapon upgrade
    /// animation. ChangePower.text, for example "+35", is read before RefreshUI rewrites it and
    /// parsed as a float. A hidden label in the shared TextPower list is reused if one exists.
    /// Otherwise a new one is created under TextParent at local x 300 with zero scale and added to
    /// the list.
    /// </summary>
    public void LevelIpReafashInfo()
    {
        string powerText = ChangePower.text;
        bool needNew = true;
        for (int i = 0; i < TextPower._text.Count; i++)
        {
            if (!TextPower._text[i].gameObject.activeSelf)
            {
                needNew = false;
                TextPower._text[i].Open(Convert.ToSingle(powerText));
                break;
            }
        }
        if (needNew)
        {
            GameObject go = Instantiate(AddPower);
            go.transform.SetParent(TextParent);
            go.transform.localPosition = new Vector3(300, 0, 0);
            go.transform.localScale = Vector3.zero;
            TextPower._text.Add(go.GetComponent<TextPower>());
            go.GetComponent<TextPower>().Init(Convert.ToSingle(powerText));
        }
        levelup = 0;
        // Stat rows are re-initialised before RefreshUI so they compare against the new level.
        for (int i = 0; i < WeaponPro.Length; i++)
        {
            WeaponPro[i].init(WeaponDateID);
        }
        RefreshUI();
        // Hidden first so AnimatorUP can switch it on again and restart its effect.
        GunUpAni.SetActive(false);
        playershow.RefreshWeapon(_weaponData.weaponInfo.id, delegate
        {
            // Stopped before starting so a second quick upgrade doesn't leave two copies running.
            StopCoroutine("AnimatorUP");
            StartCoroutine("AnimatorUP");
            FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Weapon_Upgrade, true, 1f, false);
        }, PartId);
    }

    /// <summary>
    /// Looks up the timer entry for partinfo (id / 10 drops the level digit) and shows the timer
    /// panel only if one exists. While time remains, or the time has ended but the upgrade is not
    /// marked completed, the objs group is hidden so it cannot be used.
    /// </summary>
    public void IsHaveMsLevelupPart()
    {
        _TimeLevelUp.gameObject.SetActive(false);
        PartUpgradeItem item = FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.GetInfo(partinfo.id / 10);
        if (item != null)
        {
            _TimeLevelUp.gameObject.SetActive(true);
            _TimeLevelUp.Reafash(item);
            if (item.CureentTime() > 0 || item.upgradeState == UpgradeState.TimeEnd)
            {
                if (item.upgradeState != UpgradeState.CompletedUpgrade)
                {
                    for (int i = 0; i < objs.Length; i++)
                    {
                        objs[i].SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays a rewarded video with placement key "30". Its callback grants the missing gold through
    /// the advertising manager, then retries the gold upgrade with mode 0, which now passes the
    /// balance check.
    /// </summary>
    public void PlayVideo(int needcoin)
    {
        Debug.Log("WeaponPartInfoPage(PlayVideo)");
        Adunion4Unity.Instance.ShowVideoAd("30");
        AdVedioCallBack.Instance.SetCallback(delegate ()
        {
            FrameWork.Singleton<AdvertisingManager>.Instance.CoinNotEnoughVideoAdvertisiment(needcoin, delegate (AddMoney money)
            {
                OnUpgradeBtn(0);
            });
        });
    }

    public GameObject GunUpAni;
    /// <summary>
    /// A short delay lets the reloaded model settle before the effect is shown. After WaitTime the
    /// part info is recalculated, the part view and camera are restored, and any wait view is
    /// closed. The buy buttons are unlocked last.
    /// </summary>
    private IEnumerator AnimatorUP()
    {
        yield return new WaitForSeconds(0.01f);
        GunUpAni.SetActive(true);
        playershow.ModelDoudong();
        yield return new WaitForSeconds(WaitTime);
        if (_weaponData != null)
        {
            _weaponData.weaponDataPartInfo.GetWeaponPartInfo(_weaponData);
            PlayShowAni();
            playershow.ChangeCameraFov(65, -0.3f);
        }
        if (FrameWork.Singleton<HudManager>.Instance.IsWaitViewOpen())
        {
            FrameWork.Singleton<HudManager>.Instance.HideWaitView();
        }

        if (BuyBtn != null)
        {
            for (int i = 0; i < BuyBtn.Length; i++)
            {
                BuyBtn[i].interactable = true;
            }
        }
        yield break;
    }

    public float WaitTime = 0.5f;
    public float Moveinfotime = 0.5f;

    //这个是弹特别界面的
    public void partinfobtn(int lv)
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("PartInfoPage", _weaponData, PartId, _weaponData.props.widgets[PartId] + lv);
    }

    /// <summary>
    /// 跳转到充值界面
    /// </summary>
    public void ShopPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("StorePageLS", 0);
    }
    /// <summary>
    /// 跳转到钻石充值界面
    /// </summary>
    public void ShopJewelPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("StorePageLS", 1);
    }
    /// <summary>
    /// Switches to another part; RefreshUI re-highlights the new slot, so PartId must be 1 to 5.
    /// </summary>
    public void ChangePartInfo(int partid)
    {
        if (HightLight != null)
        {
            for (int i = 0; i < HightLight.Length; i++)
                HightLight[i].SetActive(false);
        }
        PartId = partid;
        ClickID = WeaponDateID;
        RefreshUI();
        PlayShowAni();
    }

    public Image[] curimage;
    public Text MaxText;
    /// <summary>
    /// Event handler. Jiggles the weapon's Weaponparent with short DOTween moves to random points
    /// within 0.1 units, ending at local (0, 0, -0.3), then plays a currency effect chosen by the
    /// last cost mode.
    /// </summary>
    private object[] PlayParticle(bool hasCallback, object[] options)
    {
        Transform tf = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot/Weaponparent");
        tf.DOLocalMove(UnityEngine.Random.insideUnitSphere * 0.1f,0.05f).OnComplete(
            delegate
            {
                tf.DOLocalMove(UnityEngine.Random.insideUnitSphere * 0.1f, 0.05f);
            })
            .OnComplete(delegate
            {
                tf.DOLocalMove(UnityEngine.Random.insideUnitSphere * 0.1f, 0.05f).OnComplete(
                delegate
                {
                    tf.DOLocalMove(new Vector3(0, 0, -0.3f), 0.05f);
                });
            });
        if (type == 0)
        {
            Jewel.gameObject.SetActive(true);
            Jewel.Play();
            JewelParticleSystem.Play();
        }
        else
        {
            Gold.gameObject.SetActive(true);
            Gold.Play();
            GoldParticleSystem.Play();
        }
        return null;
    }

    /// <summary>
    /// Gem price of the gold-plus-gem offer; only FlushInfo writes it, on a gold shortfall.
    /// </summary>
    int needjewelvalue;
    public TimeLevelUp _TimeLevelUp;

    private object[] Refresh(bool hasCallback, object[] options)
    {
        RefreshUI();
        return null;
    }

    /// <summary>
    /// Event handler that recolours only the price. The null checks cover events arriving before
    /// the first FlushInfo or after the text is gone. The colour is reset first, so a price that
    /// became affordable goes back to normal.
    /// </summary>
    private object[] RefreshRed(bool hasCallback, object[] options)
    {
        if (partinfo == null)
            return null;
		if(MoneyText==null)
		{
			return null;
		}
        MoneyText.color = textcolor;
        if (partinfo.cost_type == 1)
        {
            if (partinfo.cost_gold > FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold)
                MoneyText.color = Color.red;
        }
        else if (partinfo.cost_type == 2)
        {
            if (partinfo.cost_gem > FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond)
                MoneyText.color = Color.red;
        }
        return null;
    }

    /// <summary>
    /// Before leaving with an unmaxed part, the shortfall for its next level is passed to a
    /// purchase prompt. If the prompt reports that it handled the exit, the page stays open;
    /// otherwise it goes back. No prompt is checked when the player can already afford the upgrade.
    /// </summary>
    public override void Close()
    {
        bool buy = false;
        if (_weaponData.props.widgets[PartId] < MaxLv)
        {
            int _needpay = 0;
            WeaponPartInfo wt = DAO<WeaponPartInfo>.GetById(id + 1);
            if (wt.cost_type == 1)
            {
                if (wt.cost_gold > FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold)
                {
                    _needpay = wt.cost_gold - FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold;

                    buy = FrameWork.Singleton<PushgitManager>.Instance.OnQuitpartUpGradeMoney(_needpay);
                }
            }
            else
            {

                if (wt.cost_gem > FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond)
                {
                    _needpay = wt.cost_gem - FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond;
                    buy = FrameWork.Singleton<PushgitManager>.Instance.OnQuitpartUpGradeDimond(_needpay);
                }
            }
        }
        if (buy)
        {
            return;
        }
        else
        {
            FrameWork.Singleton<PageManager>.Instance.Back();
        }
    }

    public void InfoClose()
    {
    }

    public void InfoOpen()
    {
    }

}
