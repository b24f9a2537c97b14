/// <summary>
/// 对象池类型 请在此加入
/// </summary>
public enum EPoolType
{
    /// <summary>
    /// 默认
    /// </summary>
    Default = 0,
    /// <summary>
    /// 特效对象
    /// </summary>
    Effect,
    /// <summary>
    /// 战斗单位对象
    /// </summary>
    Unit,


}
