/// <summary>
/// Spawn queue modes: SQUAD and ONE_BY_ONE.
/// </summary>
public enum SpawnQueueType
{
    SQUAD,
    ONE_BY_ONE,
}
