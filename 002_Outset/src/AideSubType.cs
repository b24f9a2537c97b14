/// <summary>
/// Names five aide subtypes with the explicit values 1 to 5; there is no zero member.
/// </summary>
public enum AideSubType
{
    Assault = 1,
    Sniper = 2,
    Shotgun = 3,
    Marine = 4,
    PlayerAvatar = 5,
}
