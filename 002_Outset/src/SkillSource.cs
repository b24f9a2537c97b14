/// <summary>
/// 技能来源
/// </summary>
public enum SkillSource
{
    // 已装备的技能  robmonsters_skill表
    Equiped,
    // 拾取的技能  robmonsters_pick_skill表
    Picked,
}
