using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// What the mission page shows of one task: its DailyTask row and the player's TaskServerData.
/// Texts come from the localization keys "task_title_&lt;type&gt;" and "task_desc_&lt;type&gt;".
/// </summary>
public abstract class SysTaskBase
{
    public TaskServerData serverData;

    protected SysTaskBase(TaskServerData data)
    {
        serverData = data;
    }

    protected DailyTask Config
    {
        get { return DAO<DailyTask>.GetById(serverData.id); }
    }

    public int GetDailyTaskID()
    {
        return serverData.id;
    }

    public string GetTitle()
    {
        return Localization.Instance.GetText("task_title_" + Config.type);
    }

    /// <summary>
    /// A format string whose {0} takes the task's target (param2).
    /// </summary>
    public string GetExDesc()
    {
        return Localization.Instance.GetText("task_desc_" + Config.type);
    }

    /// <summary>
    /// Progress from 0 to 1.
    /// </summary>
    public float GetProgress()
    {
        int max = Config.param2;
        return max > 0 ? Math.Min(1f, (float)serverData.param2 / max) : 1f;
    }

    /// <summary>
    /// "cur/max", cur capped at max.
    /// </summary>
    public string GetProgressText()
    {
        int max = Config.param2;
        return Math.Min(serverData.param2, max) + "/" + max;
    }

    /// <summary>
    /// The rewards as {prop id, rev id, count}; counts are doubled when param3 is set.
    /// </summary>
    public List<int[]> GetAwards()
    {
        DailyTask task = Config;
        int times = serverData.param3 != 0 ? 2 : 1;
        List<int[]> awards = new List<int[]>();
        int[,] items =
        {
            { task.item1_id, task.item1_rev_id, task.item1_num },
            { task.item2_id, task.item2_rev_id, task.item2_num },
            { task.item3_id, task.item3_rev_id, task.item3_num },
        };
        for (int i = 0; i < 3; i++)
        {
            if (items[i, 0] != 0)
            {
                awards.Add(new int[] { items[i, 0], items[i, 1], items[i, 2] * times });
            }
        }
        return awards;
    }

    /// <summary>
    /// Claims the reward; the mission page and the red dots refresh, then callback runs.
    /// </summary>
    public void OnGetAward(Action callback)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("TaskId", serverData.id.ToString());
        param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        HudManager.Instance.PopWaitView();
        DailyTaskService.Instance.GetDailyAward(param, data =>
        {
            HudManager.Instance.HideWaitView();
            EventDispatcher.SendEvent(UIEventKeyDef.UI_MissionPage_RrefreshUI);
            EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Opens the page where the task is done: the shop, the weapon pages, or the battle hub.
    /// </summary>
    public void OnGoTo()
    {
        switch ((DailyTaskType)Config.type)
        {
            case DailyTaskType.BuyDiamondTime:
                PageManager.Instance.GoPage("StorePageLS", 1);
                break;
            case DailyTaskType.WeaponUpgrade:
            case DailyTaskType.WeaponEquipUpgrade:
            case DailyTaskType.EquipUpgrade:
            case DailyTaskType.WEAPON_COMPONENT_UPGRADE_TIMES_DAILY:
                PageManager.Instance.GoPage("WeaponSystemPage");
                break;
            default:
                PageManager.Instance.GoPage("WeaponDisplayPage");
                break;
        }
    }
}
