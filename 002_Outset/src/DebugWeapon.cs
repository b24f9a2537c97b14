/*
 * A serializable struct holding a weapon's id, level, star and widgets array.
 */
using CloudStorageProtocol;


[System.Serializable]
public struct DebugWeapon
{
    public int id;
    public int level;
    public int star;
    public int[] widgets;
}
