using Outset;

/// <summary>
/// The player's state of one task: id, progress (param2), ad-double mark (param3) and status
/// (DailyTaskStatus: 1 ongoing, 2 to be claimed, 3 claimed).
/// </summary>
public class TaskServerData
{
    public int id;
    public int param1;
    public int param2;
    public int param3;
    public int status;

    public TaskServerData(T_PlayerDailyTask row)
    {
        id = row.TaskId;
        param1 = row.Param1;
        param2 = row.Param2;
        param3 = row.Param3;
        status = row.Status;
    }
}
