/// <summary>
/// 对话框槽状态
/// <para>None = 0    未定义
/// <para>Exist = 1   存在
/// <para>Add = 2     添加
/// <para>Lock = 3    未解锁
/// </summary>
public enum SlotState
{
    /// <summary>
    /// None is 0, so an unset slot reads as undefined.
    /// </summary>
    None = 0,
    Exist = 1,
    Add = 2,
    Lock = 3,
}
