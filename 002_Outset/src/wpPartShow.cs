/// <summary>
/// Weapon attachment slots. The values are WeaponPartInfo.type and the slot index of the part ids
/// (weaponId * 100 + slot * 10 + level), in the order WeponPartSelect gives: muzzle first, barrel
/// fifth. The silencer hangs on the barrel.
/// </summary>
public enum wpPartShow
{
    None,
    Muzzle,
    Clip,
    Scoper,
    Stock,
    Barrel,
    Silencer,
}
