/// <summary>
/// Kind of UI object a UIListUtil caches by name; the list is never read, so no kind is named.
/// </summary>
public enum UIListType
{
}
