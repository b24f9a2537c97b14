/*
 * Kinds of weapon hand check: None, Hiding and StartShooting.
 */
namespace Outset
{
    public enum CheckWeaponHandType
    {
        None,
        Hiding,
        StartShooting,
    }
}
