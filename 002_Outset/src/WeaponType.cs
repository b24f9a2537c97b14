/// <summary>
/// Weapon kinds, in the order of their widget icons.
/// </summary>
public enum WeaponType
{
    Rifle,
    Snipe,
    Shotgun,
    MachineGun,
}
