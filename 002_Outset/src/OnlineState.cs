// 在线状态
public enum OnlineState
{
    // 正在 更新数据
    Update = 0,

    // 数据更新完毕
    Comeplete = 1,

    // 同步 开始 或 完成 
    Fin = 2,
}
