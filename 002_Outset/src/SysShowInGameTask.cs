/// <summary>
/// The task shown during a challenge or PVP battle.
/// </summary>
public class SysShowInGameTask : SysTaskBase
{
    public SysShowInGameTask(TaskServerData data) : base(data)
    {
    }
}
