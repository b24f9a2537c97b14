/// <summary>
/// Bless effect codes run from 0 to 15. Value 9 is skipped, so UpAideHP at 8 is followed by
/// UpAideArmor at 10.
/// </summary>
public enum BlessType
{
    None = 0,
    UpPlayerDamage = 1,
    UpPlayerHP = 2,
    UpScore = 3,
    UpExp = 4,
    UpPlayerCrit = 5,
    UpPlayerArmor = 6,
    UpAideDamage = 7,
    UpAideHP = 8,
    UpAideArmor = 10,
    UpAideCrit = 11,
    UpVehicleDamage = 12,
    UpVehicleHP = 13,
    UpVehicleClip = 14,
    UpVehicleCrit = 15,
}
