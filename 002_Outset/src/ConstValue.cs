/// <summary>
/// Equip slot keys of a consumable (player_consumable.equiped); 0 means not equipped.
/// </summary>
public class ConstValue
{
    public const int MAIN_WEAPON = 1;
    public const int SEC_WEAPON = 2;
    public const int LAST_WEAPON = 3;
}
