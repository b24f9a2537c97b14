/*
 * Fills an award info popup from a Props record: the icon, the colour-tinted background and name,
 * the type line and the description. Refresh ignores null and keeps the last record shown.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

///界面 奖励
public class AwardFloatInfoWidget : WidgetBase
{
    public Image propIcon;
    public Image colorTriangle;
    public Image propColorBg;
    public Label awardName;
    public Label awardType;
    public Label awardDesc;

    private Props _awardInfo;

    public void Refresh(Props awardInfo)
    {
        if (awardInfo != null)
        {
            _awardInfo = awardInfo;
            RefreshUI();
        }
    }

    private void RefreshUI()
    {
        // Records of type 1 use icon_special instead of icon, and the second argument tells
        // ResUtil which of the two cases it is handling.
        propIcon.overrideSprite = ResUtil.GetPropIconByIconName(_awardInfo.type != 1 ? _awardInfo.icon : _awardInfo.icon_special, _awardInfo.type == 1);
        propIcon.SetNativeSize();

        propColorBg.color = ResUtil.GetColorByPropColor(_awardInfo.color);

        awardName.Key = _awardInfo.name;
        awardName.OriginalText.color = ResUtil.GetColorByPropColor(_awardInfo.color);

        awardType.Text = _awardInfo.tname != string.Empty ? Localization.Instance.GetText(_awardInfo.tname) : string.Empty;
        awardDesc.Key = _awardInfo.desc;
    }
}
