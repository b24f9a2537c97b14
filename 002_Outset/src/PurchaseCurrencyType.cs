/// <summary>
/// The currency a cost is paid in; the values are those of PriceType.
/// </summary>
public enum PurchaseCurrencyType
{
    Gold = 1,
}
