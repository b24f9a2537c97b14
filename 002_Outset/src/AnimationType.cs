// 动画类型  (默认值)
public enum AnimationType
{
    /// <summary>
    /// None is 0, the default animation type.
    /// </summary>
    None = 0,
    // 执行接技能前 动画
    Before_Attack,
    // 执行接技全后 动画
    After_Attack,
}
