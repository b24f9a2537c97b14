/// <summary>
/// A weapon slot; sent to ChangeWeaponService as "type", so Primary equals
/// ChangeItemType.ChangeItemWeapon.
/// </summary>
public enum WeaponPosType
{
    Primary = 1,
}
