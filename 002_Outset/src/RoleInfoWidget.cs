/*
 * A role information panel with two tabs, base info and detail info. The buttons swap their
 * highlight sprites and show one content object while hiding the other. Both tabs read from the
 * UserRoleManager singleton's userRoleInfo. They are filled in on Start and refilled on each
 * UI_MRP_Refresh event, which is subscribed in Awake and unsubscribed in OnDestroy. Start opens on
 * the base tab.
 */
using UnityEngine;

using Outset;
using UnityEngine.UI;

/// <summary>
/// 角色基本信息面板
/// </summary>
public class RoleInfoWidget : MonoBehaviour
{
    [SerializeField]
    Sprite _baseInfoBtnNormal;
    [SerializeField]
    Sprite _baseInfoBtnLight;
    [SerializeField]
    Sprite _detailInfoBtnNormal;
    [SerializeField]
    Sprite _detailInfoBtnLight;

    [SerializeField]
    Button _baseInfoBtn;
    [SerializeField]
    Button _detailInfoBtn;

    [SerializeField]
    [Header("----- For Base Info -----")]
    GameObject _baseInfo;
    [SerializeField]
    Label _battlePowerLabel;
    [SerializeField]
    Label _lvLabel;
    [SerializeField]
    Label _lvExpLabel;
    [SerializeField]
    Outset.ProgressBar _lvProgress;
    [SerializeField]
    Label _rankLabel;
    [SerializeField]
    Label _rankExpLabel;
    [SerializeField]
    Label _danLabel;
    [SerializeField]
    Label _danExpLabel;

    public Image _rankIconImg;

    [SerializeField]
    [Header("----- For Detail Info -----")]
    GameObject _detailInfo;
    [SerializeField]
    Label _introLabel;
    [SerializeField]
    Label _hpLabel;
    [SerializeField]
    Label _defenseLabel;
    [SerializeField]
    Label _critLabel;
    [SerializeField]
    Label _reloadSpeedLabel;
    [SerializeField]
    Label _porpCDLabel;
    [SerializeField]
    Label _moveSpeedLabel;
    [SerializeField]
    Label _gearPowerLabel;

    void Awake()
    {
        // Shares UI_MRP_Refresh with the role page and equipment widgets, so one dispatch
        // refreshes all of them.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MRP_Refresh, OnRefresh);
    }

    /// <summary>
    /// Refreshes both tabs, even the hidden one, so switching tabs never shows stale values.
    /// </summary>
    object[] OnRefresh(bool hasCallback, object[] options)
    {
        UpdateBaseInfo();
        UpdateDetailInfo();

        return null;
    }


    void Start ()
    {
        UpdateBaseInfo();
        UpdateDetailInfo();
        // Called directly, not through a button, to put the tabs into their starting state.
        BaseInfoBtnClicked();
    }

    /// <summary>
    /// 基本信息按钮
    /// </summary>
    public void BaseInfoBtnClicked()
    {
        _baseInfoBtn.image.overrideSprite = _baseInfoBtnLight;
        _detailInfoBtn.image.overrideSprite = _detailInfoBtnNormal;
        _baseInfo.SetActive(true);
        _detailInfo.SetActive(false);
    }

    /// <summary>
    /// 详细信息按钮
    /// </summary>
    public void DetailInfoBtnClicked()
    {
        _detailInfoBtn.image.overrideSprite = _detailInfoBtnLight;
        _baseInfoBtn.image.overrideSprite = _baseInfoBtnNormal;
        _detailInfo.SetActive(true);
        _baseInfo.SetActive(false);
    }

    void UpdateBaseInfo()
    {
        UserRoleInfo info = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;

        // The battle power is cast to int, which truncates any fraction, for example 1234.9 shows
        // as 1234.
        _battlePowerLabel.Text = Localization.Instance.GetText("info001") + "  <color=red>" + (int)info.roleAttr.battlePower + "</color>";

        _lvLabel.Text = Localization.Instance.GetText("info004") + " " + info.srvData.lv;
        // Progress is measured against the experience required for the next level. At level 5 with
        // 300 exp, where level 6 needs 1200, the label reads "300 / 1200" and the bar is set to
        // 0.25. The float casts prevent integer division, which would give 0.
        int needExp = UserRoleInfo.GetNeedExpByLv(info.srvData.lv + 1);
        _lvExpLabel.Text = info.srvData.exp + " / " + needExp;
        _lvProgress.SetProgress((float)info.srvData.exp / (float)needExp);

        _rankLabel.Text = info.srvData.rankData.RankName;
        _danLabel.Text = info.srvData.rankData.PvpRankName;
        _rankExpLabel.Text = info.srvData.rankData.DescRankLv();
        _danExpLabel.Text = info.srvData.rankData.DescPvpRankLv();
    }

    /// <summary>
    /// Percentage and float values are formatted through ConvertUtil. Move speed is first combined
    /// with the speed factor by the role info.
    /// </summary>
    void UpdateDetailInfo()
    {
        UserRoleInfo info = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;

        // Adding string.Empty turns the number into its string form.
        _hpLabel.Text = info.roleAttr.maxHp + string.Empty;
        _defenseLabel.Text = info.roleAttr.defense + string.Empty;
        _critLabel.Text = ConvertUtil.ConvertPercentStringMultiply100(info.roleAttr.critRate, false);
        _reloadSpeedLabel.Text = ConvertUtil.ConvertPercentStringMultiply100(info.roleAttr.reloadSpeedFactor, false);
        _porpCDLabel.Text = ConvertUtil.ConvertPercentStringMultiply100(info.roleAttr.propCdFactor, false);
        _moveSpeedLabel.Text = ConvertUtil.ConvertFloatString(info.GetMoveSpeedWithSpeedFactor(info.roleAttr.moveSpeedFactor), false);
        _gearPowerLabel.Text = info.roleAttr.propStrength.ToString();
    }
}
