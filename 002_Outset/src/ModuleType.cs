/// <summary>
/// PlayerModuleStatus types: Tutorial (300) keeps the tutorial phase in int1 (EnterPage reads 300),
/// EP (301) the time energy was last full, RewardMode (2, Constant.levelMoudle) the bounty plays
/// counted by RewardStartService.
/// </summary>
public enum ModuleType
{
    RewardMode = 2,
    Tutorial = 300,
    EP = 301,
}
