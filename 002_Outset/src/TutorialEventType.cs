/// <summary>
/// Events a tutorial prefab sends; the name is the event key (ToString()).
/// </summary>
public enum TutorialEventType
{
    SubTutorialButtonEvent,
}
