/// <summary>
/// Consumable subtype codes run from 1 to 23. Value 19 is unused, so XiQuYi at 18 is followed by
/// RebornCoin at 20.
/// </summary>
public enum ConsumableSubType
{
    MedicalKit = 1,
    RPG = 2,
    Grenade = 3,
    FocusFire = 4,
    WeaponExp = 5,
    AideExp = 6,
    VehicleExp = 7,
    AirSupport = 8,
    ArmorRepair = 9,
    WeaponCrazy = 10,
    InvincibleArmor = 11,
    NoCD = 12,
    UAV = 13,
    RaidTicket = 14,
    GiftTicket = 15,
    Goods = 16,
    Card = 17,
    XiQuYi = 18,
    RebornCoin = 20,
    LoudSpeaker = 21,
    Box = 22,
    StarBox = 23,
}
