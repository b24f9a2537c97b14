/// <summary>
/// Elans types None, Assist, Protecte and Violent, numbered 0 to 3.
/// </summary>
public enum ElansType
{
    None = 0,
    Assist = 1,
    Protecte = 2,
    Violent = 3,
}
