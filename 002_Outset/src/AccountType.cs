// 用户账号类型
public enum AccountType
{
    // 无账户
    None = -2,

    // 无账号
    NoAccount = -1,
    // 红石账户
    Vallalor = 0,
    // Facebook账户
    FaceBook = 1,
    // 游戏中心账户
    GameCenter = 2,
    // GoogleGp账户
    GooglePlay = 3,
    // 匿名账户(等同于 游戏中心账户)
    Anonymous = 9,
    // 设备账户
    Device = 10,
}
