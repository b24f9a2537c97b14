/// <summary>
/// Which weapon pool the store preview lists: the blue pool, or the small or middle card draw.
/// </summary>
public enum WeaponPreviewType
{
    Blue,
    SmallCard,
    MiddleCard,
}
