/// <summary>
/// 宝箱种类
/// </summary>
public enum BoxType
{
    /// <summary>
    /// PurchaseItem is 0, the default.
    /// </summary>
    PurchaseItem,
    Props,
    StoreGoods = PurchaseItem

}
