/// <summary>
/// Kill award kinds with explicit codes 1 to 10; there is no zero value.
/// </summary>
public enum KillAwardType
{
    HeadKillAward = 1,
    BodyKillAward = 2,
    LimbKillAward = 3,
    SpecialKillAward = 4,
    ComboKillAward = 5,
    ComboHeadKillAward = 6,
    DoubleHeatShootAward = 7,
    ReDoubleHeatShootAward = 8,
    DoubleKillAward = 9,
    ReDoubleKillAward = 10,
}
