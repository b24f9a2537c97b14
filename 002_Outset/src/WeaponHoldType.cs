/// <summary>
/// Which hand point of a unit holds the weapon.
/// </summary>
public enum WeaponHoldType
{
    RightHand,
    LeftHand,
}
