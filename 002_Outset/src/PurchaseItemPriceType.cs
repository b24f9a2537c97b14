/// <summary>
/// PurchaseItem.price_type values beyond PriceType's gold (1) and diamond (2): 3 is paid with real
/// money, the value PriceType skips.
/// </summary>
public enum PurchaseItemPriceType
{
    RMB = 3,
}
