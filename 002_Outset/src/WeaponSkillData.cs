using Outset;

/// <summary>
/// A skill item held like a weapon; its SkillBase is the row whose iItemResId is the item.
/// </summary>
public class WeaponSkillData : WeaponData
{
    public SkillBase skillbase;

    public void Init(SkillSrvData data)
    {
        base.Init(data);
        skillbase = DAO<SkillBase>.GetInfoWithCondition("SkillBase", "iItemResId", data.weapon_id);
    }
}
