/// <summary>
/// Boss modes None, First, Chase and Stand, numbered 0 to 3.
/// </summary>
public enum BossMode
{
    None = 0,
    First = 1,
    Chase = 2,
    Stand = 3,
}
