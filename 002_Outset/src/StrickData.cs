/// <summary>
/// The strike (stagger) settings of a bot from its table row.
/// </summary>
public class StrickData
{
    public int sType;
    public int sValue;
    public float sValueFactor = 1f;
    public float sDamageFactor;
    public float sDuration;
}
