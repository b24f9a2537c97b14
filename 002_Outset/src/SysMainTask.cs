/// <summary>
/// A main (story) task of the mission page.
/// </summary>
public class SysMainTask : SysTaskBase
{
    public SysMainTask(TaskServerData data) : base(data)
    {
    }
}
