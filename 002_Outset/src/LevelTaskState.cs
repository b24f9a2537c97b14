/// <summary>
/// The state of a level target in a stage result (index 2 of each entry); On means reached.
/// </summary>
public enum LevelTaskState
{
    On = 1,
}
