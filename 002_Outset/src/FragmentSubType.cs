/// <summary>
/// Fragment subtypes 1 to 8; each Component value is its base kind's value plus 4.
/// </summary>
public enum FragmentSubType
{
    Assault = 1,
    Sniper = 2,
    Shotgun = 3,
    Marine = 4,
    AssaultComponent = 5,
    SniperComponent = 6,
    ShotgunComponent = 7,
    MarineComponent = 8,
}
