/// <summary>
/// 突破状态
/// </summary>
public enum BreakState
{
    /// <summary>
    /// 进入突破
    /// </summary>
    Enter,
    /// <summary>
    /// 突破结束
    /// </summary>
    Exit,
}
