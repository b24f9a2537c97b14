/// <summary>
/// Owner of a role's stats and equipment, as EquipmentLevel.user_type: the player or a hired
/// soldier.
/// </summary>
public enum RoleType
{
    Player = 1,
    Lansquenet = 2,
}
