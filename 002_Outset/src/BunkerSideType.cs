/// <summary>
/// Bunker sides: Left is 0 and Right is 1.
/// </summary>
public enum BunkerSideType
{
    Left = 0,
    Right = 1,
}
