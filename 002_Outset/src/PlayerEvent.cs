/// <summary>
/// Player event codes 0 to 17 come before Max at 18. TrigerWarning is 19, past Max, so ranges that
/// end at Max exclude it.
/// </summary>
public enum PlayerEvent
{
    AimingStart = 0,
    AimingEnd = 1,
    StartShootting = 2,
    ShootingSound = 3,
    ThrowGrenade = 4,
    LaunchRocket = 5,
    Stand = 6,
    Crouch = 7,
    StartChangeWeapon = 8,
    FinishChangeWeapon = 9,
    OrderLansquenetAttack = 10,
    EndLansquenetAttack = 11,
    InHealth0 = 12,
    InHealth1 = 13,
    InHealth2 = 14,
    InHealth3 = 15,
    LaunchLightning = 16,
    LansquenetSwitchSkillWeapon = 17,
    Max = 18,
    TrigerWarning = 19,
}
