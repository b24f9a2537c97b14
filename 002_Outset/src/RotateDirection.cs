/// <summary>
/// 转动方向
/// </summary>
public enum RotateDirection
{
    /// <summary>
    /// X轴
    /// </summary>
    X,
    /// <summary>
    /// Y轴
    /// </summary>
    Y,
    /// <summary>
    /// Z轴
    /// </summary>
    Z,
}
