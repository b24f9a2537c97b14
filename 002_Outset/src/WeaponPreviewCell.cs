/*
 * A table cell showing one WeaponData. Refresh stores options[0], and RefreshUI fills in the
 * rating, power, level, name key, weapon icon and type sign from that data.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 武器分解预览界面 显示武器的cell
/// </summary>
public class WeaponPreviewCell : UITableCell
{
    public Text rate;                    //评级
    public Label fire;                   //火力
    public Label lv;                     //等级
    public Label name;                   //名称
    public Image sign;                   //Icon
    public Image icon;                   //武器图片
    public Image colorBg;                //颜色背景

    private WeaponData _weaponData;


    #region Impl UITableCell

    public override void Init()
    {
        base.Init();
    }

    public override void Refresh(params object[] options)
    {
        base.Refresh(options);
        // options[0] must be a WeaponData or null; a null value makes RefreshUI return early, so
        // the cell keeps its previous contents.
        _weaponData = (WeaponData)options[0];

        RefreshData();
        RefreshUI();
    }

    #endregion

    #region Private Methods
    private void RefreshData()
    {

    }

    private void RefreshUI()
    {
        if (_weaponData == null)
        {
            return;
        }
        rate.text = _weaponData.appraise;
        // The localized label is tinted green and followed by a space and the power value.
        fire.Text = "<color=#0bda66>" + Localization.Instance.GetText("info017") + "</color> " + _weaponData.power.Value;
        lv.Text = Localization.Instance.GetText("info004") + " " + _weaponData.props.lv;
        name.Key =  _weaponData.name;
        icon.sprite = ResUtil.GetPropIconByIconName(_weaponData.propsCfg.icon);
        sign.sprite = ResUtil.GetWeaponTypeSign(_weaponData.weaponInfo.type);
    }

    #endregion
}
