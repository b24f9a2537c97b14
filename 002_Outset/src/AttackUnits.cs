using UnityEngine;

/// <summary>
/// Resolves an attacker's hit on a defender: the attack value less the defense value, at least
/// zero, is taken from the defender's owner.
/// </summary>
public static class AttackUnits
{
    public static void OnHit(HAttakcer attacker, HDefender defender)
    {
        if (defender == null || defender._owner == null || !attacker.CanHit(defender))
        {
            return;
        }
        float attack = attacker._attackPoint != null ? attacker._attackPoint.Value : 0f;
        float defense = defender._defensePoint != null ? defender._defensePoint.Value : 0f;
        float damage = Mathf.Max(0f, attack - defense);
        Pawn owner = defender._owner;
        owner.OnHit(attacker._owner, damage, owner.transform.position, attacker.transform.forward);
    }
}
