/// <summary>
/// Ids of the StaticValue rows (tuning constants).
/// </summary>
public enum StaticType
{
    EnergyMax = 1,
    WeaponPowerGrow = 2,
    EnergyRecoveryTime = 3,
    EnegyVipMax = 4,
    FullEp = 5,
    RepeatPassLevelAwardRate = 6,
    BountyModeEnergy = 7,
    DaliTaskMode = 8,
    DefualtSensitivity = 9,
    BaseAmplitudePower = 10,
    // Stage levels whose win opens the reward mode and the blacklist mode.
    RewardMode = 23,
    BlackList = 24,
    GoldAccelerate = 25,
    EnegyAccelerate = 26,
}
