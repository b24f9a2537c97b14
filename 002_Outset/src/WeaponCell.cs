/*
 * Drives one cell in the weapon list. Init receives a PurchaseItem and an int index, and RefreshUi
 * then chooses the badge sprite, counts finished part upgrades and sets the owned flag. RefreshUi
 * calls flush, which calls IsPlayerUnlock, which calls flushnew, and together they set the name,
 * equip marker, lock and "new" badge. While the cell is enabled it listens for two events. A click
 * marks the weapon as seen in PlayerPrefs and broadcasts the weapon id, index and PurchaseItem.
 * The "new" badge depends on ID, the weaponDict key found in IsPlayerUnlock.
 */
using FrameWork;

using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Outset;
using System.Collections.Generic;
using FrameWork.Commercialization;

public class WeaponCell : MonoBehaviour
{
    PurchaseItem pi;
    public int WeaponId;
    int PurchaseId;
    public bool isSelect;
    public bool isLock;

    public Image Select;
    public Image weaponIcon;
    public Image Lock;
    public Image Equip;
    public Image New;
    public GameObject Have;       // 新模式中的表示现在是否有这个武器
    Props _props;
    int id;
    public bool IsEquip;
    public Text WeaponName;
    public Sprite VIP;
    public Sprite JewelSprite;
    public Sprite ShengDanSprite;
    public Sprite ChunjieSprite;
    public Image WeaponcellIcon;
    public GameObject VIPWeaponceEffect;
    public Text VIPWeaponText;//名字
    public Color VIPWeaponColor;
    public Color WeaponColor;
    public Text _ChapterShow;
    public GameObject[] _effect;
    public Image _bg;
    public Material _Blackorwhite;
    public GameObject GantanhaoObj;
    public Text Gantanhao;

    public Text RedNumber;
    int ID;
    public Text Leveluptim;

    bool IsBuy;

    string ppstring;
    void OnEnable()
    {
        EventDispatcher.RegEvent("Weaponmcell_RefashInfo", RefashInfo);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);
        if (pi!=null)
        {
            int count = 0;
            if (count > 0)
            {
                RedNumber.text = count.ToString();
                RedNumber.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                RedNumber.transform.parent.gameObject.SetActive(false);
            }

            RrefreshUpgrade();

        }
    }

    /// <summary>
    /// Handler for the upgrade-timer-complete event. It hides the RedNumber badge and re-runs
    /// RrefreshUpgrade, so the exclamation badge tracks the manager's current count.
    /// </summary>
    object[] RefashHavelevelUp(bool hasCallBack, object[] options)
    {
        int count = 0;
        if (count > 0)
        {
            RedNumber.text = count.ToString();
            RedNumber.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            RedNumber.transform.parent.gameObject.SetActive(false);
        }

        RrefreshUpgrade();

        return null;
    }

    /// <summary>
    /// Coroutine that waits 0.1 seconds, then activates the animator's GameObject.
    /// </summary>
    IEnumerator OpenAni(Animator ani)
    {
        yield return new WaitForSeconds(0.1f);
        ani.gameObject.SetActive(true);
    }


    // 初始化

    public void Init(params object[] options)
    {
        // options[0] must be a PurchaseItem and options[1] a boxed int. Other types throw
        // InvalidCastException.
        pi = (PurchaseItem)options[0];
        id = (int)options[1];
        PurchaseId = pi.id;
        WeaponId = pi.item1_id;
        RefreshUi();
        RefreshSelect();


    }

    //刷新选中状态

    public void RefreshSelect()
    {
        if (isSelect == false)
        {
            Select.gameObject.SetActive(false); ;
            return;
        }
        Select.gameObject.SetActive(true);

    }

    void RefreshUi()
    {
        // WeaponInfo is looked up with the purchase id, so both tables must use the same id for a
        // weapon.
        WeaponInfo wInfo = DAO<WeaponInfo>.GetById(pi.id);

        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(pi.item1_id);
        Sprite icon = ResUtil.GetPropIconByIconName(pi.icon + "UINew", true);

        // Badge choice in order: s_type 3 uses the VIP sprite and shows its child. Otherwise
        // price_type 2 uses the jewel sprite, and s_type 4 then overrides it. Weapon 103024
        // overrides all of these. If nothing matches, the sprite set on the prefab stays.
        if (wInfo.s_type == 3)//vip
        {
            WeaponcellIcon.sprite = VIP;
            WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(true);
            VIPWeaponText.color = VIPWeaponColor;
        }
        else
        {
            if (pi.price_type == 2)//宝石
            {
                WeaponcellIcon.sprite = JewelSprite;
                WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(false);
            }
            if (wInfo.s_type == 4)
            {
                WeaponcellIcon.sprite = ShengDanSprite;
                WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        if (WeaponId == 103024)
        {
            WeaponcellIcon.sprite = ChunjieSprite;
            WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(false);
        }


        int IsCanLevelUp = 0;
        for (int i = 0; i < FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.PartUpgradeItemList.Count; i++)
        {
            // A part belongs to this weapon when its id divided by 100 equals pi.id (for example,
            // 12345 / 100 = 123). Only parts whose remaining time is zero or less are counted.
            if (FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.PartUpgradeItemList[i].weaponPartInfo.id / 100 == pi.id && FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.PartUpgradeItemList[i].CureentTime() <= 0)
            {
                IsCanLevelUp = IsCanLevelUp + 1;
            }
        }

        if (IsCanLevelUp > 0)
        {
            RedNumber.text = IsCanLevelUp.ToString();
            RedNumber.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            RedNumber.transform.parent.gameObject.SetActive(false);
        }
        RrefreshUpgrade();

        if (FrameWork.Singleton<StorageManager>.Instance.weaponDict.ContainsKey(WeaponId)==true)
        {
            Have.SetActive(true);
        }
        else
        {
            Have.SetActive(false);
        }

        flush();
        _ChapterShow.text = string.Format(Localization.Instance.GetText("Equip033"),wInfo.chaptershow);
    }

    public void flush()
    {
        IsPlayerUnlock();

        // Looks up the storage key stored in ID, which is 0 until IsPlayerUnlock finds a match.
        int Blancenum = FrameWork.Singleton<StorageManager>.Instance.WeaponShowRedNum(ID);

        // Purchase items with unlock_type 3 show "???" instead of the localized name.
        if (pi.unlock_type != 3)
        {
            WeaponName.text = Localization.Instance.GetText(pi.name);
        }
        else
        {
            WeaponName.text = "???";
        }
        if (FrameWork.Singleton<StorageManager>.Instance.weaponDict.ContainsKey(WeaponId) == true)
        {
            Have.SetActive(true);
        }
        else
        {
            Have.SetActive(false);
        }

    }

    void IsPlayerUnlock()
    {
        // Matches entries by weaponInfo.id and stores the dictionary key in ID. If no entry
        // matches, ID keeps its previous value.
        foreach (KeyValuePair<int, WeaponData> weapon in FrameWork.Singleton<StorageManager>.Instance.weaponDict)
        {
            if (weapon.Value.weaponInfo.id == WeaponId)
            {
                ID = weapon.Key;
                New.gameObject.SetActive(false);
            }
            else
            {
                New.gameObject.SetActive(false);
            }
        }

        //检测是不是被装备
        WeaponData _weaponData = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
        // If nothing is equipped, a blank WeaponData with an empty WeaponInfo is used so the id
        // comparison below does not throw.
        if (_weaponData == null)
        {
            _weaponData = new WeaponData();
            _weaponData.weaponInfo = new WeaponInfo();
        }
        if (WeaponId == _weaponData.weaponInfo.id)
        {
            Equip.gameObject.SetActive(true);
        }
        else
        {
            Equip.gameObject.SetActive(false);
        }

        //检测是否已被购买
        IsBuy = false;
        foreach (KeyValuePair<int, WeaponData> w in FrameWork.Singleton<StorageManager>.Instance.weaponDict)
        {
            if (w.Value.weaponInfo.id == WeaponId)
            {
                IsBuy = true;
            }
        }
        //检测是否被已锁主动Lock
        PurchaseLock purlock = FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(PurchaseId);
        // Lock is hidden when the purchase reports islock or UnlockType 0. Otherwise it is shown
        // only for weapons not yet bought, and for bought weapons it is left as it was.
        if (purlock.islock == true || (int)purlock.UnlockType == 0)
        {
            Lock.gameObject.SetActive(false);
        }
        else
        {
            if (IsBuy == false)
            {
                Lock.gameObject.SetActive(true);
            }
        }


        flushnew();
    }

    /// <summary>
    /// For an owned weapon, the "new" badge is shown until WeaponIslooked returns true. For a
    /// weapon not owned, the badge is left unchanged here.
    /// </summary>
    public void flushnew()
    {
        //检测是否被买，被买过红点
        IsBuy = false;
        foreach (KeyValuePair<int, WeaponData> w in FrameWork.Singleton<StorageManager>.Instance.weaponDict)
        {
            if (w.Value.weaponInfo.id == WeaponId)
            {
                IsBuy = true;
            }
        }
        if (IsBuy == true)
        {
            if (WeaponIslooked())
            {
                New.gameObject.SetActive(false);
            }
            else
            {
                New.gameObject.SetActive(true);
            }
        }
    }

    public bool WeaponIslooked()
    {
        // The seen flag key is the storage key followed by "1", so ID 7 reads "71". A missing key
        // counts as not seen.
        ppstring = ID.ToString() + "1";
        int _bool = PlayerPrefs.GetInt(ppstring, 0);

        if (_bool == 0)
        {
             return false;
        }
        
        return true;
    }

    public void OnthisBtnClick()
    {
        // isLock is public and is not set in this class. While it is true, clicks are ignored.
        if (isLock == true)
            return;
        string _name = DAO<WeaponInfo>.GetById(WeaponId).prefab_name;
        // Marks the weapon as seen before broadcasting, so the next flushnew hides the badge.
        PlayerPrefs.SetInt(ID.ToString() + "1",1);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, WeaponId, id, pi);

        Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click, true, 1.0f, false);
    }

    /// <summary>
    /// Replays the click broadcast only for the selected cell, without marking the weapon seen or
    /// playing a sound.
    /// </summary>
    object[] RefashInfo(bool bl, params object[] obj)
    {
        if (isSelect == true)
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, WeaponId, id, pi);
        }
        return null;
    }

    /// <summary>
    /// Unregisters the same handlers OnEnable registers, so a disabled cell receives no events.
    /// </summary>
    void OnDisable()
    {
        EventDispatcher.UnRegEvent("Weaponmcell_RefashInfo", RefashInfo);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);
    }

    void RrefreshUpgrade()
    {

        // Shows Leveluptim and the exclamation badge with the count when the manager reports
        // pending upgrades for this weapon, and hides both otherwise.
        int count = FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUpForOneWeapon(WeaponId);
        if (count > 0)
        {
            Leveluptim.gameObject.SetActive(true);
            GantanhaoObj.SetActive(true);
            Gantanhao.text = count.ToString();

        }
        else
        {
            Leveluptim.gameObject.SetActive(false);
            GantanhaoObj.SetActive(false);
        }
    }
}
