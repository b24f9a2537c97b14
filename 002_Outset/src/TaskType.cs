/// <summary>
/// Level goal kinds; each value is the LevelResult.type of its rows.
/// </summary>
public enum TaskType
{
    All = 1,
    TimeLimit = 2,
    Combo = 3,
    Headshot = 4,
    UseGrenade = 5,
    UseMedkit = 6,
    UseRPG = 7,
    Focusing = 8,
    KillTarget = 13,
    BarrelExplosion = 14,
    DestroyVehicle = 15,
    BoomBoom = 16,
    PlayerDead = 17,
    BossEscape = 18,
    HpLimit = 19,
    OnlyUseWeapon = 20,
    TimeReached = 21,
    CrossTersoecond = 22,
    SaveHostage = 26,
    Protect = 27,
    Execute = 28,
    BattleRank = 29,
    TargetEscape = 30,
    WaveReached = 31,
    ShootLimb = 32,
}
