/// <summary>
/// 关卡类型
/// <para>关卡类型 与 关卡数据类型 数值对接：
/// <para>LevelType.Normal         正常关卡
/// <para>LevelType.Elite          挑战关卡
/// </summary>
public enum LevelType
{
    /// <summary>
    /// 无，默认的错误值
    /// </summary>
    None = -1,
    /// <summary>
    /// 正常关卡
    /// </summary>
    Normal = 0,
    /// <summary>
    /// 挑战关卡
    /// </summary>
    Elite = 1,
}
