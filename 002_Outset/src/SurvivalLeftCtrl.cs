/*
 * Shows the three equipped skill items and the primary weapon icon on the left panel of the
 * survival page. RefreshUI looks up each skill id from the player's server data as a PurchaseItem
 * and then in StorageManager.consumableDict. It shows an item's stage object, with icon and
 * equipped count, only when that count is above zero, and shows its NoStage object otherwise.
 * RefreshWeapon follows the primary weapon through its weapon data and props to a purchase-item
 * icon. Hightlight lights one image by index. The handlers stay bound to EventDispatcher events
 * while the panel is enabled, and Start draws the skills and weapon once.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI;

public class SurvivalLeftCtrl : MonoBehaviour {

    public Image prop1;
    public Text propnum1;
    public GameObject stage1;
    public GameObject NoStage1;
    public Image prop2;
    public Text propnum2;
    public GameObject stage2;
    public GameObject NoStage2;
    public Image prop3;
    public Text propnum3;
    public GameObject stage3;
    public GameObject NoStage3;
    public Image[] Light;
    public Image WeaponSprite;

    /// <summary>
    /// Out targets for the consumableDict lookups; each one keeps the result of its last lookup
    /// between refreshes.
    /// </summary>
    private PropInfo PropInfo1 = new PropInfo();
    private PropInfo PropInfo2 = new PropInfo();
    private PropInfo PropInfo3 = new PropInfo();

    void Start ()
    {
        RefreshUI(false, null);
        RefreshWeapon(false, null);

    }

    void OnEnable()
    {
        EventDispatcher.RegEvent("SurvivalLeftCtrl", Hightlight);
        EventDispatcher.RegEvent("SurvivalLeftRefreshUI", RefreshUI);
        EventDispatcher.RegEvent("SurvivalLeftRefreshWeapon", RefreshWeapon);
    }

    private void OnDisable()
    {
        EventDispatcher.UnRegEvent("SurvivalLeftCtrl", Hightlight);
        EventDispatcher.UnRegEvent("SurvivalLeftRefreshUI", RefreshUI);
        EventDispatcher.UnRegEvent("SurvivalLeftRefreshWeapon", RefreshWeapon); 
    }

    // Update is called once per frame
    void Update () {

    }

    public object[] RefreshUI(bool hasCallback, object[] options)
    {
        // The three skill ids are resolved to PurchaseItem rows; a null row leaves its slot
        // showing the NoStage object.
        PurchaseItem pi1 = DAO<PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill);
        PurchaseItem pi2 = DAO<PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill);
        PurchaseItem pi3 = DAO<PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.tertiaryskill);
        if (pi3 != null)
        {
            // TryGetValue sets PropInfo3 to null when the item is not in consumableDict, so the
            // next line checks for null.
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi3.id, out PropInfo3);
            // An item that is held but has equipedCount 0 still counts as empty; for example,
            // PropInfo3.equipedCount of 0 shows NoStage3.
            if (PropInfo3 != null && PropInfo3.equipedCount > 0)
            {
                stage3.SetActive(true);
                NoStage3.SetActive(false);
                prop3.sprite = ResUtil.GetItemBigIconById(pi3.icon);
                propnum3.text = PropInfo3.equipedCount.ToString();
            }
            else
            {
                stage3.SetActive(false);
                NoStage3.SetActive(true);
            }

        }
        if (pi3 == null)
        {
            stage3.SetActive(false);
            NoStage3.SetActive(true);
        }

        // Slots 1 and 2 are handled by four blocks that cover every null combination of pi1 and
        // pi2, so exactly one of them runs.
        if (pi1 != null && pi2 != null)
        {
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi2.id, out PropInfo2);
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi1.id, out PropInfo1);
            if (PropInfo1 != null && PropInfo1.equipedCount > 0)
            {
                stage1.SetActive(true);
                NoStage1.SetActive(false);
                prop1.sprite = ResUtil.GetItemBigIconById(pi1.icon);
                propnum1.text = PropInfo1.equipedCount.ToString();
            }
            else
            {
                stage1.SetActive(false);
                NoStage1.SetActive(true);
            }

            if (PropInfo2 != null && PropInfo2.equipedCount > 0)
            {
                stage2.SetActive(true);
                NoStage2.SetActive(false);
                prop2.sprite = ResUtil.GetItemBigIconById(pi2.icon);
                propnum2.text = PropInfo2.equipedCount.ToString();
            }
            else
            {
                stage2.SetActive(false);
                NoStage2.SetActive(true);
            }

        }

        if (pi1 != null && pi2 == null)
        {
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi1.id, out PropInfo1);
            if (PropInfo1 != null && PropInfo1.equipedCount > 0)
            {
                stage1.SetActive(true);
                NoStage1.SetActive(false);
                prop1.sprite = ResUtil.GetItemBigIconById(pi1.icon);
                propnum1.text = PropInfo1.equipedCount.ToString();
            }
            else
            {
                stage1.SetActive(false);
                NoStage1.SetActive(true);
            }
            stage2.SetActive(false);
            NoStage2.SetActive(true);
        }

        if (pi1 == null && pi2 != null)
        {
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi2.id, out PropInfo2);
            if (PropInfo2 != null && PropInfo2.equipedCount > 0)
            {
                stage2.SetActive(true);
                NoStage2.SetActive(false);
                prop2.sprite = ResUtil.GetItemBigIconById(pi2.icon);
                propnum2.text = PropInfo2.equipedCount.ToString();
            }
            else
            {
                stage2.SetActive(false);
                NoStage2.SetActive(true);
            }
            stage1.SetActive(false);
            NoStage1.SetActive(true);
        }

        if (pi1 == null && pi2 == null)
        {
            stage1.SetActive(false);
            stage2.SetActive(false);
            NoStage1.SetActive(true);
            NoStage2.SetActive(true);
        }

        return null;
    }
    object[] RefreshWeapon(bool hasCallback, object[] options) {
        // Lookup chain: primary weapon id to WeaponData, its weaponInfo id to Props, the Props id
        // to PurchaseItem, and that row's icon name to the sprite.
        WeaponData wd = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
        Props p = FrameWork.Singleton<StorageManager>.Instance.GetProps(wd.weaponInfo.id);
        PurchaseItem pi1 = DAO<PurchaseItem>.GetById(p.id);
        WeaponSprite.sprite = ResUtil.GetPropIconByIconName(pi1.icon, true);
        return null;
    }

    object[] Hightlight(bool hasCallback, object[] options)
    {
        // options[0] selects the light to turn on. For example, 2 with three lights enables only
        // Light[2]. The -1 that StageWeaponPage sends on close matches no index and turns every
        // light off.
        for (int i = 0; i < Light.Length; i++)
        {
            if ((int)options[0] == i)
            {
                Light[i].enabled = true;
            }
            else
            {
                Light[i].enabled = false;
            }
        }
        return null;
    }
}
