namespace Outset
{
    /// <summary>
    /// The part of a unit that a hit landed on.
    /// </summary>
    public enum BodyType
    {
        None,
        Head,
        Chest,
        Limb,
        Shield,
        Bunker,
        Barrel,
    }
}
