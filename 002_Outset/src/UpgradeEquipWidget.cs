using UnityEngine;

using Outset;
using UnityEngine.UI;

/// <summary>
/// A role equipment slot that shows the upgrade level of one equipment type and opens
/// EquipmentUpgradePage when clicked. It refreshes on Start and on every UI_MRP_Refresh event. The
/// level is read only for the Player role type; every other type shows level 0.
/// </summary>
public class UpgradeEquipWidget : MonoBehaviour
{
    [SerializeField]
    Label _lvLabel;

    [SerializeField]
    RoleType _ownedRoleType;

    [SerializeField]
    EquipmentType _upgradeEquipType;

    [SerializeField]
    Image _canUpgradeSign;

    int _roleId;

    void Awake()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    object[] OnRefresh(bool hasCallback, object[] options)
    {
        RefreshUI();
        return null;
    }

    void Start()
    {
        RefreshUI();
    }

    /// <summary>
    /// Sets the role id passed to the upgrade page. Until it is called, the id stays 0.
    /// </summary>
    public void Init(int roleId)
    {
        _roleId = roleId;
    }

    public void BtnClicked()
    {
        // The equipment type is passed as a zero-based index, so an enum value of 1 becomes 0. The
        // page also receives the role type and role id.
        FrameWork.Singleton<PageManager>.Instance.PopPage("EquipmentUpgradePage", (int)_upgradeEquipType - 1, _ownedRoleType, _roleId);
    }

    void RefreshUI()
    {
        int lv = 0;
        if (_ownedRoleType == RoleType.Player)
        {
            // The equips array is indexed in the same zero-based way as the page index above.
            lv = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.equips[(int)_upgradeEquipType - 1];
        }
        _lvLabel.Text = Localization.Instance.GetText("info004") + " " + lv;
    }
}
