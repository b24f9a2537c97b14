/// <summary>
/// The client's data of the current battle; replaced by a new one when the battle data is
/// cleared.
/// </summary>
public class BattleData
{
}
