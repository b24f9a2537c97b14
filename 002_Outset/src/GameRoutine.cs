/*
 * Drives the start and end of a PVE level. Start chooses background music, then creates the player
 * at enterPoint, fills its ActorData from the server role info, registers it, sets up the camera,
 * hooks win/lose events and calls StartGame. It does this either at once or inside the callback of
 * an entry cutscene. StartGame resets tasks and battle data, binds the player field, starts the
 * level and sends the player to the Bunker0 cover in the way _enterMode selects. OnGameWin and
 * OnGameLose notify the task manager and broadcast Battle_Win_Event with the result, which
 * CloseUpView turns into the end-of-game call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;
using DG.Tweening;

/// <summary>
/// Camera.音乐.对话.TimeScale
/// </summary>
[Serializable]
public class CloseUpNormalEvent
{
    /// <summary>
    /// Start stores this config in closeUpTypes under this key, so each type may appear only once
    /// in closeUpConfigs.
    /// </summary>
    public GameEndCloseUpType closeUpType;
    public float blendInTime = 1.0f;

    public float closeUpDuration = 5.0f;

    public float closeUpFov = 15.0f;

    public float blendOutTime = 1.0f;

    public bool isPlayTipSound = false;

    public AudioClip tipSound;

    public float tipSoundDelayTime = 1.0f;

    public float tipSoundDuration = 1.0f;

    public float backgroundSoundScale = 0.01f;

    public bool isDisplayTipText = false;

    public string tipText = string.Empty;

    public float tipTextDuiation = 1.0f;

    public float gameEventTimeScale = 0.5f;

    public float distanceScale = 0.3f;
    
    public float minCloseUpEndFov = 45f;
    
    public float minDistance = 3.0f;
    
    public float fovModules = 0.7f;
    
    public float cameraSpeed = 4.0f;
    
    public float disableDamageDelay = 1.0f;
    
    public bool isHideAvatar = false;

    public float poseDuration = 3.0f;
}
public class GameRoutine : MonoBehaviour
{
    /// <summary>
    /// Chooses how StartGame moves the player to Bunker0. MOVE_BY_PATH path-finds from enterPoint,
    /// CROUCH_AT_BUNKER sends the player there directly, and MOVE_AFTER_SHOW does the same direct
    /// move after the current animator state's length has passed.
    /// </summary>
    public enum EnterMode
    {
        MOVE_BY_PATH,
        CROUCH_AT_BUNKER,
        MOVE_AFTER_SHOW,
    }
    /// <summary>
    /// Only Rain has behaviour here: it schedules DelayRain after DelayRainTime seconds.
    /// </summary>
    public enum Weather
    {
        Default = 0,
        Rain,
        Fog,
    }
    // 特写
    public CloseUpNormalEvent[] closeUpConfigs;
    
    /// <summary>
    /// The player is spawned at this transform. Init also assigns it as the player's TargetForward,
    /// and MakePlayerEnter uses it.
    /// </summary>
    public Transform enterPoint;
    public EnterMode _enterMode = EnterMode.MOVE_BY_PATH;
    public Weather _stageWeather = Weather.Default;
    public float DelayRainTime = 0f;

    /// <summary>
    /// When true, StartGame uses DebuglevelID as the sub-level and task stage instead of the
    /// current level id.
    /// </summary>
    [Tooltip("是否在编辑模式下运行任务")]
    public bool isDebugLevel = false;

    [Tooltip("关卡ID")]
    public int DebuglevelID;

    [Tooltip("入场剧情镜头特写动画")]
    public int _EnterBattleAnimation;

    [Tooltip("退场剧情镜头特写动画")]
    public int _ExitBattleAnimation;

    private bool _isWin;
    /// <summary>
    /// Holds the task OnGameLose last read from the failure list; it is exposed as FailedTask.
    /// </summary>
    private Task _failed;

    public Task FailedTask
    {
        get
        {
            return _failed;
        }
    }
    string enterPointPlayerName = "Player_Spawn_Points";
    /// <summary>
    /// Name of the child of this object that MakePlayerEnterAfterShow looks up.
    /// </summary>
    string enter0Name = "EnterPoint";
    /// <summary>
    /// Searched scene-wide with GameObject.Find; every entry path needs an object with this name
    /// that carries a Bunker.
    /// </summary>
    string bunker0Name = "Bunker0";
    /// <summary>
    /// Init sets this from the registered local player, so it stays null until StartGame runs;
    /// WaitWeapon reads it.
    /// </summary>
    private AIPlayer player;
    private Dictionary<GameEndCloseUpType, CloseUpNormalEvent> closeUpTypes = new Dictionary<GameEndCloseUpType, CloseUpNormalEvent>();

    void Start()
    {
        // Level 100001 gets its own first-tutorial BGM. Other levels play their stage music only
        // when stageLevel is set.
        if (FrameWork.Singleton<SectionManager>.Instance.CurLevelId != 100001)
        {
            if (FrameWork.Singleton<SectionManager>.Instance.stageLevel != null)
            {
                PVELevelManager.Instance.PlayBackGround(FrameWork.Singleton<SectionManager>.Instance.stageLevel.music);
            }
        }
        else
        {
            PVELevelManager.Instance.PlayTurFirstBGM();
        }
        GameObject playerObj = null;
        // With an entry cutscene, all player setup waits for the cutscene callback; the closure
        // captures playerObj and assigns it there.
        if (_EnterBattleAnimation != 0)
        {
            GameRoutineAnimation.Instance.Playecutscenes(_EnterBattleAnimation, delegate
            {
                playerObj = CreatePlayer();
                // Only the cutscene path activates the player object explicitly.
                playerObj.SetActive(true);
                FrameWork.Singleton<PVEGameManager>.Instance.DataManager.ResetTempData();

                ActionController ac = playerObj.GetComponent<ActionController>();
                ActorData data = InitPlayerData();
                ac.InitWithData(data);
                ActorManager.Instance.RegisterActor(ac, GROUP_ID.LocalPlayer);

                PVECameraController.Instance.Init();

                // Removing the handlers before adding them keeps them from being subscribed twice.
                UnRegisterGameEvent();
                if (PVELevelManager.Instance.isDebug == true)
                {
                    RegisterGameEvent();
                }
                else
                {
                    // Win/lose handling is left out in PVP and Challenge modes and for stages 1020
                    // and 1030, unless the level manager is in debug mode.
                    if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.PVP
                        && GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.Challenge && FrameWork.Singleton<SectionManager>.Instance.stageLevel.id != 1020 && FrameWork.Singleton<SectionManager>.Instance.stageLevel.id != 1030)
                    {
                        RegisterGameEvent();
                    }
                }
                // Only the cutscene path fills this dictionary, and a repeated closeUpType makes
                // Dictionary.Add throw.
                for (int i = 0; i < closeUpConfigs.Length; i++)
                {
                    closeUpTypes.Add(closeUpConfigs[i].closeUpType, closeUpConfigs[i]);
                }
                StartGame();
                TutorialManager.CreateUITutorial();
                AddPlayerAnimator(playerObj,ac);
            });
        }
        else
        {
            playerObj = CreatePlayer();
            FrameWork.Singleton<PVEGameManager>.Instance.DataManager.ResetTempData();

            ActionController ac = playerObj.GetComponent<ActionController>();
            ActorData data = InitPlayerData();
            ac.InitWithData(data);
            ActorManager.Instance.RegisterActor(ac, GROUP_ID.LocalPlayer);

            PVECameraController.Instance.Init();

            UnRegisterGameEvent();
            if (PVELevelManager.Instance.isDebug == true)
            {
                RegisterGameEvent();
            }
            else
            {
                if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.PVP
                    && GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.Challenge && FrameWork.Singleton<SectionManager>.Instance.stageLevel.id != 1020 && FrameWork.Singleton<SectionManager>.Instance.stageLevel.id != 1030)
                {
                    RegisterGameEvent();
                }
            }
            StartGame();
            TutorialManager.CreateUITutorial();
            AddPlayerAnimator(playerObj, ac);
            // Only the path without a cutscene shows the trial weapon and the task label here;
            // WaitWeapon shows the task label again on both paths.
            if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
            {
                PVEUIManager.Instance.indicator.ShowTrialWeapon();
            }
            PVEUIManager.Instance.indicator.ShowTaskLabel();
        }
		if (_stageWeather == Weather.Rain) {
            Invoke("DelayRain",DelayRainTime);
        }

    }
    private void AddPlayerAnimator(GameObject playerobj, ActionController ac)
    {
        Animator animator = playerobj.GetComponent<Animator>();
        StartCoroutine(WaitWeapon(animator,ac));
    }
    /// <summary>
    /// Polls once per frame until the player's master weapon exists, then loads the animator
    /// controller named after that weapon's prefab. For example, prefab_name "Rifle01" gives the
    /// path BattlePlayerAnimator/Mc_Base_Rifle01. If the load returns null, the animator keeps its
    /// current controller.
    /// </summary>
    IEnumerator WaitWeapon(Animator animator,ActionController ac)
    {
        yield return new WaitUntil(delegate {
            return player._weaponManager.MasterWeapon != null;
        });
        string path = "BattlePlayerAnimator/Mc_Base_" + player._weaponManager.MasterWeapon.WeaponInfo.prefab_name;
        UnityEngine.Object animationObj = ResManager.GetInstance().Load(path, false);
        if(animationObj != null)
        {
            animator.runtimeAnimatorController = animationObj as RuntimeAnimatorController;
        }
        // Level 100103 starts with attack controls and crosshair hidden, the player cross-fading
        // into the move-up state, and the weapon's pull-out sound playing.
        if (FrameWork.Singleton<SectionManager>.Instance.CurLevelId == 100103)
        {
            PVEUIManager.Instance.HideAttackControl(true);
            PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
            ac.AIAgent.AniAgent.CrossFade("Base.Move.MoveUp");
            ac.AIAgent._weaponManager.MasterWeapon._weaponEffect.PlayPullOutSound();
        }
        PVEUIManager.Instance.indicator.ShowTaskLabel();
    }
    void DelayRain()
    {
        // No rain sound plays if no local player exists when the delay ends.
        if (ActorManager.Instance.LocalPlayer != null)
        {
            ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.RainDay();
        }
    }

    void RegisterGameEvent()
    {
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += this.OnGameWin;
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose += this.OnGameLose;
    }

    void UnRegisterGameEvent()
    {
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= this.OnGameWin;
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose -= this.OnGameLose;
    }

    public void Init() {
        // Needs the local player already registered with ActorManager; Start registers it before
        // StartGame calls Init.
        player = (AIPlayer)ActorManager.Instance.LocalPlayer._aiAgent;
        player.TargetForward = enterPoint;
    }

    GameObject CreatePlayer() {
        // Instantiates the battle player prefab at enterPoint's pose with no parent and names it
        // Soldier.
        GameObject player = GameObject.Instantiate(GameRoot.Instance.battlePlayer, enterPoint.position, enterPoint.rotation) as GameObject;
        player.transform.SetParent(null);
        player.name = "Soldier";
        return player;
    }

    /// <summary>
    /// Static list shared across calls. InitPlayerData clears and refills it, and the ActorData
    /// receives a reference to this same list.
    /// </summary>
    private static List<EquipSkill> skills = new List<EquipSkill>();

    ActorData InitPlayerData() {
        UserRoleInfo srvDataInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
        ActorData data = new ActorData();
        // Without server role info, the data keeps its defaults, unless debug mode in the editor
        // fills it from debug data.
        if (srvDataInfo != null)
        {
            data.hp = srvDataInfo.roleAttr.maxHp;
            data.sp = 0;
            // SP starts empty with a fixed total of 20000.
            data.totalSp = 20000;
            data.armor = srvDataInfo.roleAttr.defense;
            // Three weapon slots; only the first is filled, from the primary weapon.
            data.playerWeapons = new WeaponData[3];
            data.playerWeapons[0] = srvDataInfo.GetPrimaryWeapon();
            data.criticalPercent = srvDataInfo.roleAttr.critRate;  // 暴击率
            // The role attribute is an offset added to 1, so 0.2 becomes a factor of 1.2.
            data.reloadSpeedFactor = 1 + srvDataInfo.roleAttr.reloadSpeedFactor;   // 换弹速度
            data.propCdFactor = srvDataInfo.roleAttr.propCdFactor;     // 技能cd
            // Base speed 5 is scaled by the move-speed offset, e.g. an offset of 0.1 gives 5.5.
            data.speed = 5 * (1 + srvDataInfo.roleAttr.moveSpeedFactor);
            data.propStrength = srvDataInfo.roleAttr.propStrength;  // 技能强度
            data.hat = srvDataInfo.srvData.hat;
            data.mask = srvDataInfo.srvData.mask;
            // Tutorial mode gets no skills, and data.skills is left unset.
            if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.Tutorial)
            {
                skills.Clear();
                AddSkill(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetPrimarySkillCount());
                AddSkill(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetSecondarySkillCount());
                data.skills = skills;
            }
        }
        else
        {
            if (PVELevelManager.Instance.isDebug && Application.isEditor)
            {
                PVELevelManager.Instance.TryToUseDebugData(data);
            }
        }
        return data;
    }
    /// <summary>
    /// 取得装备技能
    /// </summary>
    void AddSkill(int SkillItemID, int SkillCount) {
        // Item id 0 means no skill is equipped. The SkillBase row is looked up by its iItemResId
        // column, and an unknown item adds nothing.
        int _SkillItemID = SkillItemID;
        if (_SkillItemID == 0)
        {
            return;
        }
        int Count = SkillCount;
        SkillBase _InfoWithCondition = DAO<SkillBase>.GetInfoWithCondition("SkillBase", new object[]
		                                                                             {
            "iItemResId",
            _SkillItemID
        });
        if (_InfoWithCondition == null)
        {
            return;
        }
        EquipSkill sk = new EquipSkill(0, _InfoWithCondition.id, Count, 0);
        // A count of 0 replaces the looked-up skill with skill id 1 and count 3.
        if (Count == 0)
        {
            sk = new EquipSkill(0, 1, 3, 0);
        }
        skills.Add(sk);
    }

    /// <summary>
    /// Tasks, alive pawns and battle data are cleared, and Init binds player, before the level
    /// starts, the task stage loads and the player spawns. The debug branch loads tasks before
    /// GameStart, and the normal branch loads them after.
    /// </summary>
    public void StartGame()
    {
        GameRoot.Instance.ResumeGame();
        FrameWork.Singleton<TaskManager>.Instance.Clear();
        Pawn.AlivedPawns.Clear();
        FrameWork.Singleton<PVEGameManager>.Instance.ClearBattleData();
        Init();
        if (isDebugLevel)
        {
            FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(DebuglevelID);
            FrameWork.Singleton<TaskManager>.Instance.InitTaskWithStageId(DebuglevelID);
            PVELevelManager.Instance.GameStart();
            LevelScoreManager.Init(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
        }
        else
        {
            PVELevelManager.Instance.GameStart();
            FrameWork.Singleton<TaskManager>.Instance.InitTaskWithStageId(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
            LevelScoreManager.Init(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
        }
        player.AcOwner.Spawn();
        switch (_enterMode)
        {
            case EnterMode.MOVE_BY_PATH:
                FindPathEnterGame();
                break;
            case EnterMode.CROUCH_AT_BUNKER:
                DirectEnterGame();
                break;
            case EnterMode.MOVE_AFTER_SHOW:
                PVEUIManager.Instance.Hide();
                player.AniAgent.animator.Play("Base.Idle");
                // Calls DirectEnterGame after the length of the layer-0 state that is current at
                // this moment, in scaled time.
                Invoke("DirectEnterGame", player.AniAgent.animator.GetCurrentAnimatorStateInfo(0).length);
                break;
        }
        // Hides the whole container of the indicator's timer.
        PVEUIManager.Instance.indicator.timmer.transform.parent.gameObject.SetActive(false);
        TaskLevel.Instance.StartSpawnEnemy();
        FrameWork.Singleton<TaskManager>.Instance.OnGameStart();
        PVEUIManager.Instance.EnableAwardMode(false);
    }

    void DirectEnterGame() {
        // Needs a GameObject named Bunker0 that carries a Bunker; the player goes straight to that
        // cover.
        GameObject bunker0 = GameObject.Find (bunker0Name).gameObject;
        Bunker bun = bunker0.GetComponent<Bunker>();
        player.GotoBunker0(bun);
    }

    public void MakePlayerEnterAfterShow() {
        // Puts the player at the EnterPoint child and hides battle controls. It then path-finds to
        // Bunker0, after 1.5 seconds when the boss mode is Stand and at once otherwise.
        Transform enter0 = transform.Find(enter0Name);
        player.cachedTr.position = enter0.position;
        player.cachedTr.rotation = enter0.rotation;
        
        PVEUIManager.Instance.HideBattleControl();
        if (TaskLevel.Instance.bossMode == BossMode.Stand)
        {
            Invoke("MakePlayerGetPosition", 1.5f);
        }
        else
        {
            MakePlayerGetPosition();
        }
    }

    void FindPathEnterGame() {
        PVEUIManager.Instance.HideBattleControl();
        MakePlayerEnter();
        MakePlayerGetPosition();
    }

    void MakePlayerEnter() {
        // This local shadows the field but refers to the same transform.
        GameObject enterPoint = this.enterPoint.gameObject;
        player.cachedTr.position = enterPoint.transform.position;
        player.cachedTr.rotation = enterPoint.transform.rotation;
        player.cachedTr.forward = enterPoint.transform.forward;
    }

    void MakePlayerGetPosition() {
        GameObject bunker0 = GameObject.Find(bunker0Name).gameObject;
        Bunker bun = bunker0.GetComponent<Bunker>();
        // Uses the cover position, which is the bunker's waypoint position when one is set and the
        // bunker's own position otherwise.
        Vector3 pos = bun.GetCoverPosition();
        player.FindPathToPos(pos,bun);
    }

    void OnGameLose(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        // Plays the failure close-up. Outside challenge games it also removes both handlers and
        // notifies the task manager.
        PVELevelManager.Instance.PlayCloseUpFailed();
        _isWin = false;
        if (!GlobalMiscData.Instance.isChallengeGame())
        {
            UnRegisterGameEvent();
            TaskManager.NotifyGameEnd();
        }
        
        // args must be a GameEventTaskFail with a non-null list. Each failed task is stored in
        // _failed and sends Battle_Win_Event with false. The loop stops at a TaskPlayerDead, so
        // FailedTask is that task if present, otherwise the last one. Example: for [KillTarget,
        // PlayerDead, BossEscape], two events are sent and _failed is the PlayerDead task.
        GameEventTaskFail ev = args as GameEventTaskFail;
        for (int i = 0; i < ev.list.Count; ++i)
        {
            _failed = ev.list[i];
            if (ev.list[i] is TaskPlayerDead)
            {
                TaskPlayerDead one = ev.list[i] as TaskPlayerDead;
                EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event,
                    _isWin);
                break;
            }
            else if (ev.list[i] is TaskKillTarget)
            {
                TaskKillTarget non = ev.list[i] as TaskKillTarget;
                EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event,
                   _isWin);
            }
            else if (ev.list[i] is TaskBossEscape)
            {
                TaskBossEscape non = ev.list[i] as TaskBossEscape;
                EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event,
                   _isWin);
            }
            else
            {
                EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event,
                   _isWin);
            }
        }
    }

    void OnGameWin(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        // With an exit cutscene, the UI is hidden and all end handling waits for the cutscene
        // callback.
        if (_ExitBattleAnimation != 0)
        {
            PVEUIManager.Instance.Hide();
            GameRoutineAnimation.Instance.Playecutscenes(_ExitBattleAnimation, delegate
            {
                PVEUIManager.Instance.Show();
                TaskManager.NotifyGameEnd();
                _isWin = true;
                UnRegisterGameEvent();
                GameEventTaskWin gv = args as GameEventTaskWin;
                // The game end is still notified and the handlers removed, but the result is
                // broadcast only when args is a GameEventTaskWin with a list.
                if (gv == null || gv.list == null)
                {
                    return;
                }
                 EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);
            });
        }
        else
        {
            TaskManager.NotifyGameEnd();
            _isWin = true;
            UnRegisterGameEvent();
            GameEventTaskWin gv = args as GameEventTaskWin;
            if (gv == null || gv.list == null)
            {
                return;
            }
            EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);
        }
    }
}
