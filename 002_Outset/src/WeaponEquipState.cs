/// <summary>
/// Whether a weapon is equipped.
/// </summary>
public enum WeaponEquipState
{
    NoUse = 0,
}
