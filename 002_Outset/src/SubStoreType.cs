/// <summary>
/// A tab of a store (PurchaseItem.shop_type). Weapon goods are weapons (StorageManager) and Box
/// goods are loot packs (Constant.awardTye).
/// </summary>
public enum SubStoreType
{
    Weapon = 1,
    SubWeapon = 2,
    Aide = 3,
    Consumable = 4,
    Skin = 5,
    Gift = 6,
    Box = 7,
    DailySale = 8,
    Discount = 9,
    SUBSTORAGE_CONSUMABLE = 10,
}
