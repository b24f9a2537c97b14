/// <summary>
/// Card kinds None, Small and Middle, numbered 0 to 2.
/// </summary>
public enum CardType
{
    None = 0,
    Small = 1,
    Middle = 2,
}
