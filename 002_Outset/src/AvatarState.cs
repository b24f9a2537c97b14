// 头像状态
public enum AvatarState
{
    // 无
    None = 0,
    // 未获得
    NotOwn = 1,
    // 已获得
    Own = 2,
    // 使用中
    InUse = 3,
}
