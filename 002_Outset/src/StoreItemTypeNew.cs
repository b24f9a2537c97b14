/// <summary>
/// What a real-money store cell sells.
/// </summary>
public enum StoreItemTypeNew
{
    Gold,
    Dimond,
    Gift,
}
