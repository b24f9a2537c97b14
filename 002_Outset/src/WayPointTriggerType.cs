/// <summary>
/// What a trigger WayPoint tells the AIAgent entering it, along with its seconds.
/// </summary>
public enum WayPointTriggerType
{
    MovePathEnd,
    StartTimmer,
    TimeTrigger,
}
