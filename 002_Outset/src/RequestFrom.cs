/// <summary>
/// Request sources: CloseUp is 0 and Http is 1.
/// </summary>
public enum RequestFrom
{
    CloseUp = 0,
    Http = 1,
}
