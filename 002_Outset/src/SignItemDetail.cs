/*
 * Shows a detail panel for one prop at an anchor's position, filling its icon, colour, name, type
 * and description from the prop's data.
 */
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class SignItemDetail : MonoBehaviour
{
	public Image                propIcon;
	public Image                colorTriangle;
	public Image                propColorBg;
	public Label                awardName;
	public Label                awardType;
	public Label                awardDesc;
	public Image                fragSign;
	private Outset.Props        _awardInfo;

	/// <summary>
	/// A null prop leaves the panel as it is. Otherwise the panel is shown and moved to the anchor
	/// before it is filled.
	/// </summary>
	public void Refresh(Outset.Props awardInfo, Transform anchor)
	{
		if (awardInfo == null)
			return;
		gameObject.SetActive(true);
		_awardInfo = awardInfo;
		transform.position = anchor.position;
		RefreshUI();
	}
	private void RefreshUI()
	{
		// Props of type 4 show fragSign, and other types hide it.
		if (_awardInfo.type == 4)
		{
			fragSign.enabled = true;
		}
		else
		{
			fragSign.enabled = false;
		}
		propIcon.overrideSprite = ResUtil.GetSmallPropIconByProp(_awardInfo);
		propColorBg.color = ResUtil.GetColorByPropColor(_awardInfo.color);
		awardName.Key = _awardInfo.name;
		// An empty tname gives an empty type text rather than a localisation lookup.
		awardType.Text = _awardInfo.tname != string.Empty ? Outset.Localization.Instance.GetText(_awardInfo.tname) : string.Empty;
		awardDesc.Key = _awardInfo.desc;
	}
	public void Close()
	{
		if (gameObject != null)
		{
			gameObject.SetActive(false);
		}
	}
}
