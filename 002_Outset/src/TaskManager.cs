/*
 * Keeps the task list for the current PVE stage and decides when the stage ends.
 * InitTaskWithStageId reads LevelResult rows for a level, either all of them or one task phase,
 * and builds one Task subclass per row through AddTask. The many On... methods forward gameplay
 * happenings to the matching events. Once _gameStart is set, Update runs each frame through
 * GameRoot, raising onUpdate and then CheckGameEnd, which scans the tasks for a failing task, a
 * finished intermediate phase or a winning task. A win or loss stores a report closure in
 * _notifyGameEnd, a coroutine sends it after a delay, and NotifyGameEnd stops the checks and drops
 * any pending report.
 */
using System.Collections.Generic;
using Outset;
using UnityEngine;

//管理关卡任务的全局单例
public class TaskManager : FrameWork.Singleton<TaskManager>, PVEGameEvents.GameEventSender
{

    /// <summary>
    /// Phase currently loaded; set by the two-argument InitTaskWithStageId, and moved one past the
    /// requested phase when that phase yields no rows.
    /// </summary>
    private int curTaskPhase;

    /// <summary>
    /// Highest task_phase among the level's rows; computed only when the phase query comes back
    /// null, zeroed when phase 0 is requested, and otherwise kept from an earlier load.
    /// </summary>
    private int totalTaskPhase;
    public int CurTaskPhase
    {
        get
        {
            return curTaskPhase;
        }
    }
    public int TotalTaskPhase
    {
        get
        {
            return totalTaskPhase;
        }
    }
    /// <summary>
    /// Once true, CheckGameEnd does no scanning; set when a win or loss is decided, cleared by
    /// Clear and OnRevival.
    /// </summary>
    public bool GameOverChecked
    {
        get { return _gameOverChecked; }
        set { _gameOverChecked = value; }
    }
    private int _stageId = 0;
    /// <summary>
    /// Tasks of the loaded stage or phase in row order; CheckGameEnd scans them in this order, so
    /// the first task that meets a win or loss condition decides the outcome.
    /// </summary>
    private List<Task> _taskList = new List<Task>();

    /// <summary>
    /// Builds a new list on every read, keeping tasks that are valid and are not failure
    /// conditions; it is static, so it reads the list through the singleton instance.
    /// </summary>
    public static List<Task> CurrentStageTaskList
    {
        get
        {
            var list = new List<Task>();
            var tm = FrameWork.Singleton<TaskManager>.Instance;
            for (var i = 0; i < tm._taskList.Count; i++)
            {
                if (tm._taskList[i].IsValid && !tm._taskList[i].FailedWhenComplete)
                {
                    list.Add(tm._taskList[i]);
                }
            }
            return list;
        }
    }


    /// <summary>
    /// Failing task that ended the stage, stored just before the loss is scheduled; Clear does not
    /// reset it.
    /// </summary>
    public Task CurFailtask = null;
    /// <summary>
    /// Set from outside to make CheckGameEnd advance to the next phase; consumed and reset there.
    /// </summary>
    public bool IsPush = false;
    /// <summary>
    /// Reset to false on each phased load; when true on the last phase, a win waits for the bullet
    /// fly animation.
    /// </summary>
    public bool IsNeedClose_Up = false;
    /// <summary>
    /// Stops the phase-complete step in CheckGameEnd from repeating every frame until IsPush has
    /// been handled.
    /// </summary>
    private bool IsShowPushButtton = false;
    private bool _gameOverChecked = false;
    /// <summary>
    /// Gates Update: no per-frame event or end check runs until OnGameStart, OnRevival or the
    /// phased reset sets it.
    /// </summary>
    private bool _gameStart = false;
    /// <summary>
    /// Default win delay; overwritten from the stage's delay when a win is decided, and zeroed
    /// after the win report is sent.
    /// </summary>
    public float _taskWinCallbackDelay = 0.5f;
    /// <summary>
    /// Forced to 0 when a loss is decided, so the loss is reported without an added wait.
    /// </summary>
    public float _taskFailCallbackDelay = 0;
    /// <summary>
    /// Pending end-of-game report built by DoTaskWin or DoTaskLose and sent by TaskWin or TaskLose;
    /// null means nothing is pending.
    /// </summary>
    private GameEventNofifier _notifyGameEnd = null;

    /// <summary>
    /// Each On... method below raises one of these events with the caller's TaskEventData, and does
    /// nothing when it has no subscribers.
    /// </summary>
    public event Task.EventHandler onGameStart;
    public event Task.EventHandler onTaskStart;
    public event Task.EventHandler onKill;
    public event Task.EventHandler onGameEnd;
    public event Task.EventHandler onBossEscape;
    public event Task.EventHandler onUpdate;
    public event Task.EventHandler onHeadshoot;
    public event Task.EventHandler onMultipleKill;
    public event Task.EventHandler onLimbaShoot;
    public event Task.EventHandler onChestShoot;
    public event Task.EventHandler onDounbleHeadShoot;
    public event Task.EventHandler onTribleHeadShoot;
    public event Task.EventHandler onComboHeadShoot;
    public event Task.EventHandler onHoldBreath;
    public event Task.EventHandler onGemkill;
    public event Task.EventHandler onBombBoom;
    public event Task.EventHandler onUseSkill;
    public event Task.EventHandler onComboKill;
    public event Task.EventHandler onMissKill;
    public event Task.EventHandler onFire;
    public event Task.EventHandler onExecute;
    public event Task.EventHandler onRanklevel;
    public event Task.EventHandler onTargetEscape;
    public event Task.EventHandler onUpdateTaskPhase;

    private float delaytimer = 0;

    /// <summary>
    /// Drops the tasks, resets the stage id and run flags, and nulls the event fields listed here
    /// so handlers added for the previous stage are no longer called; the phase counters, IsPush
    /// and the push-button flag keep their values.
    /// </summary>
    public void Clear()
    {
        _taskList.Clear();
        _stageId = 0;
        onGameStart = null;
        onKill = null;
        onGameEnd = null;
        onMissKill = null;
        onBossEscape = null;
        onUpdate = null;
        onHeadshoot = null;
        onLimbaShoot = null;
        onChestShoot = null;
        onDounbleHeadShoot = null;
        onTribleHeadShoot = null;
        onGemkill = null;
        onBombBoom = null;
        onUseSkill = null;
        onComboKill = null;
        onComboHeadShoot = null;
        onFire = null;
        onExecute = null;
        onRanklevel = null;
        onTargetEscape = null;
        onUpdateTaskPhase = null;
        onTaskStart = null;
        _gameStart = false;
        _gameOverChecked = false;
        _notifyGameEnd = null;
    }

    /// <summary>
    /// Hooks Update and OnDestroy into GameRoot's callbacks, which is what drives the per-frame end
    /// check.
    /// </summary>
    public void Init()
    {
        GameRoot.Instance.onUpdate += this.Update;
        GameRoot.Instance.onDestroy += this.OnDestroy;
    }

    /// <summary>
    /// Lets play resume after a revival: clears the game-over flag so CheckGameEnd works again,
    /// re-enables Update, and calls OnRevival on each TaskPlayerDead in the list.
    /// </summary>
    public void OnRevival()
    {
        _gameOverChecked = false;
        _gameStart = true;
        for (int i = 0; i < _taskList.Count; i++)
        {
            if (_taskList[i] is TaskPlayerDead)
            {
                TaskPlayerDead taskPlayerDead = (TaskPlayerDead)_taskList[i];
                if (taskPlayerDead != null)
                {
                    taskPlayerDead.OnRevival();
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Per-frame step once started: raises onUpdate with no data, then runs the end check, whose
    /// result is not used.
    /// </summary>
    void Update()
    {
        if (!_gameStart)
            return;

        if (onUpdate != null)
            onUpdate(null);

        CheckGameEnd(true);
    }

    // 阶段开始事件
    public void OnTaskStart(TaskEventData eventData)
    {
        if (onTaskStart != null)
            onTaskStart(eventData);
    }

    //游戏开始事件
    public void OnGameStart(TaskEventData eventData = null)
    {
        // Enables Update's per-frame checks; before this, completed tasks are not acted on.
        _gameStart = true;
        if (onGameStart != null)
            onGameStart(eventData);

        // Also asks DailyTaskService for its task info.
        DailyTaskService.Instance.GetTaskInfo();
    }

    //击杀事件
    public void OnKill(TaskEventData eventData)
    {
        if (onKill != null)
            onKill(eventData);

        // Kills are also passed to the daily-task check as KillTarget progress.
        DailyTaskService.Instance.CheckDailyTask(eventData,DailyTaskType.KillTarget);
    }
    //失误击杀事件
    public void OnMissKill(TaskEventData eventData)
    {
        if (onMissKill != null)
            onMissKill(eventData);
    }

    public void OnComboKill(TaskEventData eventData)
    {
        if (onComboKill != null)
            onComboKill(eventData);
    }


    public void OnComboHeadShoot(TaskEventData eventData)
    {
        if (onComboHeadShoot != null)
            onComboHeadShoot(eventData);
    }


    public void OnBossEscape(TaskEventData eventData)
    {
        if (onBossEscape != null)
            onBossEscape(eventData);
    }

    //爆头事件
    public void OnHeadShoot(TaskEventData eventData)
    {
        if (onHeadshoot != null)
            onHeadshoot(eventData);
    }

    public void OnMultipleKill(TaskEventData eventData)
    {
        if (onMultipleKill != null)
            onMultipleKill(eventData);
    }
    //击中肢体
    public void OnLimbaShoot(TaskEventData eventData)
    {
        if (onLimbaShoot != null)
            onLimbaShoot(eventData);
    }
    //屏气
    public void OnHoldBreath(TaskEventData eventData)
    {
        if (onHoldBreath != null)
            onHoldBreath(eventData);
    }

    public void OnDoubleHeadShoot(TaskEventData eventData)
    {
        if (onDounbleHeadShoot != null)
            onDounbleHeadShoot(eventData);
    }

    public void OnTribleHeadShoot(TaskEventData eventData)
    {
        if (onTribleHeadShoot != null)
            onTribleHeadShoot(eventData);
    }

    public void OnChestShoot(TaskEventData eventData)
    {
        if (onChestShoot != null)
            onChestShoot(eventData);
    }

    public void OnGemSkill(TaskEventData eventData)
    {
        if (onGemkill != null)
            onGemkill(eventData);
    }
    //炸死炸弹事件
    public void OnBombBoom(TaskEventData eventData)
    {
        if (onBombBoom != null)
            onBombBoom(eventData);
    }

    //技能使用
    public void OnUseSkill(TaskEventData eventData)
    {
        if (onUseSkill != null)
            onUseSkill(eventData);
    }

    public void OnFire(TaskEventData eventData)
    {
        if (onFire != null)
            onFire(eventData);
    }

    public void OnExecute(TaskEventData eventData)
    {
        if (onExecute != null)
            onExecute(eventData);
    }
    //战力评级
    public void OnRanklevel(TaskEventData eventData){
        if (onRanklevel != null)
            onRanklevel(eventData);
    }

    public void OnTargetEscape(TaskEventData eventData)
    {
        if (onTargetEscape != null)
            onTargetEscape(eventData);
    }

    // 通知刷新阶段数量
    public void OnUpdateTaskPhase(TaskEventData eventData)
    {
        if (onUpdateTaskPhase != null)
            onUpdateTaskPhase(eventData);
    }

    /// <summary>
    /// Creates a task of type T, lets it read its settings from the row, registers it, then keeps
    /// it in _taskList; T needs a parameterless constructor.
    /// </summary>
    private void AddTask<T>(Outset.LevelResult data) where T : Task, new()
    {
        var task = new T();
        task.InitWithData(data);
        task.Register();
        _taskList.Add(task);
    }

    /// <summary>
    /// Full-stage reload: Clear, then load every row of the level; _gameStart stays false until
    /// OnGameStart.
    /// </summary>
    public void ResetTaskWithStageId(int stageId)
    {
        Clear();
        InitTaskWithStageId(stageId);
    }

    /// <summary>
    /// Phase reload used mid-game: Clear turns _gameStart off, so it is set back to true and Update
    /// keeps checking while the next phase's tasks load.
    /// </summary>
    public void ResetTaskWithStageId(int stageId,int taskPhase)
    {
        Clear();
        _gameStart = true;
        InitTaskWithStageId(stageId,taskPhase);
    }

    // 初始化
    public void InitTaskWithStageId(int stageId)
    {
        _stageId = stageId;
        // Reads all LevelResult rows whose level_id equals stageId; a null result is logged and
        // leaves the task list empty.
        var data = DAO<Outset.LevelResult>.GetInfosWithCondition("LevelResult", new object[] { "level_id", stageId });
        if (data == null)
        {
            Debug.Log(string.Format("invalid stage id : {0}", stageId));
            return;
        }

        // Each row's type picks a Task subclass; types with no case are skipped, and
        // CrossTersoecond builds a TaskTimeReached just like TimeReached.
        for (var i = 0; i < data.Count; i++)
        {
            switch (data[i].type)
            {
                case (int)TaskType.All:
                    this.AddTask<TaskKillAll>(data[i]);
                    break;
                case (int)TaskType.TimeLimit:
                    this.AddTask<TaskTimeLimit>(data[i]);
                    break;
                case (int)TaskType.Combo:
                    this.AddTask<TaskCombo>(data[i]);
                    break;
                case (int)TaskType.Headshot:
                    this.AddTask<TaskHeadshot>(data[i]);
                    break;
                case (int)TaskType.UseGrenade:
                    this.AddTask<TaskUseGrenade>(data[i]);
                    break;
                case (int)TaskType.UseMedkit:
                    this.AddTask<TaskUseMedkit>(data[i]);
                    break;
                case (int)TaskType.UseRPG:
                    this.AddTask<TaskUseRPG>(data[i]);
                    break;
                case (int)TaskType.Focusing:
                    this.AddTask<TaskUseFocus>(data[i]);
                    break;
                case (int)TaskType.KillTarget:
                    this.AddTask<TaskKillTarget>(data[i]);
                    break;
                case (int)TaskType.BarrelExplosion:
                    this.AddTask<TaskBarrelExplosion>(data[i]);
                    break;
                case (int)TaskType.DestroyVehicle:
                    this.AddTask<TaskDestroyVehicle>(data[i]);
                    break;
                case (int)TaskType.BoomBoom:
                    this.AddTask<TaskBombboom>(data[i]);
                    break;
                case (int)TaskType.PlayerDead:          
                    this.AddTask<TaskPlayerDead>(data[i]);
                    break;
                case (int)TaskType.TimeReached:
                    this.AddTask<TaskTimeReached>(data[i]);
                    break;
                case (int)TaskType.BossEscape:
                    this.AddTask<TaskBossEscape>(data[i]);
                    break;
                case (int)TaskType.HpLimit:
                    this.AddTask<TaskHpLimit>(data[i]);
                    break;
                case (int)TaskType.OnlyUseWeapon:
                    this.AddTask<TaskOnlyUseWeapon>(data[i]);
                    break;
                case (int)TaskType.CrossTersoecond:
                    this.AddTask<TaskTimeReached>(data[i]);
                    break;
                case (int)TaskType.SaveHostage:
                    this.AddTask<TaskSaveHostage>(data[i]);
                    break;
                case (int)TaskType.Protect:
                    this.AddTask<TaskProtect>(data[i]);
                    break;
                case (int)TaskType.Execute:
                    this.AddTask<TaskExecute>(data[i]);
                    break;
                case (int)TaskType.BattleRank:
                    this.AddTask<TaskBattleRank>(data[i]);
                    break;
                case (int)TaskType.TargetEscape:
                    this.AddTask<TaskTargetEscape>(data[i]);
                    break;
                case (int)TaskType.WaveReached:
                    this.AddTask<TaskWaveReached>(data[i]);
                    break;
                case (int)TaskType.ShootLimb:
                    this.AddTask<TaskShootLimb>(data[i]);
                    break;
            }
        }
        // Raised with no event data after every row has been added.
        OnTaskStart(null);
    }


    /// <summary>
    /// Loads only one phase's rows. Example: with rows of phases 1, 1, 2 and 3 and taskphase 0, if
    /// the phase-0 query yields null, curTaskPhase becomes 1, the two phase-1 rows are loaded and
    /// totalTaskPhase becomes 3; a later call for phase 2 finds its row directly and totalTaskPhase
    /// stays 3.
    /// </summary>
    public void InitTaskWithStageId(int stageId, int taskphase)
    {
        _stageId = stageId;
        curTaskPhase = taskphase;
        IsNeedClose_Up = false;
        var data = DAO<Outset.LevelResult>.GetInfosWithCondition("LevelResult", new object[] { "level_id", stageId,"task_phase",curTaskPhase });

        // A request for phase 0 resets the total; a later phase keeps the total found earlier
        // unless its own query comes back null.
        if (curTaskPhase == 0)
            totalTaskPhase = 0;

        if (data == null)
        {
            // No rows for the requested phase: move to the next phase and rebuild data from all of
            // the level's rows, taking the rows of that phase and the largest task_phase as the
            // total.
            curTaskPhase =taskphase+1;
            data=new List<Outset.LevelResult>();
            totalTaskPhase = 0;
            var list = DAO<Outset.LevelResult>.GetInfosWithCondition("LevelResult", new object[] { "level_id", stageId });
            
            for(int i=0;i<list.Count;i++){

                if (list[i].task_phase == curTaskPhase)
                    data.Add(list[i]);

                if (totalTaskPhase < list[i].task_phase)
                    totalTaskPhase = list[i].task_phase;

            }

        }

        if (data == null)
        {
            Debug.Log(string.Format("invalid stage id : {0}", stageId));
            return;
        }

        for (var i = 0; i < data.Count; i++)
        {
            switch (data[i].type)
            {
                case (int)TaskType.All:
                    this.AddTask<TaskKillAll>(data[i]);
                    break;
                case (int)TaskType.TimeLimit:
                    this.AddTask<TaskTimeLimit>(data[i]);
                    break;
                case (int)TaskType.Combo:
                    this.AddTask<TaskCombo>(data[i]);
                    break;
                case (int)TaskType.Headshot:
                    this.AddTask<TaskHeadshot>(data[i]);
                    break;
                case (int)TaskType.UseGrenade:
                    this.AddTask<TaskUseGrenade>(data[i]);
                    break;
                case (int)TaskType.UseMedkit:
                    this.AddTask<TaskUseMedkit>(data[i]);
                    break;
                case (int)TaskType.UseRPG:
                    this.AddTask<TaskUseRPG>(data[i]);
                    break;
                case (int)TaskType.Focusing:
                    this.AddTask<TaskUseFocus>(data[i]);
                    break;
                case (int)TaskType.KillTarget:
                    this.AddTask<TaskKillTarget>(data[i]);
                    break;
                case (int)TaskType.BarrelExplosion:
                    this.AddTask<TaskBarrelExplosion>(data[i]);
                    break;
                case (int)TaskType.DestroyVehicle:
                    this.AddTask<TaskDestroyVehicle>(data[i]);
                    break;
                case (int)TaskType.BoomBoom:
                    this.AddTask<TaskBombboom>(data[i]);
                    break;
                case (int)TaskType.PlayerDead:
                    this.AddTask<TaskPlayerDead>(data[i]);
                    break;
                case (int)TaskType.TimeReached:
                    this.AddTask<TaskTimeReached>(data[i]);
                    break;
                case (int)TaskType.BossEscape:
                    this.AddTask<TaskBossEscape>(data[i]);
                    break;
                case (int)TaskType.HpLimit:
                    this.AddTask<TaskHpLimit>(data[i]);
                    break;
                case (int)TaskType.OnlyUseWeapon:
                    this.AddTask<TaskOnlyUseWeapon>(data[i]);
                    break;
                case (int)TaskType.CrossTersoecond:
                    this.AddTask<TaskTimeReached>(data[i]);
                    break;
                case (int)TaskType.SaveHostage:
                    this.AddTask<TaskSaveHostage>(data[i]);
                    break;
                case (int)TaskType.Protect:
                    this.AddTask<TaskProtect>(data[i]);
                    break;
                case (int)TaskType.Execute:
                    this.AddTask<TaskExecute>(data[i]);
                    break;
                case (int)TaskType.BattleRank:
                    this.AddTask<TaskBattleRank>(data[i]);
                    break;
                case (int)TaskType.TargetEscape:
                    this.AddTask<TaskTargetEscape>(data[i]);
                    break;
                case (int)TaskType.WaveReached:
                    this.AddTask<TaskWaveReached>(data[i]);
                    break;
                case (int)TaskType.ShootLimb:
                    this.AddTask<TaskShootLimb>(data[i]);
                    break;
            }
        }
        OnTaskStart(null);
    }

    /// <summary>
    /// Static switch; when false, CheckGameEnd returns true without looking at any task.
    /// </summary>
    public static bool enableCheckLevelEnd = true;

    private bool CheckGameEnd(bool callback)
    {
        // Reports the run as ended, without scanning, once a win or loss has been decided or while
        // checks are disabled.
        if (_gameOverChecked || !enableCheckLevelEnd)
        {
            return true;
        }

        // The first win or loss found returns at once and later tasks are not looked at; the
        // phase-complete and push branches do not return, so the scan goes on.
        for (var i = 0; i < _taskList.Count; i++)
        {
            var task = _taskList[i];

            var taskPhase=task.TaskPhase;

            // A completed failure condition ends the stage as a loss: BtManager's state is quit,
            // the failing task is stored, and its report is scheduled with no delay.
            if (task.FailedWhenComplete && task.IsComplete)
            {
                if (task.TaskPhase == taskPhase || task.TaskPhase == 0){
                    BtManager.Instance.QuitBtState();
                    _taskFailCallbackDelay = 0;
                    _gameOverChecked = true;
                    CurFailtask = task;
                    DoTaskLose(i);
                    StartCoroutine(TaskLose(_taskFailCallbackDelay));
                    return true;
                }
            }
				
            // A completed task with a non-zero phase that is neither a win nor a loss condition
            // ends an intermediate phase, provided the player is alive and no push is pending or
            // shown. The alive pawns are stored for KillAll, the player is made god outside the
            // TutorialSkillSecond tutorial phase, and the weapon's move state is turned on.
            if (task.IsComplete && ActorManager.Instance.LocalPlayer.IsAlived && task.TaskPhase != 0 && !(task.SuccessWhenComplete || task.FailedWhenComplete) && !IsPush && !IsShowPushButtton)
			{
                for (int k=0;k<Pawn.AlivedPawns.Count;k++){
                    bots.Add(Pawn.AlivedPawns[k]);
                }
					
                if(GlobalMiscData.TutorialPhase!=TutorialPhase.TutorialSkillSecond)
                    (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase).god=true;
				(ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.ChangeshowMoveState(true);
				// With ammo left, the move button is simply shown; level 100103 also turns the
				// attack control and crosshair back on.
				if ((ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CurrAmmo > 0)
				{
                    IsShowPushButtton = true;

                    if(FrameWork.Singleton<SectionManager>.Instance.CurLevelId==100103){
                        PVEUIManager.Instance.HideAttackControl(false);
                        PVEUIManager.Instance.crosshairMng.gameObject.SetActive(true);

                    }

					PVEUIManager.Instance.control.ShowMoveBtn();

				}
				else
				{

					// With an empty magazine, the button is shown, CurrAmmo is set to
					// CurrAmmoTotal and the weapon is fast-reloaded.
					IsShowPushButtton = true;
					PVEUIManager.Instance.control.ShowMoveBtn();
					(ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CurrAmmo = (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CurrAmmoTotal;
					(ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.FastReload();
				}

			}
			else if (IsPush)
			{
                // When IsPush is set, the phase advances: enemies stored earlier are hidden after
                // one second, and the stage reloads with the next phase number.
                StartCoroutine(KillAll(1.0f));
                // Example: a phase-2 task leads to ResetTaskWithStageId(level, 3); if no rows
                // exist for phase 3, the phased loader moves on to 4.
                taskPhase++;


				FrameWork.Singleton<TaskManager>.Instance.ResetTaskWithStageId(FrameWork.Singleton<SectionManager>.Instance.CurLevelId, taskPhase);
				TaskLevel.Instance.OnTaskPhaseEventFire();
				// Both push flags are cleared so the new phase can show the move button again.
				IsPush = false;
                IsShowPushButtton = false;
			}
            else if (task.SuccessWhenComplete && task.IsComplete && ActorManager.Instance.LocalPlayer.IsAlived)
            {
                // A completed win condition while the player is alive ends the stage as a win,
                // delayed by the stage's configured delay; _gameOverChecked is set first, so no
                // other outcome can be decided in the meantime.
                if (task.TaskPhase == taskPhase  || task.TaskPhase == 0)
                {
                    _taskWinCallbackDelay =FrameWork.Singleton<SectionManager>.Instance.stageLevel.delay;
                    _gameOverChecked = true;


                    // If the player's target or die target is a BombActionController, the win is
                    // scheduled at once.
                    if (ActorManager.Instance.LocalPlayer.AIAgent.Target is BombActionController || ActorManager.Instance.LocalPlayer.AIAgent.DieTarget is BombActionController)
                    {
                        DoTaskWin(i);
                        StartCoroutine(TaskWin(_taskWinCallbackDelay));
                        return true;

                    }else if(FrameWork.Singleton<TaskManager>.Instance.CurTaskPhase ==FrameWork.Singleton<TaskManager>.Instance.TotalTaskPhase && TaskLevel.Instance.IsFinishSpawn 
                        && ActorManager.Instance.LocalPlayer._aiAgent is AIPlayerBase && IsNeedClose_Up && (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon._WeaponBulletType==0 && ActorManager.Instance.LocalPlayer.AIAgent.DieTarget !=null){
                        // On the last phase, with spawning finished, IsNeedClose_Up set, a master
                        // weapon of bullet type 0 and a die target, the win waits for the bullet
                        // fly animation toward the weapon's hit point; the method returns true now
                        // and the callback schedules the win later.
                        BtManager.Instance.QuitBtState();

                        (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.GenerateBulletFlyAnimationEffect(ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon.HitPoint, () =>
                        {
                          
                            // i still holds the index found here, because the method returns right
                            // after starting the animation.
                            DoTaskWin(i);
                            StartCoroutine(TaskWin(_taskWinCallbackDelay));
                            return;
                        });
                        
                        return true;
                    }

                    // Every other win is scheduled at once.
                    DoTaskWin(i);
                    StartCoroutine(TaskWin(_taskWinCallbackDelay));
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Waits the given seconds, then sends the pending win report unless NotifyGameEnd has already
    /// cleared it, and resets the win delay.
    /// </summary>
    private System.Collections.IEnumerator TaskWin(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        if (_notifyGameEnd != null)
        {
            _notifyGameEnd();
        }
        _taskWinCallbackDelay = 0;
        Log.D(Log.Color.red, "!!!!!!!!!!!!!!!!!TaskWin");
    }

    /// <summary>
    /// After the delay, hides each stored pawn that still exists and belongs to the enemy group and
    /// removes it from the alive list; pawns of other groups are left alone.
    /// </summary>
    private System.Collections.IEnumerator KillAll(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        for (int i = 0; i < bots.Count; i++) {


            if (bots[i] != null && bots[i]._aiAgent._groupId == GROUP_ID.Enemy)
            {
                
                bots[i].gameObject.SetActive(false);
                if (Pawn.AlivedPawns.Contains(bots[i]))
                {
                    Pawn.AlivedPawns.Remove(bots[i]);
                }

            }
        }

    }
    /// <summary>
    /// Pawns that were alive when a phase was completed, filled in CheckGameEnd and read by
    /// KillAll.
    /// </summary>
    List<Pawn> bots = new List<Pawn>();
    /// <summary>
    /// Loss version of TaskWin: waits, sends the pending report if one is still set, then resets
    /// the loss delay.
    /// </summary>
    private System.Collections.IEnumerator TaskLose(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        if (_notifyGameEnd != null)
        {
            _notifyGameEnd();
        }
        _taskFailCallbackDelay = 0;
    }

    /// <summary>
    /// Wraps the deciding task in a GameEventTaskWin and stores a closure that reports a win with
    /// this instance as sender; nothing is sent until TaskWin runs it.
    /// </summary>
    private void DoTaskWin(int i)
    {

        GameEventTaskWin eventData = new GameEventTaskWin();
        eventData.list.Add(_taskList[i]);
        Log.D(Log.Color.red, "!!!!!!!!!!!!!!!!!DoTaskWin!!!!!!!!" + eventData.list);
        _notifyGameEnd = () => { PVEGameEvents.NotifyGameEndWithResult(true, this, eventData); };//游戏中止。
        Log.D(Log.Color.red, "!!!!!!!!!!!!!!!!!DoTaskWin");
    }
    /// <summary>
    /// Loss version of DoTaskWin, reporting false with a GameEventTaskFail.
    /// </summary>
    private void DoTaskLose(int i)
    {
        GameEventTaskFail eventData = new GameEventTaskFail();
        eventData.list.Add(_taskList[i]);
        _notifyGameEnd = () => { PVEGameEvents.NotifyGameEndWithResult(false, this, eventData); };//游戏中止。
    }

    /// <summary>
    /// Ends the run: stops Update's checks, raises onGameEnd, and drops any pending win or loss
    /// report so a running TaskWin or TaskLose sends nothing.
    /// </summary>
    public static void NotifyGameEnd(TaskEventData eventData = null)
    {
        var tm = FrameWork.Singleton<TaskManager>.Instance;
        if (tm != null)
        {
            tm._gameStart = false;
            if (tm.onGameEnd != null)
                tm.onGameEnd(eventData);
            tm._notifyGameEnd = null;
        }
        // PVEGameEvents is informed even when no instance was found, with whatever the lookup
        // returned as sender.
        PVEGameEvents.NotifyGameEnd(tm, null);
    }
    /// <summary>
    /// Quits BtManager's state, then sets the player up to move on: one charge of ammo, firing
    /// stopped, and a move to the right bunker.
    /// </summary>
    public void PlayerRealyMove(){
        BtManager.Instance.QuitBtState();
        ProccedGameDelay();
    }
    private void ProccedGameDelay()
    {
        var living = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;

        // Sets the magazine to exactly _ammoPerCharge instead of adding to what is left.
        living._weaponManager.MasterWeapon.CurrAmmo = living._weaponManager.MasterWeapon._ammoPerCharge;
        living.StopFire();
        living.GoRightBunker();
    }

    /// <summary>
    /// Signature of the report closures stored in _notifyGameEnd.
    /// </summary>
    private delegate void GameEventNofifier();
}
