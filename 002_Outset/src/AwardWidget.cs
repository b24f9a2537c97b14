/*
 * Shows one award entry. Init takes an AwardData, fetches its prop from StorageManager and its rev
 * record by the rev id, then sets the icon, background colour, name and count.
 */
using UnityEngine;
using Outset;
using UnityEngine.UI;

public class AwardWidget : WidgetBase
{
    public Image triangle;
    public Image icon;
    public Image propBg;
    public Label countLabel;
    public Label propName;
    
    AwardData _awardData;
    Props _propInfo;
    PropsRev _propRev;

    public override void Init(params object[] options)
    {
        // options[0] must be an AwardData.
        _awardData = (AwardData)options[0];
        RefreshData();
        RefreshUI();
    }

    void RefreshData()
    {
        _propInfo = FrameWork.Singleton<StorageManager>.Instance.GetProps(_awardData.id);
        _propRev = DAO<PropsRev>.GetById(_awardData.rev);
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    void RefreshUI()
    {
        // When the prop lookup returns null, the widget keeps whatever it showed before.
        if (_propInfo == null)
            return;

        //背景颜色与装备颜色相关, 其他物品按物品颜色显示
        bool isEquip = _propInfo.type == 1 || _propInfo.type == 12;
        // Types 1 and 12 count as equipment. Their colour follows the rev record's appraise value
        // and they use the special icon. All other props use their own colour and the plain icon.
        int colorIndex = isEquip ? WeaponData.GetWeaponColorWithStarLv(_propRev.appraise) : _propInfo.color;
        Color color = ResUtil.GetColorByPropColor(colorIndex);
        propBg.color = isEquip ? ResUtil.GetWeaponColorByPropColor(_propRev.appraise) : color;
        icon.overrideSprite = isEquip ? ResUtil.GetPropIconByIconName(_propInfo.icon_special,true,false) : ResUtil.GetPropIconByIconName(_propInfo.icon, false, false);
        propName.Key = _propInfo.name;
        propName.OriginalText.color = color;
        countLabel.Text = string.Empty + _awardData.count;
    }
}
