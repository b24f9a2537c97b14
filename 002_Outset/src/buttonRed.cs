/*
 * Forwards a background-button click: sends UI_WeaponBg with the stored weapon and row every time,
 * and UI_ChangeWeaponBg only the first time.
 */
using UnityEngine;
using System.Collections.Generic;
using FrameWork;
using Outset;

public class buttonRed : WidgetBase {

	private WeaponData _ImgRed;
	private bool IsSele;

    private Dictionary<string,object> wea = new Dictionary<string,object>();

    public void WeaponBg()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponBg,_ImgRed,wea);
        if(!IsSele)
        {
            IsSele = true;
            EventDispatcher.SendEvent(UIEventKeyDef.UI_ChangeWeaponBg,wea);
        }
    }
}
