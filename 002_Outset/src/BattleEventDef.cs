/// <summary>
/// Event keys of the battle sent through the EventDispatcher.
/// </summary>
public static class BattleEventDef
{
    public const string Battle_Win_Event = "Battle_Win_Event";
}
