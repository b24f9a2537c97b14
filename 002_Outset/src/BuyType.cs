/// <summary>
/// Purchase quantity modes, where Ten has the value 2, not 10.
/// </summary>
public enum BuyType
{
    None = 0,
    One = 1,
    Ten = 2,
}
