/// <summary>
/// Activation modes for a spawn wave: AUTO, TIMER, EVENT and EVENT_AUTO.
/// </summary>
public enum SpawnWaveActiveType
{
    AUTO,
    TIMER,
    EVENT,
    EVENT_AUTO,
}
