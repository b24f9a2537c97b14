/// <summary>
/// Five battle point kinds, from Hit at 0 to Kill at 4.
/// </summary>
public enum BattlePointType
{
    Hit = 0,
    HeadShot = 1,
    Break = 2,
    Execute = 3,
    Kill = 4,
}
