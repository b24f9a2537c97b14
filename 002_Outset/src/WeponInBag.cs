/*
 * Renders one weapon cell in the weapon change list and reports clicks through EventDispatcher;
 * WidgetScrollRect reacts to the selection event by unmarking the previously selected cell.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using FrameWork;
using Outset;
public class WeponInBag : WidgetBase {

	public Image _qualty_fram;

	public Label _fire_value;

	public Label _weapon_name;

	public Image _gun_img;

	public Image _gun_type_img;

	public Label _Grad_value;

	public Label _weapon_lv;

	public Image _weapon_selected;

	private WeaponData _weapondata;

	private bool IsSelected;

	private Dictionary<string, object> weapon = new Dictionary<string, object> ();

	/// <summary>
	/// options must be the WeaponData, its database row dictionary and the selected flag, in that
	/// order; a wrong type throws at the cast.
	/// </summary>
	public override void Init(params object[] options)
	{
		_weapondata = (WeaponData)options [0];
		weapon = (Dictionary<string,object>)options [1];
		IsSelected = (bool)options [2];
		RefreshUI ();
	}

	void RefreshUI()
	{
		_fire_value.Text = "" + _weapondata.power.Desc(true);
		_weapon_lv.Text = "LV." + _weapondata.Level;
		_weapon_name.Key = _weapondata.name;
		_gun_img.overrideSprite = ResUtil.GetPropIconByIconName (_weapondata.propsCfg.icon, true, false);
		_gun_img.rectTransform.localScale = new Vector3 (0.8f, 0.8f, 1);
		_qualty_fram.color = ResUtil.GetWeaponColorByPropColor (_weapondata.appraise);
		_weapon_selected.gameObject.SetActive (IsSelected);
	}

	/// <summary>
	/// The info event is sent on every click, but the selection event only on the first click of an
	/// unselected cell, so repeat clicks do not trigger deselection again.
	/// </summary>
	public void WeaponChangeOKClick()
	{
		EventDispatcher.SendEvent (UIEventKeyDef.UI_ChangeWeapon_info, _weapondata,weapon);
		if (!IsSelected) {
			IsSelected = true;
			EventDispatcher.SendEvent (UIEventKeyDef.UI_CWE_WeaponSelected, weapon);
			RefreshUI ();
		}
	}
	public void CancleSelected()
	{
		IsSelected = false;
		_weapon_selected.gameObject.SetActive(IsSelected);
	}
}
