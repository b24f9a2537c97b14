/*
 * Keeps the player's daily tasks in the local player_daily_task table in step with the DailyTask
 * templates. Each change is reported through DataManager.handleData as a JSON reply whose ec is
 * the result code and whose sync lists {tbl, data} rows to update or delete. InitDailyTaskService
 * builds one fresh row per template and DeleteDailyTaskService removes every row.
 * UpdateDailyTaskService and CompleteDailyTaskForHandle advance progress and status, then write
 * all rows back. Kill-target tasks take a separate path: GetTaskInfo caches rows with a positive
 * Param1, CheckDailyTask counts kills against that cache in memory, and
 * UpdateTargetDailyTaskService persists it, while GetDailyAward turns a ToBeDone task into items
 * and marks it Done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Outset;

public class DailyTaskService
{

    /// <summary>
    /// Created by Instance on first access and shared afterwards; the public constructor still
    /// allows separate instances, each with its own kill-target cache.
    /// </summary>
    private static DailyTaskService _instance;
    /// <summary>
    /// In-memory copies of task rows whose Param1 is above zero, filled by GetTaskInfo.
    /// CheckDailyTask changes only these copies, so progress reaches the table only when
    /// UpdateTargetDailyTaskService sends them. GetTaskInfo or ClearTargetKillTaskList empties the
    /// list and drops any unsent progress.
    /// </summary>
    private List<T_PlayerDailyTask> KillTargetPlayer_DailyTask = new List<T_PlayerDailyTask>();
    public DailyTaskService()
    {

    }
    public static DailyTaskService Instance
    {
        get { if (_instance == null) { _instance = new DailyTaskService(); } return _instance; }
    }

    /// <summary>
    /// 更新每日任务列表API
    /// </summary>
    public void UpdateDailyTaskService(DailyTaskType TaskType, int TaskParam, Action<JsonData> succ)
    {
        // Applies TaskParam to every stored row whose template has the given type, then recomputes
        // its status. If either query returns null, nothing is sent and succ is never called.
        JsonData jsonData = new JsonData();
        List<T_PlayerDailyTask> taskInfos = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        int taskTypeId = (int)TaskType;
        // Only templates of this type are matched, so rows of other tasks pass through unchanged
        // but are still written back below.
        List<DailyTask> taskTemplateInfos = DAO<DailyTask>.GetAllInfos("DailyTask").FindAll((DailyTask p) => p.type == taskTypeId);
        if (taskInfos != null && taskTemplateInfos != null)
        {
            for (int i = 0; i < taskInfos.Count; i++)
            {
                for (int j = 0; j < taskTemplateInfos.Count; j++)
                {
                    if (taskTemplateInfos[j].id == taskInfos[i].TaskId)
                    {
                        // progress_type 0 keeps the best value reported: with Param2 3, a
                        // TaskParam of 5 gives 5 and a TaskParam of 2 leaves 3. The Normal finish
                        // type accumulates instead, so 3 plus 5 gives 8. Any other progress type
                        // leaves Param2 as it is.
                        if (taskTemplateInfos[j].progress_type == 0)
                        {
                            if (TaskParam > taskInfos[i].Param2)
                            {
                                taskInfos[i].Param2 = TaskParam;
                            }
                        }
                        else if (taskTemplateInfos[j].progress_type == (int)DailyTaskFinishType.Normal)
                        {
                            taskInfos[i].Param2 += TaskParam;
                        }
                        // Reaching the template's param2 target moves the task to ToBeDone unless
                        // its reward was already taken (Done); below the target the status is set
                        // to Ongoing.
                        if (taskTemplateInfos[j].param2 <= taskInfos[i].Param2)
                        {
                            if (taskInfos[i].Status != (int)DailyTaskStatus.Done)
                            {
                                taskInfos[i].Status = (int)DailyTaskStatus.ToBeDone;
                            }
                        }
                        else
                        {
                            taskInfos[i].Status = (int)DailyTaskStatus.Ongoing;
                        }
                    }
                }
            }
            JsonData sync = new JsonData();
            JsonData insert = new JsonData();
            // Every loaded row goes into the update list, changed or not, each serialized with its
            // own ToString.
            for (int i = 0; i < taskInfos.Count; i++)
            {
                JsonData temp = new JsonData();
                temp["tbl"] = Constant.tbl_player_daily_task;
                temp["data"] = taskInfos[i].ToString();
                insert.Add(temp);
            }
            sync["update"] = insert;
            jsonData["ec"] = 0;
            jsonData["sync"] = sync;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);

        }

    }

    /// <summary>
    /// 删除每日任务列表API
    /// </summary>
    public void DeleteDailyTaskService(Action<JsonData> succ)
    {
        List<DailyTask> taskTemplateInfos = DAO<DailyTask>.GetAllInfos("DailyTask");
        JsonData jsonData = new JsonData();
        JsonData sync = new JsonData();
        // Clears all stored daily task rows by sending each of them under sync.delete.
        List<T_PlayerDailyTask> taskInfos = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        JsonData deleteList = new JsonData();
        // With rows present, the deletion reply goes to succ; with none, fresh rows are generated
        // instead.
        if (taskInfos != null && taskInfos.Count > 0)
        {
            Debug.Log("RefreshTask!!!!!!!!ING");
            for (int i = 0; i < taskInfos.Count; i++)
            {
                JsonData temp = new JsonData();
                temp["tbl"] = Constant.tbl_player_daily_task;
                temp["data"] = taskInfos[i].ToString();
                deleteList.Add(temp);
            }
            sync["delete"] = deleteList;
            jsonData["ec"] = 0;
            jsonData["sync"] = sync;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
        }
        else
        {
            // When the table is empty or the query returns null, InitDailyTaskService builds the
            // rows. succ then receives this method's still-empty jsonData, not the init reply.
            InitDailyTaskService(json =>
            {
                if (succ != null)
                {
                    succ(jsonData);
                }
            });
        }


    }

    /// <summary>
    /// 初始化每日任务列表API
    /// </summary>
    public void InitDailyTaskService(Action<JsonData> succ)
    {
        //生成任务列表
        List<DailyTask> taskTemplateInfos = DAO<DailyTask>.GetAllInfos("DailyTask");
        // Builds one row per template in template order, all Ongoing with Param2 0, so each call
        // resets every task's progress.
        JsonData jsonData = new JsonData();
        JsonData sync = new JsonData();
        JsonData update = new JsonData();
        // Two distinct positions in 0 to 9 are drawn, since Random.Range's int upper bound is
        // exclusive. The loop redraws the second until it differs from the first, so only the
        // first ten templates can be picked.
        int SpecialTask1 = UnityEngine.Random.Range(0, 10);
        int SpecialTask2 = 0;
        while (true)
        {
            SpecialTask2 = UnityEngine.Random.Range(0, 10);
            if (SpecialTask1 != SpecialTask2)
            {
                break;
            }
        }
        bool isNewDay = false;
        int task_id = 0;
        // The last day this ran is kept in PlayerPrefs as the local day of year. Storing today
        // here makes any later call on the same day take the not-new-day branch.
        Int32 lastcell = PlayerPrefs.GetInt("TaskcellDay", 0);
        Int32 thiscell = System.DateTime.Now.DayOfYear;
        if (thiscell != lastcell)
        {
            PlayerPrefs.SetInt("TaskcellDay", thiscell);
            isNewDay = true;
        }
        foreach (var info in taskTemplateInfos)
        {
            JsonData dataObj = new JsonData();
            dataObj["tbl"] = Constant.tbl_player_daily_task;
            T_PlayerDailyTask taskInfo = new T_PlayerDailyTask();
            taskInfo.PlayerId = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id;
            taskInfo.TaskId = info.id;
            taskInfo.Series = 1;
            taskInfo.Degree = 1;
            taskInfo.Day = 1;
            taskInfo.Param1 = info.param1;
            taskInfo.Param2 = 0;
            // On a new day the two drawn positions get Param3 set to AffiliateHaveFinish and the
            // rest get 0; for example, draws 3 and 7 mark the fourth and eighth templates.
            // getAwardList doubles rewards for any nonzero Param3.
            if (isNewDay)
            {
                if (task_id == SpecialTask1 || task_id == SpecialTask2)
                {
                    taskInfo.Param3 = (int)AdState.AffiliateHaveFinish;
                }
                else
                {
                    taskInfo.Param3 = 0;
                }
            }
            else
            {
                // On the same day the existing Param3 is carried over. It is looked up by task_id
                // equal to position plus one, so the first template reads the row with task_id 1,
                // and a missing row gives 0.
                T_PlayerDailyTask dataTemp = DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task", "task_id", task_id + 1);
                if (dataTemp != null)
                {
                    taskInfo.Param3 = dataTemp.Param3;
                }
                else
                {
                    taskInfo.Param3 = 0;
                }
            }
            taskInfo.Status = (int)DailyTaskStatus.Ongoing;
            dataObj["data"] = taskInfo.ToString();
            update.Add(dataObj);
            // task_id counts the template's position in the list, not its id.
            task_id++;
        }
        jsonData["ec"] = 0;
        sync["update"] = update;
        jsonData["sync"] = sync;
        Debug.Log("DailyTaskServiceDATA!!!!!!!!" + jsonData.ToJson());
        DataManager.Instance.handleData(jsonData, true, false, succ, null);
    }

    /// <summary>
    /// 获得每日任务的奖励API
    /// </summary>
    public void GetDailyAward(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {

        // Every outcome, error or success, is reported through handleData with an ec code; only
        // the reward path fills a sync.
        JsonData jsonData = new JsonData();
        string taskId = string.Empty;
        requestParam.TryGetValue("TaskId", out taskId);
        string pid = string.Empty;
        requestParam.TryGetValue("pid", out pid);

        // Both TaskId and pid are required and must be numeric text, since int.Parse is applied to
        // them next.
        if (string.IsNullOrEmpty(taskId) || string.IsNullOrEmpty(pid))
        {
            jsonData["ec"] = GameErrorCode.PARAM_LACK;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }
        int taskID = int.Parse(taskId);
        int id = int.Parse(pid);

        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", id);
        if (player == null)
        {
            jsonData["ec"] = GameErrorCode.USER_NOT_EXIST;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }

        // The task row is found by both player and task id, whereas getAwardList looks up its row
        // by task id alone.
        T_PlayerDailyTask task = DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task", "player_id", id, "task_id", taskID);
        if (task == null)
        {
            jsonData["ec"] = GameErrorCode.RECORD_NOT_EXIST;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }
        // Status checks run in order: 0 gives ec 1002, Ongoing 1004 and Done 1003, and only
        // ToBeDone grants the reward. Any other status value reaches the success reply with an
        // empty sync.
        if (task.Status == 0)
        {
            jsonData["ec"] = 1002;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }
        if (task.Status == (int)DailyTaskStatus.Ongoing)
        {
            //任务尚未完成
            jsonData["ec"] = 1004;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }
        if (task.Status == (int)DailyTaskStatus.Done)
        {
            //该每日任务奖励已经领取
            jsonData["ec"] = 1003;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }
        JsonData sync = new JsonData();
        if (task.Status == (int)DailyTaskStatus.ToBeDone)
        {
            //这里给该玩家增加奖品
            List<int[]> awardList = getAwardList(taskId);
            // An empty award list, as when the template is missing, is reported as
            // RECORD_NOT_EXIST, and the task stays ToBeDone.
            if (awardList.Count == 0)
            {
                jsonData["ec"] = GameErrorCode.RECORD_NOT_EXIST;
                DataManager.Instance.handleData(jsonData, true, false, succ, null);
                return;
            }
            // These maps and the first dictionary are filled by addItem for each award, then
            // handed together to getItemInfoSyncMap, which builds the sync from them.
            T_PlayerMoney playerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", id);
            Dictionary<string, T_PlayerConsumable> playerItemMap = new Dictionary<string, T_PlayerConsumable>();
            Dictionary<string, T_PlayerMaterial> playerMaterialMap = new Dictionary<string, T_PlayerMaterial>();
            Dictionary<string, T_PlayerFragment> playerFragmentMap = new Dictionary<string, T_PlayerFragment>();
            Dictionary<string, T_PlayerWeapon> playerWeaponMap = new Dictionary<string, T_PlayerWeapon>();
            Dictionary<string, bool> first = new Dictionary<string, bool>();
            Dictionary<string, T_PlayerSkill> playerSkillMap = new Dictionary<string, T_PlayerSkill>();
            Dictionary<string, T_PlayerDecoration> playerDecorationMap = new Dictionary<string, T_PlayerDecoration>();
            Dictionary<string, T_PlayerLansq> playerLansqMap = new Dictionary<string, T_PlayerLansq>();
            Dictionary<string, T_PlayerLansqForce> playerLansqForceMap = new Dictionary<string, T_PlayerLansqForce>();
            foreach (int[] temp in awardList)
            {
                ServiceUtil.Instance.addItem(player, playerMoney, playerItemMap, playerMaterialMap, playerFragmentMap, playerWeaponMap, temp, id, first
        , playerSkillMap, playerDecorationMap, playerLansqMap, playerLansqForceMap);
            }
            sync = ServiceUtil.Instance.getItemInfoSyncMap(player, playerMoney, playerItemMap, playerMaterialMap, playerFragmentMap
                , playerWeaponMap, playerSkillMap, playerDecorationMap, playerLansqMap, playerLansqForceMap, first);
            // Status is set to Done before the task is added to the sync, so the written row
            // records the reward as taken and a second claim gets ec 1003.
            task.Status = (int)DailyTaskStatus.Done;
            ServiceUtil.Instance.addPlayerDailyTaskToSync(task, sync);
        }
        jsonData["ec"] = GameErrorCode.SUCCESS;
        jsonData["sync"] = sync;
        DataManager.Instance.handleData(jsonData, true, false, succ, null);
    }

    /// <summary>
    /// 得到奖励列表
    /// </summary>
    public List<int[]> getAwardList(string id)
    {
        // Returns up to three entries of {item id, amount, rev id} from the template's item1 to
        // item3 slots, skipping slots whose id is 0; an unknown template yields an empty list.
        List<int[]> awardList = new List<int[]>();
        DailyTask daily_task = DAO<DailyTask>.GetInfoWithCondition("DailyTask", "id", id);
        T_PlayerDailyTask player_task = DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task", "task_id", id);
        int reward_count = 1;
        // A stored row with a nonzero Param3 doubles every amount, so an item1_num of 50 becomes
        // 100. With no stored row the count stays 1.
        if (player_task != null && player_task.Param3 != 0)
        {
            reward_count = 2;
        }
        if (daily_task == null)
        {
            Debug.Log("=======archivement not found in data db=======");
            return awardList;
        }
        if (daily_task.item1_id != 0)
        {
            int[] item = new int[3];
            item[0] = daily_task.item1_id;
            item[1] = daily_task.item1_num * reward_count;
            item[2] = daily_task.item1_rev_id;
            awardList.Add(item);
        }

        if (daily_task.item2_id != 0)
        {
            int[] item = new int[3];
            item[0] = daily_task.item2_id;
            item[1] = daily_task.item2_num * reward_count;
            item[2] = daily_task.item2_rev_id;
            awardList.Add(item);
        }
        if (daily_task.item3_id != 0)
        {
            int[] item = new int[3];
            item[0] = daily_task.item3_id;
            item[1] = daily_task.item3_num * reward_count;
            item[2] = daily_task.item3_rev_id;
            awardList.Add(item);
        }
        return awardList;
    }

    /// <summary>
    /// 更新击杀指定兵种每日任务列表API
    /// </summary>
    public void UpdateTargetDailyTaskService(Action<JsonData> succ)
    {
        // Sends the cached kill-target rows as updates. With an empty cache nothing is sent and
        // succ is not called.
        if (KillTargetPlayer_DailyTask.Count > 0)
        {
            JsonData jsonData = new JsonData();
            JsonData sync = new JsonData();
            JsonData insert = new JsonData();
            for (int i = 0; i < KillTargetPlayer_DailyTask.Count; i++)
            {
                JsonData temp = new JsonData();
                temp["tbl"] = Constant.tbl_player_daily_task;
                temp["data"] = KillTargetPlayer_DailyTask[i].ToString();
                insert.Add(temp);
            }
            sync["update"] = insert;
            jsonData["ec"] = 0;
            jsonData["sync"] = sync;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
        }
    }

    /// <summary>
    /// 检查是否完成任务
    /// </summary>
    public void CheckDailyTask(TaskEventData eventData, DailyTaskType TaskType)
    {
        // Counts one kill for every cached task of this type whose Param1 equals the victim pawn's
        // ConfigData.tag, then flags ToBeDone once Param2 reaches the template's param2. For
        // example, with param2 5 and Param2 4, a matching kill gives 5 and ToBeDone. Done rows
        // keep their status.
        List<DailyTask> taskTemplateInfos = DAO<DailyTask>.GetInfosWithCondition("DailyTask", "type", (int)TaskType);
        for (int i = 0; i < KillTargetPlayer_DailyTask.Count; i++)
        {
            for (int j = 0; j < taskTemplateInfos.Count; j++)
            {
                if (KillTargetPlayer_DailyTask[i].TaskId == taskTemplateInfos[j].id)
                {
                    if ((eventData.victim as Pawn).ConfigData.tag == KillTargetPlayer_DailyTask[i].Param1)
                    {
                        KillTargetPlayer_DailyTask[i].Param2 += 1;
                    }
                    if (KillTargetPlayer_DailyTask[i].Param2 >= taskTemplateInfos[j].param2 && KillTargetPlayer_DailyTask[i].Status != (int)DailyTaskStatus.Done)
                    {
                        KillTargetPlayer_DailyTask[i].Status = (int)DailyTaskStatus.ToBeDone;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取每日任务信息
    /// </summary>
    public void GetTaskInfo()
    {
        // Rebuilds the cache from the table, dropping any unsent in-memory progress. Rows with
        // Param1 of 0 or below are left out.
        KillTargetPlayer_DailyTask.Clear();
        List<T_PlayerDailyTask> taskInfos = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        if (taskInfos != null)
        {
            for (int i = 0; i < taskInfos.Count; i++)
            {
                if (taskInfos[i].Param1 > 0)
                {
                    KillTargetPlayer_DailyTask.Add(taskInfos[i]);
                }
            }
        }
    }
    /// <summary>
    /// 清除已完成的战场击杀指定兵种任务
    /// </summary>
    public void ClearTargetKillTaskList()
    {
        KillTargetPlayer_DailyTask.Clear();
    }

    /// <summary>
    /// 完成指定每日任务（后台运营活动操作）
    /// </summary>
    public void CompleteDailyTaskForHandle(int TaskID, Action<JsonData> succ)
    {
        // Forces the given template's task to ToBeDone with Param2 at its target, but only for
        // rows still Ongoing; rows already ToBeDone or Done keep their values. All rows are then
        // written back, and nothing is sent if the row query or the template lookup returns null.
        JsonData jsonData = new JsonData();
        List<T_PlayerDailyTask> taskInfos = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        DailyTask taskTemplateInfo = DAO<DailyTask>.GetById(TaskID);
        if (taskInfos != null && taskTemplateInfo != null)
        {
            int i;
            for (i = 0; i < taskInfos.Count; i++)
            {
                if (taskTemplateInfo.id == taskInfos[i].TaskId && taskInfos[i].Status == (int)DailyTaskStatus.Ongoing)
                {
                    taskInfos[i].Status = (int)DailyTaskStatus.ToBeDone;
                    taskInfos[i].Param2 = taskTemplateInfo.param2;
                }
            }
            JsonData sync = new JsonData();
            JsonData insert = new JsonData();
            for (i = 0; i < taskInfos.Count; i++)
            {
                JsonData temp = new JsonData();
                temp["tbl"] = Constant.tbl_player_daily_task;
                temp["data"] = taskInfos[i].ToString();
                insert.Add(temp);
            }
            sync["update"] = insert;
            jsonData["ec"] = 0;
            jsonData["sync"] = sync;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
        }
    }
}
