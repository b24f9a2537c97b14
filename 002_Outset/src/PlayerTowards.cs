/// <summary>
/// Two facing values, numbered implicitly: Facing is 0 and BackTo is 1.
/// </summary>
public enum PlayerTowards
{
    Facing = 0,
    BackTo,
}
