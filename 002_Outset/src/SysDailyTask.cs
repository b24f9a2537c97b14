/// <summary>
/// A daily task of the mission page.
/// </summary>
public class SysDailyTask : SysTaskBase
{
    public SysDailyTask(TaskServerData data) : base(data)
    {
    }
}
