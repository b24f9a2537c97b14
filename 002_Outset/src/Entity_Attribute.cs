/// <summary>
/// Weapon stats, as the ids WeaponData.CalcWeaponProperty takes (the weapon part page passes the
/// same ids as literals).
/// </summary>
public enum Entity_Attribute
{
    Wq_Damage = 1,
    Wq_Critical_Hit_Chance = 2,
    Wq_BulletChangeTime = 3,
    Wq_CoolDown = 4,
    Wq_BulletCap = 5,
    Wq_Accuracy = 6,
    Wq_FireRate = 7,
    Wq_Penetrate = 8,
    Wq_Dps = 9,
    Wq_ShotRange = 10,
    Wq_weight = 11,
    Wq_Recoil = 12,
    Wq_Critical_Hit_Damage = 13,
}
