/// <summary>
/// Why a store good is locked; Stage, Achievement and Task follow PurchaseItem.unlock_type 1 to 3.
/// </summary>
public enum UnLockType
{
    NoType = 0,
    LockType_Stage = 1,
    LockType_Achievement = 2,
    LockType_Task = 3,
    LockType_VIP = 4,
    // WeaponSystemPage's name for NoType: nothing to unlock.
    LockType_None = NoType,
}
