using UnityEngine;

/// <summary>
/// Where a weapon's shot starts and where it goes: for bots from the muzzle towards the aim
/// point, the target object or the unit's target, else straight ahead.
/// </summary>
public class Aimer
{
    protected HWeapon _weapon;

    public Aimer(HWeapon weapon)
    {
        _weapon = weapon;
    }

    public virtual void GetShootOriginAndDirection(ref Vector3 origin, ref Vector3 direction)
    {
        origin = _weapon._port.position;
        Vector3 aim;
        if (_weapon.BotAimPoint.magnitude > 0.1f)
        {
            aim = _weapon.BotAimPoint;
        }
        else if (_weapon.GetTarget() != null)
        {
            aim = _weapon.GetTarget().transform.position;
        }
        else
        {
            direction = _weapon._port.forward;
            return;
        }
        direction = (aim - origin).normalized;
    }
}
