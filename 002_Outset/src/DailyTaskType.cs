public enum DailyTaskType
{
    /// <summary>
    /// Numbers are sparse and explicit, so they must not be renumbered.
    /// </summary>
    BuyDiamondTime = 1,
    EquipUpgrade = 13,
    LansquennetUpgrade = 15,
    WeaponUpgrade = 17,
    WeaponEquipUpgrade = 18,
    Combo = 33,
    SingleLevelShootKill = 34,
    KillTarget = 35,
    HostageRescue = 36,
    MultipleKill = 37,
    ChestKill = 38,
    LimbaKill = 39,
    Advertisement = 40,
    CompleteSingleMode = 41,
    KillEnemy = 42,
    HeadShootEnemy = 43,
    CompleteRewardMode = 44,
    HoldBreath = 45,
    UseSkill = 46,
}
