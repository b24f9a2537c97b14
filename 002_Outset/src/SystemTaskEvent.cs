/// <summary>
/// A task progress report sent with the "refreshTask" event: the task list, the task type
/// (DailyTaskType value) and up to two values (the first, when an int, is the progress to add).
/// </summary>
public class SystemTaskEvent
{
    public TaskMode mode;
    public int type;
    public object param1;
    public object param2;

    public SystemTaskEvent(TaskMode mode, int type, object param1, object param2)
    {
        this.mode = mode;
        this.type = type;
        this.param1 = param1;
        this.param2 = param2;
    }
}
