/// <summary>
/// Scan switch: Close is 0 and Open is 1.
/// </summary>
public enum Scan
{
    Close = 0,
    Open = 1,
}
