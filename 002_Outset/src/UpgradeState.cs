/// <summary>
/// State of a timed weapon-part upgrade: counting down, time up (waiting to be claimed), or done.
/// </summary>
public enum UpgradeState
{
    Processing,
    TimeEnd,
    CompletedUpgrade,
}
