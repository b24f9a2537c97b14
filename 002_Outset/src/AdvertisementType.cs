/// <summary>
/// Lists ad placement kinds as explicit integer codes. None is 0, the others run from 1 to 19
/// without gaps, and InsertDelay stands apart at 100.
/// </summary>
public enum AdvertisementType
{
    None = 0,
    FirstPass = 1,
    NotClickAd = 2,
    RewardPass = 3,
    BlackPass = 4,
    BattleLose = 5,
    MainPageExcitation = 6,
    TaskPageExcitation = 7,
    EPPop = 8,
    TaskPageRandom = 9,
    DoubleReward = 10,
    StoreExcitationGold = 11,
    StoreExcitationGem = 12,
    CoinNotEnough = 13,
    Sign7Login = 14,
    LosePageNoEP = 15,
    AllDoubleReward = 16,
    LevelUpDouble = 17,
    OnLineAD = 18,
    DailyTaskQuicklyComplete = 19,
    InsertDelay = 100,
}
