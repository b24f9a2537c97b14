/// <summary>
/// A store (PurchaseItem.store_type). Mall is Constant.storeType.
/// </summary>
public enum StoreType
{
    Mall = 1,
    STORAGE_TYPE = 2,
}
