/// <summary>
/// Base of the weapon-part upgrade pages; the type tells which way the page was entered.
/// </summary>
public abstract class UpgradePartsPageBase : PageBase
{
    public enum UpgradePartPageType
    {
        Types_3 = 3,
    }
}
