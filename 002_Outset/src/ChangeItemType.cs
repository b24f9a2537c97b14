/// <summary>
/// What ChangeWeaponService changes ("type").
/// </summary>
public enum ChangeItemType
{
    ChangeItemWeapon = 1,
    ChangeItemWeaponCommon = 2,
}
