using Outset;

/// <summary>
/// A role with stats and equipment levels: the player (UserRoleInfo) or a hired soldier.
/// </summary>
public abstract class RoleBase
{
    public RoleType roleType;
    public RoleAttribute roleAttr;

    public abstract void UpgradeEquipment(EquipmentType t, int toLv);

    protected abstract float CalcBattlePower();

    /// <summary>
    /// The EquipmentLevel row of this kind of role for one equipment slot and level.
    /// </summary>
    protected EquipmentLevel GetEquipmentLevelInfo(EquipmentType t, int lv)
    {
        return DAO<EquipmentLevel>.GetInfoWithCondition("EquipmentLevel", "user_type", (int)roleType, "type", (int)t, "lv", lv);
    }
}
