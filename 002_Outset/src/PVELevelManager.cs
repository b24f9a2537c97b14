/*
 * Runs one PVE battle scene. On Awake it registers itself as the scene-wide instance, records the
 * player's level and experience fraction before the fight, and, for four game modes, loads the
 * animator and level configuration prefabs. GameStart records the start time and guard time and
 * builds the battle UI. EndGame stops enemies and AI, packs task results and score counters into a
 * parameter dictionary, and sends it to the end service for the current game mode. Each service
 * callback stores the response and its kind in shared fields and calls TryShowResult, which shows
 * the win or fail screen or an error popup. The class also owns a music and an effect AudioSource
 * and a DOTween slow-motion effect on Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using System.Linq;
using LitJson;
using SDK;

public class PVELevelManager : MonoBehaviour
{
    /// <summary>
    /// Indexed from 1 by PlayBackGround, so entry 0 plays for PlayBackGround(1).
    /// </summary>
    public AudioClip[] _backgroundMusics;
    /// <summary>
    /// Indexed from 0 by PlayEffect.
    /// </summary>
    public AudioClip[] awardCountDownEffect;
    public AudioClip FirstBGM;
    public AudioClip _winMusic;
    public AudioClip _failedMusic;
    public AudioClip _closeupMissionSucc;
    public AudioClip _closeupMissionFail;
    public AudioClip _challengeStageResult;
    public AudioClip _challengeScore;
    public AudioClip _RankUP;
    /// <summary>
    /// Shared by PlayRain, which loops it on the music source, and PlayRainEffect, which loops it
    /// on the effect source, so rain can play alongside other music.
    /// </summary>
    public AudioClip _RainMusic;
    public AudioClip _chaeseMusic;
    public bool isDebug;
    /// <summary>
    /// Only reached through TryToUseDebugData; it must be assigned in the inspector before that
    /// call.
    /// </summary>
    public DebugMode debugMode;

    /// <summary>
    /// Set by the first instance to run Awake and cleared only by that same instance in OnDestroy.
    /// </summary>
    private static PVELevelManager _instance;
    private ActionController player;
    /// <summary>
    /// Music source; added lazily in InitBatttle, so the Play methods need InitBatttle to have run
    /// first.
    /// </summary>
    private AudioSource _audioSource;
    /// <summary>
    /// Effect source, made fully 2D when created, so the effects ignore where the listener is.
    /// </summary>
    private AudioSource _effectAudioSource;

	/// <summary>
	/// Both times come from Time.time; they stay 0 until GameStart and EndGame set them.
	/// </summary>
	private float _gameStartTime = 0.0f;
    private float _gameEndTime = 0.0f;
	/// <summary>
	/// The error code and the two fields below are written by the end-service callbacks just before
	/// TryShowResult reads them; _responseType starts as Success.
	/// </summary>
	private int _errorCode = 0;
    private JsonData _responseData;
    private ResponseType _responseType = ResponseType.Success;

    /// <summary>
    /// Maps each stage task ID to 1 if complete or 0 if not; rebuilt on every EndGame that passes
    /// the level check.
    /// </summary>
    private Dictionary<string, int> _taskTempDic;
    /// <summary>
    /// Set by TryShowResult according to which source reported in.
    /// </summary>
    private bool _isCloseUpEnd = false;
    private bool _isRequestEnd = false;
    /// <summary>
    /// Plain wrapper over _guardtime; GameStart fills it from the stage level table.
    /// </summary>
    public float Guardtime
    {
        get
        {
            return _guardtime;
        }
        set
        {
            _guardtime = value;
        }
    }
    /// <summary>
    /// Reset to false by every GameStart.
    /// </summary>
    public bool IsBulletFlyTime
    {
        get
        {
            return _IsBulletflyTime;
        }
        set
        {
            _IsBulletflyTime = value;
        }
    }

    /// <summary>
    /// Captured in InitBatttle before the fight, so OnLevelSuccess can compare them with the values
    /// after the server result. Example: level 5 with 300 of 1200 needed exp gives _oldExpPercent
    /// 0.25.
    /// </summary>
    private int _oldLevel;
    private float _oldExpPercent;
    //玩家的等待时长，游戏还没结束检测玩家如果在等待时间内没有开枪，移动等操作，清算时给相应战绩
    private float _guardtime;
    //检查进入子弹时间类型
    private bool _IsBulletflyTime;
    /// <summary>
    /// Only meaningful after EndGame. Example: started at 12.5 and ended at 92.5 gives 80. Before
    /// EndGame it subtracts the start from 0 or from an earlier end time.
    /// </summary>
    public float GameTime
    {
        get
        {
            return _gameEndTime - _gameStartTime;
        }
    }
    public float GameStartTime
    {
        get
        {
            return _gameStartTime;
        }
    }

    /// <summary>
    /// Null before the first Awake and after the registered manager is destroyed.
    /// </summary>
    public static PVELevelManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// True from GameStart until EndGame.
    /// </summary>
    private bool _isBattleProcessing = false;
    public bool IsBattleProcessing
    {
        get
        {
            return _isBattleProcessing;
        }
    }

    public void TryToUseDebugData(ActorData data)
    {
        debugMode.DebugMe(data);
    }

    /// <summary>
    /// Only the first manager in the scene survives; a later one removes its own component and
    /// skips battle setup.
    /// </summary>
    void Awake()
    {
        if (null == _instance)
        {
            _instance = this;
        }
        else
        {
            Destroy(this);
            return;
        }

        InitBatttle();
    }

    /// <summary>
    /// Waits 4 seconds of scaled time, then reloads all user data and runs battle setup from the
    /// completion callback.
    /// </summary>
    IEnumerator DebugInit()
    {
        yield return new WaitForSeconds(4.0f);

        FrameWork.Singleton<UserDataManager>.Instance.InitAllUserData(null, () =>
        {
            InitBatttle();
        });
    }

    /// <summary>
    /// Takes one of two paths. With role info present, it snapshots the level and exp and loads
    /// stage prefabs for the listed modes. Without it, it configures bunkers from the scene's own
    /// TaskLevel. Either way it ends by adding the audio sources.
    /// </summary>
    void InitBatttle()
    {
        // Without the role manager singleton this returns before the audio sources are created, so
        // the music methods would find them null.
        if (FrameWork.Singleton<UserRoleManager>.Instance == null)
        {
            return;
        }

        UserRoleInfo userRoleInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
        if (userRoleInfo != null)
        {
            _oldLevel = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv;
            int currExp = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.exp;
            // Experience needed to reach the next level; the fraction below is current exp over
            // that amount.
            int totalExp = UserRoleInfo.GetNeedExpByLv(_oldLevel + 1);
            _oldExpPercent = (float)currExp / totalExp;
            
            // MultipleHit loads no stage prefabs here; any mode not listed also loads nothing.
            if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.MultipleHit)
            {
            }else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE ||
                GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode ||
                GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList ||
                GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
            {
                LoadCityStage();
            }
        }
        else
        {
            // With no role info, the scene's TaskLevel supplies the level; a level id of 0 counts
            // as unset and skips bunker setup.
            TaskLevel taskLevel = FindObjectOfType<TaskLevel>();
            BunkersInitor bunkers = FindObjectOfType<BunkersInitor>();
            if (taskLevel != null && bunkers != null && taskLevel._levelId != 0)
            {
                // Bunker hit points and barrel values are read only after SetSubLevelId accepts
                // the id, since they come from the section manager's current sub-level.
                if (FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(taskLevel._levelId))
                {
                    bunkers.Init(FrameWork.Singleton<SectionManager>.Instance.PlayerBunkerHp, FrameWork.Singleton<SectionManager>.Instance.EnemyBunkerHp, FrameWork.Singleton<SectionManager>.Instance.BarrelHp, FrameWork.Singleton<SectionManager>.Instance.BarrelDamage);
                }
            }
        }

        // The null checks keep repeated setup calls from stacking extra AudioSource components.
        if (null == _audioSource)
            _audioSource = gameObject.AddComponent<AudioSource>();

        if (null == _effectAudioSource)
        {
            _effectAudioSource = gameObject.AddComponent<AudioSource>();
            _effectAudioSource.spatialBlend = 0.0f;
        }
    }
    /// <summary>
    /// Loads and instantiates the animator config and then the level config prefab, both by paths
    /// taken from the section manager.
    /// </summary>
    void LoadCityStage()
    {
        // Unity reads these as a 16 MB async upload buffer and 4 ms of upload time per frame,
        // which paces texture and mesh uploads while the prefabs load.
        QualitySettings.asyncUploadBufferSize = 16;
        QualitySettings.asyncUploadTimeSlice = 4;


        string debugPath = string.Empty;

        int subLevelId = FrameWork.Singleton<SectionManager>.Instance.stageLevel.id;

        // Stage 1020 returns before either prefab is loaded.
        if (subLevelId == 1020)
            return;

        string AnimatorManagerPath = FrameWork.Singleton<SectionManager>.Instance.AnimatorConfigPath + debugPath;
        UnityEngine.Object animatorconfigasset = ResManager.GetInstance().Load(AnimatorManagerPath, false);
        GameObject animatorManagerGO = Instantiate(animatorconfigasset) as GameObject;
        // The fixed name replaces Unity's "(Clone)" suffix on the instance.
        animatorManagerGO.name = "AnimatorManager";


        string _levelconfigPath = FrameWork.Singleton<SectionManager>.Instance.LevelConfigPath + debugPath;
        UnityEngine.Object _levelconfigasset = ResManager.GetInstance().Load(_levelconfigPath, false);
        GameObject levelconfigGO = Instantiate(_levelconfigasset) as GameObject;
        levelconfigGO.name = "LevelConfig";
    }

    void OnDestroy()
    {
        // Drops the task snapshot held from the last EndGame.
        if (null != _taskTempDic)
        {
            _taskTempDic.Clear();
            _taskTempDic = null;
        }
        // A duplicate destroyed in Awake leaves the first manager's instance in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    // After load finish
    public void GameStart()
    {
        // Marks the battle as running so IsBattleProcessing reports true until EndGame.
        _isBattleProcessing = true;

        // Init battle UI
        GameObject battleUIPrefab = Instantiate<GameObject>(GameRoot.Instance.battleUIPrefab);
        battleUIPrefab.name = "BattleUI";
        battleUIPrefab.SetActive(true);

        // Start of the span that GameTime reports and EndGame sends as "time".
        _gameStartTime = Time.time;
        // Looks up the current level's stage row by CurLevelId; the row must exist or the member
        // access fails.
        Guardtime = Outset.DAO<Outset.StageLevel>.GetById(FrameWork.Singleton<SectionManager>.Instance.CurLevelId).guardtime;
        //默认没有开启子弹时间
        IsBulletFlyTime = false;
        // Runs after the battle UI object is created and active.
        PVEUIManager.Instance.Init();
    }

    /// <summary>
    /// Plays once at full volume and, unlike PlayBackGround and the win and fail music, ignores the
    /// music setting.
    /// </summary>
    public void PlayTurFirstBGM()
    {
        _audioSource.loop = false;
        _audioSource.clip = FirstBGM;
        _audioSource.volume = 1.0f;
        _audioSource.Play();
    }
    public void PlayRain()
    {
        _audioSource.loop = true;
        _audioSource.clip = _RainMusic;
        _audioSource.volume = 1.0f;
        _audioSource.Play();
    }
    public void PlayRainEffect()
    {
        _effectAudioSource.loop = true;
        _effectAudioSource.clip = _RainMusic;
        // Effect-source loop, kept separate from the music source so rain can continue under other
        // tracks.
        _effectAudioSource.volume = 2.0f;
        _effectAudioSource.Play();
    }

    /// <summary>
    /// Starts after the given delay in seconds, at a slightly lower volume than the other music.
    /// </summary>
    public void PlayChase(float delay)
    {
        _audioSource.loop = true;
        _audioSource.clip = _chaeseMusic;
        _audioSource.volume = 0.85f;
        _audioSource.PlayDelayed(delay);
    }


    /// <summary>
    /// Leaves the volume as it was, so after PlayChase it plays at 0.85.
    /// </summary>
    public void PlayCloseUpSucc()
    {
        _audioSource.loop = false;
        _audioSource.clip = _closeupMissionSucc;
        _audioSource.Play();
    }

    public void PlayCloseUpFailed()
    {
        _audioSource.loop = false;
        _audioSource.clip = _closeupMissionFail;
        _audioSource.Play();
    }

    /// <summary>
    /// Stop comes first so the clip restarts even when the same effect is still playing.
    /// </summary>
    public void PlayEffect(int index)
    {
        _effectAudioSource.Stop();
        _effectAudioSource.loop = false;
        _effectAudioSource.clip = awardCountDownEffect[index];
        _effectAudioSource.Play();
    }

    public void PlayGuoguan()
    {
        _effectAudioSource.Stop();
        _effectAudioSource.loop = false;
        _effectAudioSource.clip = _challengeStageResult;
        _effectAudioSource.Play();
    }

    public void PlayScore()
    {
        _effectAudioSource.Stop();
        _effectAudioSource.loop = false;
        _effectAudioSource.clip = _challengeScore;
        _effectAudioSource.Play();
    }

    public void PlayRankUp()
    {
        _effectAudioSource.Stop();
        _effectAudioSource.loop = false;
        _effectAudioSource.clip = _RankUP;
        _effectAudioSource.Play();
    }

    /// <summary>
    /// Converts the 1-based index to an array index. Example: 1 plays _backgroundMusics[0]; 0 or a
    /// value past the array length plays nothing. A music setting of 0 returns before anything
    /// changes.
    /// </summary>
    public void PlayBackGround(int Index)
    {
        Index--;
        if(FrameWork.Singleton<LocalDataManager>.Instance.GetSettingMusicState() == 0)
        {
            return;
        }
        if (Index >= 0 && Index < _backgroundMusics.Length)
        {
            _audioSource.loop = true;
            _audioSource.clip = _backgroundMusics[Index];
            _audioSource.volume = 1.0f;
            _audioSource.Play();
        } 
    }

    /// <summary>
    /// The null check covers calls made before InitBatttle added the source.
    /// </summary>
    public void PlayWinMusic()
    {
        if(FrameWork.Singleton<LocalDataManager>.Instance.GetSettingMusicState() == 0)
        {
            return;
        }
        if(_audioSource != null)
        {
            _audioSource.loop = false;
            _audioSource.clip = _winMusic;
            _audioSource.volume = 1.0f;
            _audioSource.Play();
        }
    }

    /// <summary>
    /// Unlike PlayWinMusic this keeps the current volume.
    /// </summary>
    public void PlayFailedMusic()
    {
        if (FrameWork.Singleton<LocalDataManager>.Instance.GetSettingMusicState() == 0)
        {
            return;
        }
        if (_audioSource != null)
        {
            _audioSource.loop = false;
            _audioSource.clip = _failedMusic;
            _audioSource.Play();
        }
    }

    public void StopBgMusic()
    {
        _audioSource.Stop();
    }

	/// <summary>
	/// Records which source reported, then acts on the last stored response type. Success shows the
	/// win or fail flow from _responseData; the two error kinds show a popup whose close action
	/// returns to the main page.
	/// </summary>
	public void TryShowResult(RequestFrom from, bool isWin)
    {
        switch (from)
        {
            case RequestFrom.CloseUp:
                {
                    _isCloseUpEnd = true;
                }
                break;
            case RequestFrom.Http:
                {
                    _isRequestEnd = true;
                }
                break;
        }

        switch (_responseType)
        {
            case ResponseType.Success:
                {
                    CloudSaveService.Instance.GetSaveDate();
                    if (isWin)
                    {
                        OnLevelSuccess(_responseData);
                    }
                    else
                    {
                        OnLevelFail(_responseData);
                        PlayFailedMusic();

                        // A failed stage is recorded only for these three modes; RewardMode
                        // failures are not. OnLevelSuccess records wins in every mode.
                        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE ||
                            GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList ||
                            GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
                        {
                            FrameWork.Singleton<StageManager>.Instance.UpdateStageResult(FrameWork.Singleton<SectionManager>.Instance.CurLevelId, false);
                        }
                    }
                }
                break;
            case ResponseType.LogicError:
                {
                    // The popup text is looked up by using the error code itself as the
                    // localization key.
                    FrameWork.Singleton<HudManager>.Instance.PopErrPopView(_errorCode, Outset.Localization.Instance.GetText(_errorCode.ToString()), () => {
                        FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene", new object[] { "GameMainPage" });
                    });
                }
                break;
            case ResponseType.SystemError:
                {
                    // System errors use one fixed localized message with the code appended.
                    string content = string.Format("{0} {1}", Outset.Localization.Instance.GetText("warn074"), _errorCode);
                    FrameWork.Singleton<HudManager>.Instance.PopErrPopView(_errorCode, content, () => {
                        FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene", new object[] { "GameMainPage" });
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Freezes the battle, then reports the result to the server. Later steps depend on the score
    /// counters and the task list still holding this battle's values.
    /// </summary>
    public void EndGame(bool isWin)
    {
        _isBattleProcessing = false;

        // The end time comes from Time.time, the same clock GameStart uses for the start, so the
        // "time" sent to the server uses one clock. Time.time is scaled by the slow-motion changes
        // made in SubTimeScale.
        _gameEndTime = Time.time;

        // The "as" cast gives null unless the local player's agent is an AIPlayer, and the next
        // line then fails, so this needs an AIPlayer agent.
        AIPlayer aip = Outset.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer;
        aip.god = true;
        aip.StopShowRate();

        FrameWork.Singleton<PVEGameManager>.Instance.gameLevel.StopSpawnEnemy();

        // Stops every alive behavior-tree agent before the list is emptied; after Clear no pawn is
        // tracked as alive.
        for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
        {
            if (Pawn.AlivedPawns[i].AIAgent is Outset.AIBehaviorAgent)
            {
                (Pawn.AlivedPawns[i].AIAgent as Outset.AIBehaviorAgent).StopBT();
            }
        }
        Pawn.AlivedPawns.Clear();

        StopBgMusic();

        // A current level id of 0 stops here, after the battle is frozen but before any server
        // report, so no result screen follows.
        if (FrameWork.Singleton<SectionManager>.Instance.CurLevelId == 0)
			return;

        // The dictionary is kept between calls and cleared rather than reallocated.
        if (null == _taskTempDic)
        {
            _taskTempDic = new Dictionary<string, int>();
        }
        else
        {
            _taskTempDic.Clear();
        }

        // stage result
        Conditions stageCond = new Conditions();
        List<Task> cpStageTasks = TaskManager.CurrentStageTaskList;
        // Each task adds one "id=param1|param2|status" entry. Example: task 101 with params 3 and
        // 0, complete, gives "101=3|0|1". Add throws if two tasks share an ID.
        for (int i = 0; i < cpStageTasks.Count; i++)
        {
            stageCond.AddCondition(cpStageTasks[i].ID.ToString(), cpStageTasks[i].Param1.ToString(), cpStageTasks[i].Param2.ToString(), cpStageTasks[i].IsComplete ? "1" : "0");
            _taskTempDic.Add(cpStageTasks[i].ID.ToString(), cpStageTasks[i].IsComplete ? 1 : 0);
        }
        // cond
        {
            // The flag is only ever set to true here, never reset.
            if (isWin == true)
                FrameWork.Singleton<AdvertisingManager>.Instance.PassTask = true;
        }
        // parameter
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("id", FrameWork.Singleton<SectionManager>.Instance.CurLevelId + "");
        param.Add("win", isWin?"1":"0");
        // GameTime goes out as the float's default string form.
        param.Add("time", GameTime.ToString());
        // Entries are joined with commas, for example "101=3|0|1,102=5|0|0".
        param.Add("result", stageCond.ToString());
        param.Add("props", FrameWork.Singleton<PVEGameManager>.Instance.GetPropsParamString());
        param.Add("score", LevelScoreManager.TotalScore.ToString());
        param.Add("hs", LevelScoreManager.HeadShootCount.ToString());
        param.Add("mk1", LevelScoreManager.CombosCountStringForSrv);
        param.Add("kills", LevelScoreManager.killNum.ToString());
        param.Add("killgem", LevelScoreManager.GemKillStringForSrv);
        param.Add("killAward", LevelScoreManager.GoldAwardData);
        param.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());//PersonID
        param.Add("chestkill", LevelScoreManager.ChestkillCount.ToString());
        param.Add("limbakill", LevelScoreManager.LimbaKillCount.ToString());
        param.Add("HoldBreath", LevelScoreManager.HoldBreath.ToString());
        // The friend id is sent only when it differs from -1.
        if (PVEGameManager.friendId != -1)
        {
            param.Add("fid", PVEGameManager.friendId.ToString());
        }
        // Picks the end service by game mode; the four branches send the same parameters, except
        // TargetRange, which adds one. Any other mode sends no request and so never reaches
        // TryShowResult.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
        {
            // The success handler sets _responseType to Success before passing the response to
            // TryShowResult, so the result screen reflects this response.
            StageEndService.Instance.stageEnd(param, (JsonData data) => {
                if (isWin)
                {
                    // In this branch the analytics call is wrapped, so an SDK exception is logged
                    // and the response is still stored and shown.
                    try
                    {
                        SniperSDKMgr.GetInstance().gaManager.StageWin(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
                    }
                    catch (Exception e)
                    {
                        Debug.Log("StageEndService isWin Exception:" + e.Message);
                    }
                }
                else
                {
                        try
                        {
                            SniperSDKMgr.GetInstance().gaManager.StageLose(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
                        }
                    catch (Exception e)
                    {
                        Debug.Log("StageEndService isLose Exception:" + e.Message);
                    }
                }

                // Every callback clears the drop IDs, whatever the outcome.
                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                this._responseData = data;
                this._responseType = ResponseType.Success;
                this.TryShowResult(RequestFrom.Http, isWin);
                
            }, (int failCode) => {
                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                _errorCode = failCode;
                this._responseType = ResponseType.LogicError;
                this.TryShowResult(RequestFrom.Http, isWin);
                // Only the SinglePVE failure callbacks also call DoSkipScene, after the popup is
                // requested.
                FrameWork.Singleton<StageManager>.Instance.DoSkipScene();
            }, (int code) => {
                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                _errorCode = code;
                this._responseType = ResponseType.SystemError;
                this.TryShowResult(RequestFrom.Http, isWin);
                FrameWork.Singleton<StageManager>.Instance.DoSkipScene();
            });
        }
        else if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
        {
            RewardEndService.Instance.stageEnd(param, (JsonData data) => {

                if (isWin)
                {
                    // Unlike the SinglePVE branch, an exception thrown here escapes before the
                    // response is stored.
                    SniperSDKMgr.GetInstance().gaManager.StageWin(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
                }
                else
                {
                    SniperSDKMgr.GetInstance().gaManager.StageLose(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
                }

                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                this._responseData = data;
                this._responseType = ResponseType.Success;
                this.TryShowResult(RequestFrom.Http, isWin);
            }, (int failCode) => {
                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                _errorCode = failCode;
                this._responseType = ResponseType.LogicError;
                this.TryShowResult(RequestFrom.Http, isWin);
            }, (int code) => {
                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                _errorCode = code;
                this._responseType = ResponseType.SystemError;
                this.TryShowResult(RequestFrom.Http, isWin);
            });
        }
        else if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
        {
            SpecialActionEndService.Instance.stageEnd(param, (JsonData data) => {

                if (isWin)
                {
                    SniperSDKMgr.GetInstance().gaManager.StageWin(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
                }
                else
                {
                    SniperSDKMgr.GetInstance().gaManager.StageLose(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
                }

                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                this._responseData = data;
                this._responseType = ResponseType.Success;
                this.TryShowResult(RequestFrom.Http, isWin);
            }, (int failCode) => {
                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                _errorCode = failCode;
                this._responseType = ResponseType.LogicError;
                this.TryShowResult(RequestFrom.Http, isWin);
            }, (int code) => {
                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                _errorCode = code;
                this._responseType = ResponseType.SystemError;
                this.TryShowResult(RequestFrom.Http, isWin);
            });
        }
        else if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
        {
            // TargetRange alone adds a fixed "sid" value and reports through the Day variants of
            // the analytics calls.
            param.Add("sid", "11");
            TargetRangeEndService.Instance.stageEnd(param, (JsonData data) => {

                if (isWin)
                {
                    SniperSDKMgr.GetInstance().gaManager.StageWinDay(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
                }
                else
                {
                    SniperSDKMgr.GetInstance().gaManager.StageLoseDay(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
                }

                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                this._responseData = data;
                this._responseType = ResponseType.Success;
                this.TryShowResult(RequestFrom.Http, isWin);
            }, (int failCode) => {
                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                _errorCode = failCode;
                this._responseType = ResponseType.LogicError;
                this.TryShowResult(RequestFrom.Http, isWin);
            }, (int code) => {
                FrameWork.Singleton<DropDataManager>.Instance.ClearDropIDs();
                _errorCode = code;
                this._responseType = ResponseType.SystemError;
                this.TryShowResult(RequestFrom.Http, isWin);
            });
        }
        // Runs once the request has been issued, in every mode that passed the level id check.
        SniperSDKMgr.GetInstance().gaManager.EndGameSdkRecord();
    }

	/// <summary>
	/// Returns the exp of the first result whose id equals the parsed type, or 0 if none match.
	/// int.Parse runs for each result and throws on non-numeric input.
	/// </summary>
	int getLevelResultAddExp(List<Outset.LevelResult> results, string type)
	{
		foreach( Outset.LevelResult r in results )
		{
			if (r.id == int.Parse(type)) {
				return r.exp;
			}
		}
		return 0;
	}

	/// <summary>
	/// Turns "id=value" strings into a JSON object with 1 where the value ends in "1" and 0
	/// otherwise. Example: {"101=3|0|1","102=5|0|0"} gives {"101":1,"102":0}, and an empty array
	/// gives "{}". A string without '=' throws.
	/// </summary>
	string getCondJson(string[] conds)
	{
		string r = "{";
		foreach (string s in conds) {
			string[] cs = s.Split('=');
			r += "\"" + cs[0] + "\":" + (cs[1].EndsWith("1")?"1":"0");
			r += ",";
		}
		r = r.TrimEnd (',');
		r += "}";
		return r;
	}

	/// <summary>
	/// Builds the "result" parameter that EndGame sends; entry order follows the task list.
	/// </summary>
	public class Conditions
	{
		public List<string> conditions = new List<string>();

		public void AddCondition(string cid, string p1, string p2, string status)
		{
			conditions.Add(string.Format("{0}={1}|{2}|{3}", cid, p1, p2, status));
		}

		public override string ToString()
		{
			return string.Join(",", conditions.ToArray());
		}
	}

    /// <summary>
    /// Filled by JsonMapper from the response's "awards" array; the parameterless constructor lets
    /// JsonMapper create instances.
    /// </summary>
    public class SrvAward
    {
        public int id;
        public int count;
		public int star;
        public int level;
        public int rev;

        public SrvAward()
        {
			this.id = 0;
			this.star = 0;
			this.count = 0;
            this.level = 0;
            this.rev = 0;
        }

        public SrvAward(int _id, int _count, int _star, int _level, int _rev)
        {
			id = _id;
			count = _count;
			star = _star;
            level = _level;
            rev = _rev;
        }
    }

    /// <summary>
    /// Filled from the response's "killAwards" array and passed to the win screen.
    /// </summary>
    public class KillAward
    {
        public int id;
        public int count;

        public KillAward()
        {
            id = 0;
            count = 0;
        }

        public KillAward(int _id, int _count)
        {
			id = _id;
			count = _count;
        }

        /// <summary>
        /// Adds the given award, not this instance, to the dictionary under its id cast to
        /// KillAwardType. It changes and returns the same dictionary, and Add throws if that type
        /// is already present.
        /// </summary>
        public Dictionary<KillAwardType, int> CalculateKillAwardDic(Dictionary<KillAwardType, int> KillAwardDic, KillAward killAwards)
        {
            KillAwardDic.Add((KillAwardType)killAwards.id, killAwards.count);
            return KillAwardDic;
        }
    }

    public class ResponsePlayer
    {
        public int exp;
        public int level;
        public int gold;
        public int diamond;

        public ResponsePlayer()
        {
			exp = 0;
			level = 0;
			gold = 0;
			diamond = 0;
        }

        public ResponsePlayer(int _exp, int _level, int _gold, int _diamand)
        {
            exp = _exp;
			level = _level;
			gold = _gold;
			diamond = _diamand;
        }

        /// <summary>
        /// Narrows the table values to int; gold is always set to 0 here.
        /// </summary>
        public ResponsePlayer(PlayerTable player)
        {
            exp = (int)player.exp;
            level = (int)player.level;
            gold = (int)0;
            diamond = (int)player.diamond_acc;
        }
    }

    /// <summary>
    /// Requires an "awards" key in the response; the fail screen gets no kill awards.
    /// </summary>
    public void OnLevelFail(JsonData data)
    {
        SrvAward[] awards = JsonMapper.ToObject<SrvAward[]>(data["awards"].ToJson());

        PVEUIManager.Instance.ShowFailed(awards, null);
    }

    /// <summary>
    /// Resumes the game before building the win screen. The "awards" and "killAwards" keys must
    /// both be present.
    /// </summary>
    public void OnLevelSuccess(JsonData data)
    {
        GameRoot.Instance.ResumeGame();

        SrvAward[] awards = JsonMapper.ToObject<SrvAward[]>(data["awards"].ToJson());
        Debug.Log(data["awards"].ToJson());
        Debug.Log(data["killAwards"].ToJson());
        KillAward[] killAward = JsonMapper.ToObject<KillAward[]>(data["killAwards"].ToJson());
        // By now the role data is expected to hold the post-battle level and exp, which are
        // compared with the snapshot from InitBatttle.
        int newLevel = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv;
        int totalExp = UserRoleInfo.GetNeedExpByLv(newLevel + 1);
        int currExp = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.exp;
        // The whole part counts levels gained. Example: level 5 to 6 with 200 of 1000 exp gives 1
        // + 0.2 = 1.2, against an old value of 0.25; with no level-up it is just the new fraction.
        float newExpPercent = newLevel - _oldLevel + (float)currExp / totalExp;
        LevelUpData levelUpData = new LevelUpData();
        levelUpData.oldLevel = _oldLevel;
        levelUpData.oldExpPercent = _oldExpPercent;
        levelUpData.newExpPercent = newExpPercent;
        levelUpData.isLevelUp = newLevel > _oldLevel;

        PVEUIManager.Instance.ShowWin(levelUpData, awards, killAward, LevelScoreManager.TotalScore);

        PlayWinMusic();


        // Records the win in every mode, unlike the fail path.
        FrameWork.Singleton<StageManager>.Instance.UpdateStageResult(FrameWork.Singleton<SectionManager>.Instance.CurLevelId, true);
    }

    /// <summary>
    /// Shapes the slow-motion tween; SubTimeContinue is its duration in seconds and SubTimePower
    /// the time scale it eases toward.
    /// </summary>
    public AnimationCurve curve;
    public float SubTimeContinue;
    public float SubTimePower;
    
    
    /// <summary>
    /// Skipped entirely while BtManager reports isInBt or HeartCD reports isInHeartCd.
    /// </summary>
    public void SubTimeScale()
    {
        if (!BtManager.Instance.isInBt && !HeartCD.Instance.isInHeartCd)
        {
            if (this.timeScaleAnimator != null)
            {
                // Killing without completing stops the previous tween where it is, so it does not
                // snap to its end value.
                this.timeScaleAnimator.Kill(false);
            }

            // Each slow-motion run starts from normal speed, whatever the previous tween left.
            Time.timeScale = 1;

            // SetUpdate(true) runs the tween on unscaled time, so lowering Time.timeScale does not
            // slow the tween itself. The curve maps progress, so a curve that ends at 0 brings the
            // scale back to 1.
            this.timeScaleAnimator = DOTween.To(() => Time.timeScale, delegate(float value)
                {
                    Time.timeScale = value;
                }, this.SubTimePower, this.SubTimeContinue).SetUpdate(true).SetEase(curve);
        }
    }


    /// <summary>
    /// Holds the running slow-motion tween so the next SubTimeScale call can kill it first.
    /// </summary>
    private DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions> timeScaleAnimator;
}
