/*
 * Base attacker component. OnHitTarget passes this attacker and the defender to AttackUnits.OnHit,
 * and CanHit allows every target unless a subclass overrides it.
 */
using UnityEngine;
using Outset;

public class HAttakcer : MonoBehaviour
{
	public HAttribute _attackPoint;
	public ActionController _owner;
	public DAMAGE_TYPE _damageType;
	public HIT_TYPE _hitType;

	public virtual void OnHitTarget(HDefender target)
	{
		AttackUnits.OnHit(this, target);
	}

	public virtual bool CanHit(HDefender target)
	{
		return true;
	}
}
