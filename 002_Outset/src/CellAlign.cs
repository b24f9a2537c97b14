/// <summary>
/// 单元格对齐方式
/// </summary>
public enum CellAlign
{
    /// <summary>
    /// 靠左或顶部对齐
    /// </summary>
    LeftOrTop,

    /// <summary>
    /// 中部对齐
    /// </summary>
    Center,

    /// <summary>
    /// 靠右或底部对齐
    /// </summary>
    RightOrBot,
}
