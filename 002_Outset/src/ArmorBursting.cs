/*
 * Toggles armor-bursting bullets on the owner's master weapon and counts down their uses. DoCast
 * sends the x-ray event and, for the local player only, looks up the EquipSkill under _id to read
 * its Count. SwitchBullet then sets the bullet type, radius and damage. Each Update re-reads
 * Count, and at zero or below it clears the bullet skill, reverts the type and deactivates this
 * GameObject.
 */
using ACT;
using UnityEngine;
public class ArmorBursting : HSkillRoutine
{
    private int SkillCount;
    private ActionController ac;
    private EquipSkill skill;
    protected override void DoCast()
    {
        EventDispatcher.SendEvent("Battle_EnemyEnableXray", 0);
        base.DoCast();
        if (_owner.IsLocalPlayer)
        {
            _owner._sndEffect.PlayUseBullet();
            // When the skill is not found, skill stays null and SkillCount keeps its previous
            // value.
            _owner.AcOwner.SkillMap.TryGetValue(_id, out skill);
            if (skill != null)
            {
                SkillCount = skill.Count;
            }
        }
        ac = _owner.AcOwner;
        if (ac.IsAlived)
        {
            _owner._onSkill = false;
            SwitchBullet(ac);
        }
    }
    protected override void Update()
    {
        base.Update();
        if (skill != null)
        {
            SkillCount = skill.Count;
        }
        // The ac check skips depletion until DoCast has run at least once.
        if (SkillCount <= 0&&ac!=null)
        {
            ac.AIAgent._weaponManager.MasterWeapon.BulletSkillID = 0;
            BulletDeplete(ac);
            gameObject.SetActive(false);
        }
    }
    private void BulletDeplete(ActionController ac, bool onlyEffect=false)
    {
        if (SkillCount <= 0)
        {
            // Resets only armor-bursting bullets, so any other bullet type set in the meantime is
            // kept.
            if (ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorBursting)
            {
                ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType = WeaponBulletType.None;
            }
        }
    }
    private void SwitchBullet(ActionController ac,bool onlyEffect=false)
    {
        // A second cast while the type is already ArmorBursting switches it back to None, so casts
        // alternate on and off.
        if (SkillCount > 0)
        {
            if (ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType != WeaponBulletType.ArmorBursting)
            {
                ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType = WeaponBulletType.ArmorBursting;
                ac.AIAgent._weaponManager.MasterWeapon.armorburstingradius = _damageRange;
                ac.AIAgent._weaponManager.MasterWeapon.armorburstingDamge = _damageratio;
            }
            else
            {
                ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType = WeaponBulletType.None;
            }
        }
    }
}
