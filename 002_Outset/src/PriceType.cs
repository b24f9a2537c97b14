/// <summary>
/// Currency codes. Value 3 is unused between Diamond at 2 and PKCoin at 4.
/// </summary>
public enum PriceType
{
    None = 0,
    Gold = 1,
    Diamond = 2,
    PKCoin = 4,
    ChlgCoin = 5,
}
