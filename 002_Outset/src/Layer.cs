/// <summary>
/// Layer numbers 0 and 8 to 15, plus drops at 17 and Closeup at 20.
/// </summary>
public enum Layer
{
    Default = 0,
    Trigger = 8,
    Hero = 9,
    Effect = 10,
    PLANE = 11,
    Player_Weapon = 12,
    Enemy_Weapon = 13,
    Enemy = 14,
    None = 15,
    Closeup = 20,
    drops = 17,
}
