/*
 * Shows one secondary weapon cell. Init stores the weapon data and selection flag, and RefreshUI
 * fills in power, level, name, icons, quality colour and the selection mark. A confirm click
 * always announces the weapon change. If the cell was not yet selected, it also broadcasts itself
 * so the list can clear the previous cell's mark.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using DG.Tweening;

public class SubWeaponInBag : WidgetBase {
       

    public Image s_qualty_fram;
    public Label s_fire_value;
    public Label s_weapon_name;
    public Image s_gun_img;

    public Image s_gun_type_img;

    public Label s_Grad_value;
    public Label s_weapon_lv;
    public Image s_weapon_selected;

    WeaponSkillData weaponskill;

    bool IsSelected;

    SubWeaponInBag subweib;
    public override void Init(params object[] options)
    {
        weaponskill = (WeaponSkillData)options[0];
        IsSelected = (bool)options[1];  
        subweib = this;

        RefreshUI();
    }
    private void RefreshUI()
    {
        s_fire_value.Text = "" + weaponskill.power.Desc(true);
        s_weapon_lv.Text = "LV." + weaponskill.Level;
        s_weapon_name.Key = weaponskill.weaponInfo.name;     
        
        s_gun_img.overrideSprite = ResUtil.GetWeaponSmallIconById(weaponskill.weaponInfo.id);
        s_gun_img.rectTransform.localScale = new Vector3(0.7f, 0.7f, 1);

        s_qualty_fram.color = ResUtil.GetWeaponColorByPropColor(weaponskill.appraise);
        s_weapon_selected.gameObject.SetActive(IsSelected);

        s_gun_type_img.overrideSprite = ResUtil.GetWeaponPropIconByWeaponSubType(weaponskill, false);
        // Native size is taken before the 0.6 scale, so the type icon ends up at 60 percent of its
        // sprite size.
        s_gun_type_img.SetNativeSize();
        s_gun_type_img.rectTransform.localScale = new Vector3(0.6f, 0.6f, 1);
        
        
    }

    /*
     * 配装界面，切换之后
     * */
    public void WeaponChangeOKClick()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_CWE_ChangeSecondWeapon,weaponskill);
        if (!IsSelected)
        { 
            IsSelected = true;
            EventDispatcher.SendEvent(UIEventKeyDef.UI_CWE_SubWeaponSelected, subweib); 
            RefreshUI();
        }
    }

    /// <summary>
    /// Only hides the selection mark; the rest of the cell is not repainted.
    /// </summary>
    public void subCancleSelected()
    {
        IsSelected = false;
        s_weapon_selected.gameObject.SetActive(IsSelected);
    }
}
