/// <summary>
/// Init is 0 and so the default operation.
/// </summary>
public enum ItemOpType
{
    // 初始化 
    Init = 0,
    // 拾取
    Pickup,
    // 消耗
    Consume,
}
