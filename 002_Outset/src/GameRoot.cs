/*
 * Persistent singleton that boots the game and then routes global input and app lifecycle events.
 * Start runs as a coroutine and initializes managers in a fixed order, waiting on those that
 * return enumerators. It then loads the battle prefabs and announces entry into the game. Each
 * frame, Update runs onUpdate subscribers and turns the Escape key into back navigation, a quit
 * dialog or a PVE pause. Once OnDestroy runs, a static flag makes Instance return null for the
 * rest of the process.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using System;
using System.IO;

using Outset;
using LitJson;
using SDK;
using FrameWork.HotUpdate;
using FrameWork.Commercialization;

public class GameRoot : MonoBehaviour
{
    public static readonly string TUTORIAL_01 = "Tutorial01"; //首次进入游戏关卡
    public static readonly string TUTORIAL_02 = "scenes_city00_01"; //第一次进入教学背包关卡
    public static readonly string TUTORIAL_03 = "Tutorial03"; //首次获得NPC武器

    //首次进入游戏，使用该武器进行关卡的编译
    public static readonly int SecondWeaponID = 114; //P90

	public static int first_Ingame =  0;

#region Instance
    //возможное хранилище синглтона
    private static object _lock = new object();
    private static GameRoot _instance;

    //Статическое свойство для получения единственного экземпляра класса.
    public static GameRoot Instance
    {
        // Reuses the cached component when there is one. Otherwise it finds an object named
        // "GameRoot" or creates one, adds the component if it is missing, and calls Initialize.
        // Callers running during shutdown must handle null.
        get
        {
            if (!isQuiting)
            {
                if (_instance != null)
                {
                    return _instance;
                }
                if (_instance == null)
                {
                    GameObject go = GameObject.Find("GameRoot");
                    if (go == null)
                        go = new GameObject("GameRoot");

                    _instance = go.GetComponent<GameRoot>();
                    if (_instance == null)
                        _instance = go.AddComponent<GameRoot>();
                    _instance.Initialize();

                }
                return _instance;
            }
            return null;
        }
    }


    private void Awake()
    {
        // Keeps this object across scene loads, so the cached singleton and its managers survive
        // scene changes.
        GameObject.DontDestroyOnLoad(this);
    }

    //初始化
    IEnumerator Start()
    {
        // Starts the stopwatch that Log reports against.
        m_record = DateTime.Now;
        #region Init Order Start

        // A step with yield return waits for that manager's coroutine to finish before the next
        // one starts; for example, DBManager completes before DBListManager begins. Plain calls
        // finish synchronously in the order listed.
        HudManager.Instance.Init();
        // SDK initialization is awaited first because the Adjust launch events on the next lines
        // go through the SDK manager.
        yield return SniperSDKMgr.GetInstance().InitALLSDK();
        SniperSDKMgr.GetInstance().adjustManager.LaunchEvent();
        SniperSDKMgr.GetInstance().adjustManager.LaunchUser();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        yield return SectionManager.Instance.Init();
        yield return DBManager.Instance.Init();
        yield return DBListManager.Instance.Init();
        yield return StaticValueManager.Instance.Init();
        yield return PageManager.Instance.Init();
        yield return PushgitManager.Instance.Init();
        yield return PVEGameManager.Instance.Init();
        TaskManager.Instance.Init();
        yield return AdvertisingManager.Instance.Init();

        #endregion
        #region Init Non Dependance

        // These run back to back without waiting, after every awaited step above has completed.
        StorageManager.Instance.Init();
        StageManager.Instance.Init();
        UserRoleManager.Instance.Init();
        LoginManager.Instance.Init();
        LocalDataManager.Instance.Init();
        UIAudioManager.Instance.Init();
        StoreManager.Instance.Init();
        ATMManager.Instance.Init();
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.InitializeSDK();
        NotifyMsgManager.Instance.Init();
        SystemTaskManager.Instance.Init();
        NotifyMsgManager.Instance.Init();
        TimeManager.Instance.Init();
        DropDataManager.Instance.Init();
        VipController.Instance.Init();
        SubTutorialManager.Instance.Init();
        WeaponPartUpgradeManager.Instance.Init();
        BattleBotManager.Instance.Init();
        OnlineRewardManager.Instance.Init();

        #endregion


        // Resources are initialized before the hot-update downloader starts checking.
        FrameWork.Singleton<FrameWork.ResMgr>.Instance.ResInit();

            FrameWork.Singleton<FrameWork.HotUpdate.DownloadMgr>.Instance.StartCheckDownloader();

        //全屏
        UnityEngine.Random.seed = Environment.TickCount;//随机数初始种子
        Screen.fullScreen = true;

		PVEGameEvents.Instance.Init();

        //提前初始化玩家
        Player3DManager.Instance.Init();

        //真正进入游戏的过程，才初始化战斗界面
        battleUIPrefab = ResManager.GetInstance().Load<GameObject>("Prefabs/Pve/BattleUI_PVE");
        string tmpStr = "Characters/Prefabs/Soldier_PVE";
        battlePlayer = ResManager.GetInstance().Load<GameObject>(tmpStr);

        // Sent last, so listeners see every manager already initialized.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_EnterPage_EnterGame);

    }

    /// <summary>
    /// Only InitLogSystem assigns this, so it stays null unless that method ran; OnDestroy checks
    /// for that.
    /// </summary>
    public System.IO.StreamWriter logWriter;

    DateTime m_record;

    /// <summary>
    /// Prints seconds since the previous Log call, or since Start began, and restarts the timer.
    /// For example, a call 2.5 s after the last one appends "--用时: 2.5".
    /// </summary>
    void Log(string content)
    {
        Debug.Log(content + "--用时: " + (DateTime.Now - m_record).TotalSeconds);
        m_record = DateTime.Now;
    }

    void Initialize()
    {
    }

    /// <summary>
    /// In the editor this does nothing. Otherwise it subscribes HandleLog and opens a file in the
    /// temporary cache named by month, day, hour, minute and second. Append mode makes a second
    /// call within the same second add to the existing file.
    /// </summary>
    void InitLogSystem()
    {
		if (Application.isEditor) {
			return;
		}
		Application.logMessageReceived += HandleLog;

		String filename = System.IO.Path.Combine(Application.temporaryCachePath, string.Format("unity_log_{0}.txt", string.Format("{0:MM_dd_HH_mm_ss}", DateTime.Now)));
		System.IO.FileStream fileStream = new System.IO.FileStream(filename, System.IO.FileMode.Append);
		logWriter = new StreamWriter(fileStream);
    }

    /// <summary>
    /// Writes only Exception and Error entries, flushing after each so the text reaches disk before
    /// a crash can lose it.
    /// </summary>
    private void HandleLog(string condition, string stackTrace, LogType type)
    {
		if (Application.isEditor) {
			return;
		}

		if(type == LogType.Exception || type == LogType.Error) {
			logWriter.WriteLine(condition);
			logWriter.WriteLine(stackTrace);
			logWriter.Flush();
		}
    }

    /// <summary>
    /// Static and never reset, so after the first OnDestroy the Instance getter returns null for
    /// the rest of the process.
    /// </summary>
    static bool isQuiting = false;

    void OnDestroy()
    {
        isQuiting = true;
		// Unsubscribes before closing the writer, so HandleLog is not called with a closed stream.
		Application.logMessageReceived -= HandleLog;
		if(logWriter != null) {
			logWriter.Close();
		}
    }
    #endregion

    public void PauseGame()
    {
        Debug.Log("GameRoot(GameRoot)");
        // A scale of 0 makes Time.deltaTime 0, which stalls deltaTime-driven loops such as the
        // FadeAniUtil fades.
        Time.timeScale = 0.0f;
    }
    public void ResumeGame()
    {
        Time.timeScale = 1.0f;
    }
    public void DisableDamageOnPlayer()
    {
        // In TeamPVE mode this leaves the local player's invincibility unchanged;
        // EnableDamageOnPlayer below applies the same rule.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TeamPVE)
            return;

        ActorManager.Instance.LocalPlayer.SetInvincible(true, 100.0f);
    }
    public void EnableDamageOnPlayer()
    {
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TeamPVE)
            return;

        ActorManager.Instance.LocalPlayer.SetInvincible(false, 100.0f);
    }

    //设置游戏的播放速度，0代表暂停，1代表正常，2代表加速，其他以此类推
    public static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
    }

    /// <summary>
    /// 清楚所有资源，包含场景加载使用到的缓存场景数据
    /// </summary>
    public static void GC()
    {
        // Unloads unreferenced assets first, then forces a full managed collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    // User Input management
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            Instantiate(battlePlayer);
        }

        if (onUpdate != null)
        {
            onUpdate();
        }
        // When tutorial UI with phases exists, Escape acts only while no tutorial step is
        // processing. Without it, Escape acts only in the "UIScene" scene. In both cases nothing
        // happens while the current page is "EnterBlackList".
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TutorialManager tutorialManagerInstance = TutorialManager.UIInstance;
            if (tutorialManagerInstance != null && tutorialManagerInstance.Phases != null)
            {
                if (!TutorialManager.UIInstance.Phases.IsProcessingTutorial)
                {
                    //如果是介绍新关卡界面，访问暂停界面
                    if (PageManager.Instance != null && PageManager.Instance.GetCurPageName() == "EnterBlackList")
                    {
                        return;
                    }
                    OnClickBack();
                }
            }
            else if (Application.loadedLevelName == "UIScene")
            {
                //如果是介绍新关卡界面，访问暂停界面
                if (PageManager.Instance != null && PageManager.Instance.GetCurPageName() == "EnterBlackList")
                {
                    return;
                }
                OnClickBack();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Home))
        {
            OnClickHome();
        }
    }

    void OnClickHome()
    {
    }

    void OnClickBack()
    {
        // Checks run in order: the tutorial mask and a visible wait view each block Back entirely.
        if (TutorialManager.UIInstance != null && Booter._isUnderMask)
            return;

        if (HudManager.Instance.WaitViewIsShow())
        {
            return;
        }

        if (PageManager.Instance != null && PageManager.Instance.IsInUIScene)
        {
            // The topmost pop page takes Back first. A SimplePopPage swallows the key without
            // closing, while any other pop page is closed.
            PopPageBase popPage = PageManager.Instance.GetTopStackPopPage();
            if (popPage != null)
            {
                if (popPage is SimplePopPage)
                {
                    return;
                }
                popPage.Close();
                return;
            }
            // Page navigation happens only when dispatching the back-key event returns null. It
            // then steps back one page, or offers the quit dialog on the root page.
            if (EventDispatcher.SendEvent(UIEventKeyDef.UI_Click_Back_Key) == null)
            {
                if (!PageManager.Instance.IsRootPage())
                {
                    PageManager.Instance.Back();
                }
                else
                {
                    PopQuitView();
                }
            }
        }
        else if (PVEUIManager.Instance != null && SectionManager.Instance.CurLevelId != 100001)
        {
            PVEUIManager.Instance.ShowPause();
        }
    }

    void PopQuitView()
    {
        SimplePopPage.Options popOption = new SimplePopPage.Options();
        popOption.style = SimplePopPage.Style.TwoBtn;
        popOption.title = Localization.Instance.GetText("warn001");
        popOption.content = Localization.Instance.GetText("warn070");
        popOption.tipLBtn = Localization.Instance.GetText("set006");
        popOption.tipRBtn = Localization.Instance.GetText("set005");
        // Only the right button has an action, which quits the app; the left button gets no action
        // here.
        popOption.actionRBtn = () => { Application.Quit(); };
        HudManager.Instance.PopSimplePopView(popOption);
    }

    /// <summary>
    /// 处理移动平台的状态修改
    /// </summary>
    /// <param name="pauseStatus"></param>
    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("GameRoot(OnApplicationPause)");
        // On pause, the early return when no PVE UI exists also skips pausing background audio. On
        // resume, timers are reset and music restarts regardless.
        if (pauseStatus)
        {
            //游戏暂停
            if (PVEUIManager.Instance == null)
                return;

            PVEUIManager.Instance.ShowPause();

            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PauseBackground();
            }
        }
        else
        {
            //游戏恢复
            TimeManager.Instance.ResetTime();
            WeaponPartUpgradeManager.Instance.ResetTime();
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayBackground(true);
            }
        }
    }

    void BackToUI()
    {
        // Loads the UI scene and passes "CoopPage" as its argument.
        PageManager.Instance.GoScene("UIScene", new object[] { "CoopPage" });
    }

    public System.Collections.IEnumerator ShowDelay()
    {
        // WaitForSeconds uses scaled time, so with timeScale at 0 the ad is never shown.
        yield return new WaitForSeconds(1);
        Adunion4Unity.Instance.ShowFullScreenAd("11");
    }

    /// <summary>
    /// Raised once per frame from Update; it is checked for null because it has no subscribers
    /// until something attaches.
    /// </summary>
    public event Action onUpdate;
    public event Action onDestroy;
    public event Action onLateUpdate;

    public GameObject battleUIPrefab;

    public GameObject battlePlayer;
}
