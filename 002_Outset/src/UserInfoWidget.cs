/*
 * Fills the player summary panel (level, name, battle power, fire, level progress, icon and VIP
 * badge) from the role info held by the UserRoleManager singleton. It draws once on Start.
 * OnDisable marks it dirty, so it redraws on the first LateUpdate after the object is enabled
 * again. Clicking opens the detail page.
 */
using UnityEngine;
using FrameWork;

public class UserInfoWidget : MonoBehaviour {

    [SerializeField]
    private UnityEngine.UI.Button _HeadBtn;
    [SerializeField]
    private UnityEngine.UI.Text _lvLabel;
    [SerializeField]
    private UnityEngine.UI.Text _nameLabel;
    [SerializeField]
    private UnityEngine.UI.Text _battlePowerLabel;
    [SerializeField]
    private UnityEngine.UI.Text _fireLabel;
    [SerializeField]
    private Outset.ProgressBar _lvProgress;
    [SerializeField]
    private PlayerIconWidget _playerIcon;
	public UnityEngine.UI.Image _vipBg;
	public Label _lbVip;

	// Use this for initialization
    void Start () {
        ShowUI();
	}

    public void OnClicked()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("DetailInfoPage", 0);
    }
	
    private bool _isDirty;
    void OnDisable()
    {
        _isDirty = true;
    }

    void LateUpdate()
    {
        if (_isDirty)
        {
            _isDirty = false;
            ShowUI();
        }
    }

    private void ShowUI()
    {
        UserRoleInfo roleInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
        _lvLabel.text = Outset.Localization.Instance.GetText("info004") + " " + roleInfo.srvData.lv;
        _nameLabel.text = roleInfo.srvData.name;
        // Concatenating with an empty string turns the number into its text.
        _battlePowerLabel.text = string.Empty + roleInfo.roleAttr.battlePower;
        _fireLabel.text = string.Empty + roleInfo.GetRoleFire();

        _lvProgress.SetProgress(roleInfo.GetLvProgress());
        _playerIcon.Refresh(roleInfo.srvData.icon, -1);

		// The VIP badge is optional; when either field is unassigned, the badge is left untouched.
		// A vip value of 0 or below hides it, and a value above 0 is formatted into the charge008
		// text.
		if(_vipBg != null && _lbVip != null)
		{
			if(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.vip > 0)
			{
				_vipBg.gameObject.SetActive(true);
				_lbVip.Text = string.Format(Outset.Localization.Instance.GetText("charge008"), FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.vip);
			}
			else
			{
				_vipBg.gameObject.SetActive(false);
			}
		}

    }
}
