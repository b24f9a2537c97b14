/// <summary>
/// Kind of strike (stagger) damage a hit deals.
/// </summary>
public enum StrikeType
{
    None,
}
