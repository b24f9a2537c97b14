/// <summary>
/// Kind of a weapon's bullet, with None as the zero value.
/// </summary>
public enum WeaponBulletType
{
    None = 0,
    ArmorPiercing,
    ArmorBursting,
}
