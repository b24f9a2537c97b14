/// <summary>
/// Combined stats of a role (level plus equipment), or the gain of one equipment upgrade.
/// </summary>
public class RoleAttribute
{
    public int maxHp;
    public int defense;
    public float critRate;
    public float hitRate;
    public int hurtAvoid;
    public float atkInterval;
    public float moveSpeedFactor;
    public float reloadSpeedFactor;
    public float propCdFactor;
    public int propStrength;
    public float battlePower;

    public void ResetData()
    {
        maxHp = 0;
        defense = 0;
        critRate = 0;
        hitRate = 0;
        hurtAvoid = 0;
        atkInterval = 0;
        moveSpeedFactor = 0;
        reloadSpeedFactor = 0;
        propCdFactor = 0;
        propStrength = 0;
        battlePower = 0;
    }
}
