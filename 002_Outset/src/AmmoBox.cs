/*
 * Gives the owner's master weapon effectively unlimited ammo while the skill runs, then puts the
 * old counts back. DoCast plays the medic sound for the local player and, if the owner is alive,
 * calls AddAmmo. AddAmmo saves the current and total ammo of the master weapon, and of the second
 * weapon if there is one. It then sets the master weapon to 999/999 with ammo reduction off.
 * OnFinish writes the saved counts back and refreshes the UI, so it relies on DoCast having run
 * first in the same cycle.
 */
using ACT;
using UnityEngine;
public class AmmoBox : HSkillRoutine
{
    /// <summary>
    /// Saved ammo counts, written in AddAmmo and read back and zeroed in OnFinish.
    /// </summary>
    private int MCurAmmo;
    private int SCurAmmo;
    private int MTotalAmmo;
    private int STotalAmmo;
    protected override void DoCast()
    {
        base.DoCast();
        if (_owner.IsLocalPlayer)
        {
            _owner._sndEffect.PlayUseMedic();
        }
        ActionController ac = _owner.AcOwner;
        // Ammo is changed only for a living owner, and _onSkill is cleared first.
        if (ac.IsAlived)
        {
            _owner._onSkill = false;
            AddAmmo(ac);
        }
    }
    private void AddAmmo(ActionController ac,bool onlyEffect=false)
    {
        ac.AIAgent._weaponManager.MasterWeapon._NotReduceAmmo = true;
        MCurAmmo= ac.AIAgent._weaponManager.MasterWeapon.CurrAmmo;
        MTotalAmmo= ac.AIAgent._weaponManager.MasterWeapon.CurrAmmoTotal;
        // Without a second weapon, the S fields keep their last value, which is zero after any
        // OnFinish.
        if (ac.AIAgent._weaponManager.SecondWeapon != null)
        {
            SCurAmmo = ac.AIAgent._weaponManager.SecondWeapon.CurrAmmo;
            STotalAmmo = ac.AIAgent._weaponManager.SecondWeapon.CurrAmmoTotal;
        }
        // The UI shows 999/999 directly instead of reading it back from the weapon.
        PVEUIManager.Instance.OnFireAmmo(999, 999);
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmo = 999;
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmoTotal = 999;
    }
    protected override void OnFinish()
    {
        base.OnFinish();
        ActionController ac = _owner.AcOwner;
        ac.AIAgent._weaponManager.MasterWeapon._NotReduceAmmo = false;
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmo = MCurAmmo;
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmoTotal = MTotalAmmo;
        if (ac.AIAgent._weaponManager.SecondWeapon != null)
        {
            ac.AIAgent._weaponManager.SecondWeapon._NotReduceAmmo = false;
            ac.AIAgent._weaponManager.SecondWeapon.CurrAmmo = SCurAmmo;
            ac.AIAgent._weaponManager.SecondWeapon.CurrAmmoTotal = STotalAmmo;
        }
        // Reads CurrentWeapon after the restore, so the UI shows whichever weapon is active now,
        // not necessarily the master.
        PVEUIManager.Instance.OnFireAmmo(ac.AIAgent._weaponManager.CurrentWeapon().CurrAmmo, ac.AIAgent._weaponManager.CurrentWeapon().CurrAmmoTotal);
        // Clearing the snapshot means the next cast records fresh values.
        MCurAmmo = 0;
        SCurAmmo = 0;
        MTotalAmmo = 0;
        STotalAmmo = 0;
    }
}
