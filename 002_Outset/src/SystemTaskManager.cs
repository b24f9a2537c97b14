using System.Collections.Generic;
using Outset;

/// <summary>
/// The player's task lists for the mission page, read from player_daily_task. It also feeds the
/// battle's "refreshTask" reports into DailyTaskService.
/// </summary>
public class SystemTaskManager : FrameWork.Singleton<SystemTaskManager>
{
    public SysShowInGameTask CurrentChallengeTask;
    public SysShowInGameTask CurrentPVPTask;

    public void Init()
    {
        EventDispatcher.UnRegEvent("refreshTask", OnRefreshTask);
        EventDispatcher.RegEvent("refreshTask", OnRefreshTask);
    }

    /// <summary>
    /// Adds the reported progress (the event's int value, else 1) to the daily tasks of its type.
    /// </summary>
    private object[] OnRefreshTask(bool hasCallback, object[] options)
    {
        SystemTaskEvent taskEvent = options[0] as SystemTaskEvent;
        if (taskEvent == null || taskEvent.mode != TaskMode.Daily || UserRoleManager.Instance.userRoleInfo == null)
        {
            return null;
        }
        int value = taskEvent.param1 is int ? (int)taskEvent.param1 : 1;
        DailyTaskService.Instance.UpdateDailyTaskService((DailyTaskType)taskEvent.type, value,
            data => EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red));
        return null;
    }

    /// <summary>
    /// The player's daily tasks in task id order.
    /// </summary>
    public List<SysDailyTask> GetDailyTask()
    {
        List<SysDailyTask> tasks = new List<SysDailyTask>();
        if (UserRoleManager.Instance.userRoleInfo == null)
        {
            return tasks;
        }
        List<T_PlayerDailyTask> rows = DAO<T_PlayerDailyTask>.GetInfosWithCondition(Constant.tbl_player_daily_task,
            "player_id", UserRoleManager.Instance.userRoleInfo.srvData.id);
        if (rows != null)
        {
            rows.Sort((a, b) => a.TaskId.CompareTo(b.TaskId));
            foreach (T_PlayerDailyTask row in rows)
            {
                tasks.Add(new SysDailyTask(new TaskServerData(row)));
            }
        }
        return tasks;
    }

    /// <summary>
    /// The game has no main-task data, so the main list is empty.
    /// </summary>
    public List<SysMainTask> GetMainTask()
    {
        return new List<SysMainTask>();
    }

    /// <summary>
    /// Whether a task of the list waits to be claimed.
    /// </summary>
    public bool CheckHasCompleteTask(TaskMode mode)
    {
        if (mode != TaskMode.Daily)
        {
            return false;
        }
        foreach (SysDailyTask task in GetDailyTask())
        {
            if (task.serverData.status == (int)DailyTaskStatus.ToBeDone)
            {
                return true;
            }
        }
        return false;
    }
}
