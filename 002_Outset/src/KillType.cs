/// <summary>
/// Kill kinds that are Clearing ids; melee and pistol kills pay only from the second kill.
/// </summary>
public enum KillType
{
    MeleeKillType = 5,
    PistorKillType = 6,
}
