/// <summary>
/// Fourteen weapon identifiers with the fixed values 0 to 13, from weapon_AK47 to weapon_VIP.
/// </summary>
public enum Guns
{
    weapon_AK47 = 0,
    weapon_AWP = 1,
    weapon_Knife = 2,
    weapon_M4 = 3,
    weapon_M16 = 4,
    weapon_M24 = 5,
    weapon_M25 = 6,
    weapon_M107 = 7,
    weapon_Pistol = 8,
    weapon_Slap = 9,
    weapon_Sniper = 10,
    weapon_SVD = 11,
    weapon_SVU = 12,
    weapon_VIP = 13,
}
