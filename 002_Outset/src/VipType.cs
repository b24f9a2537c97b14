/// <summary>
/// The VIP cards. Contiguous from None = 0: VipController.InitVip creates "&lt;name&gt;Card" for each
/// index. Week, Month, Year and Test are Recharge groups 1 to 4.
/// </summary>
public enum VipType
{
    None = 0,
    Week,
    Month,
    Year,
    Test,
}
