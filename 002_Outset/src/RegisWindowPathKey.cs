/// <summary>
/// 注册窗口时 路径key
/// </summary>
class RegisWindowPathKey
{
    /// <summary>
    /// 地图选择页面
    /// </summary>
    public static readonly string GameMapChosePath = "GameMapChosePage";
}
