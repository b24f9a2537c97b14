/*
 * Drives the main lobby page. Init shows a full-screen ad and refreshes the reward, holiday-offer
 * and gift-button widgets. It also checks the daily sign-in state and starts looping DOTween
 * animations that restart themselves from their own completion callbacks. Awake registers four
 * EventDispatcher handlers and OnDestroy removes the same four, so countdown ticks and refresh
 * requests reach the page only between those calls. Buttons navigate through PageManager, and the
 * purchase and ad flows update the page from their callbacks. ShowLibaobtn filters and sorts
 * weapon tables to decide whether a gift offer's strongest remaining weapon is still unowned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Outset;
using LitJson;
using System;
using Text = UnityEngine.UI.Text;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using SDK;

public class GameMainPage : PageBase, IPointerUpHandler
{
    IEnumerator _moveAni;
    IEnumerator _RankAni;
    public Vector2 OutPsition;
    public Vector2 InPsition;
    /// <summary>
    /// Elapsed seconds of the enter animation. EnterPlay resets it to 0, and StartMoveAni adds
    /// Time.deltaTime each frame until it reaches duration.
    /// </summary>
    float _elapse = 0f;
    public float duration;
    public GameMainPage UserPage;
    public bool _isCampaignLight;
    public Image DailyTaskRed;
    public GameObject button;
    public Material material;
    public Animator _Hero;
    public Text LimitText;
    public float WaitTime = 1f;
    public float MoveTime = 0.5f;
    private bool chattingAni = true;
    private bool firstlogin = true;
    public Vector3 _postation = new Vector3(0, -0.354f, 0);
    public Vector3 _Rotation = new Vector3(85.6f, -166.9f, -166.54f);
    public Vector3 _Sclce = Vector3.one;
    public Transform LeftIcon;
    public Transform RightIcon;
    public GameObject _CityBg;
    public GameObject _RedIcon;
    public GameObject Libaobtn;
    public GameObject TimeLibao;
    public GameObject Qiandaobtn;
    public GameObject jierilibao;
    public RectTransform Xueshader;
    public ScrBarCtrl Sbc;
    public GameObject JieRiObj;
    public GameObject StoreText;
    public GameObject FreeStoreText;
    public Transform pos;
    public Transform pos1;
    /// <summary>
    /// Set by PopQiandao when the stored sign-in date is behind PushgitManager's current date. Init
    /// reads it to choose between popping Sign7PopPage and calling FirstLogin.
    /// </summary>
    private bool IsQianDao;
    /// <summary>
    /// True until the first Init of this instance. That call runs SyncData instead of the sign-in
    /// branch, and every later Init takes the sign-in branch.
    /// </summary>
    private bool IsPopLoign = true;
    public float IconMoveTime = 1;
    public enum GameMode
    {
        Survival = 1,
        Search = 2,
        Cooperation = 3,
        PvP = 4,
    }

    /// <summary>
    /// The integer passed to PageBtnClicked is cast to this enum. Only Mission, Friends and Store
    /// have cases there, and any other value reaches the assertion in the default branch.
    /// </summary>
    public enum ButtonTag
    {
        Commando = 1,   // 特种兵
        Debop = 2,      // 外泊
        Mission = 3,    // 任务
        Friends = 4,    // 好友
        Store = 5,      // 商店
        StoreBox = 6,   // 商店宝箱
    }

    /// <summary>
    /// AttackBtnClicked reads its chapter and level fields and hands it to StageManager to resolve
    /// the sub-level id.
    /// </summary>
    private StageSelect _stageSelected = StageSelect.Default;
    [SerializeField]
    public Image _dimIcon;
    public Text _Value;
    public Sprite dim;
    public Sprite coin;
    private DG.Tweening.Tweener downBtnTweener;
    /// <summary>
    /// Index into _rotate of the transform that is currently spinning. StartRotate advances it and
    /// wraps it to 0 after the last element.
    /// </summary>
    private int _rotateIndex;
    public float angles;
    public Transform[] _rotate;
    public float time = 0.5f;
    public float WaiteTime = 0.5f;
    /// <summary>
    /// Passed to PackagePopPage by poplibao as the second option.
    /// </summary>
    Vector3 v3 = new Vector3(-800f, -130f, 0);
    public override void Init(params object[] options)
    {
        Adunion4Unity.Instance.ShowFullScreenAd("10");
        base.OnEnter();
        RefreshData();
        RefreshUI();
        // DOTween.Kill(this) stops the rotation tweens tagged with SetTarget(this), and the DOKill
        // calls stop the city and icon loops. Without this, each repeated Init would stack another
        // copy of every self-restarting loop on top of the running one.
        DOTween.Kill(this);
        _CityBg.transform.DOKill();
        if (LeftIcon != null && RightIcon != null)
        {
            LeftIcon.DOKill();
            RightIcon.DOKill();
        }
        StartRotate();
        IconMove();
        // Each gift button stays visible only while ShowLibaobtn reports that its promotion's
        // chosen weapon is not in storage.
        Libaobtn.SetActive(ShowLibaobtn(2));
        TimeLibao.SetActive(ShowLibaobtn(5));
        base.Init();
        // When no module status row exists for player 39 and type 100, the FirseWin100103
        // preference is cleared and a baseline record is written with the epoch date and a day
        // count of 0.
        if (DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, new object[] { "player_id", 39, "type", 100 }) == null)
        {
            PlayerPrefs.DeleteKey("FirseWin100103");
            Write(new DateTime(1970, 1, 1), 0);
        }
        // A _dateTime other than the epoch means a current date has been set. Only then is the
        // sign-in button shown and the stored sign-in date compared with it.
        if (FrameWork.Singleton<PushgitManager>.Instance._dateTime != new DateTime(1970, 1, 1))
        {
            Qiandaobtn.SetActive(true);
            PopQiandao();
        }
        if (IsPopLoign)
        {
            SyncData();
            IsPopLoign = false;
        }
        else if (GlobalMiscData.TutorialPhase > Constant.TutorialKeys.SuperBossTalk)
        {
            // IsQianDao comes from PopQiandao above. When the date check did not run, it keeps the
            // value from an earlier Init.
            if (IsQianDao)
            {
                
                FrameWork.Singleton<PageManager>.Instance.PopPage("Sign7PopPage", new object[] { 0 });
            }
            else
            {
                FrameWork.Singleton<PushgitManager>.Instance.FirstLogin();
            }
        }
        CityMove();
        FrameWork.Singleton<PushgitManager>.Instance.FirstLogin();
        ReFashShengDanInfo();
        // Shows the red dot when at least one daily task has server status 2.
        if (RefreshTaskRed())
        {
            _RedIcon.gameObject.SetActive(true);
        }
        else
        {
            _RedIcon.gameObject.SetActive(false);
        }
        IsShowFreeVideo();
    }
    public void OpenJieRilibao()
    {
        jierilibao.SetActive(true);
        // Moving it to the last sibling makes the panel draw above the other children of its
        // parent.
        jierilibao.transform.SetAsLastSibling();
    }
    public void CloseJierilibao()
    {
        jierilibao.SetActive(false);
    }
    private void CityMove()
    {
        // Each cycle moves X to 100 over 15 s and then to -100 over 30 s. In parallel, a Y chain
        // of the same 45 s length restarts the whole method, so the next cycle begins from X =
        // -100.
        _CityBg.transform.DOLocalMoveX(100, 15f).OnComplete(() =>
        {
            _CityBg.transform.DOLocalMoveX(-100, 30f);
        });
        _CityBg.transform.DOLocalMoveY(0, 15f).OnComplete(() =>
        {
            _CityBg.transform.DOLocalMoveY(0, 30f).OnComplete(() =>
            {
                CityMove();
            });
        });
    }
    protected override void OnExit()
    {
        if (FrameWork.Singleton<StorageManager>.Instance.weaponModleController != null)
        {
            // Removes the displayed weapon model, if one exists, before the base exit logic runs.
            FrameWork.Singleton<StorageManager>.Instance.weaponModleController.DeletModel();
        }
        base.OnExit();
    }
    void OnDisable()
    {
        _Hero = null;
    }
    public static void Write(DateTime dt, int daynum)
    {
        // Each date part is written as zero-padded text, so a month of 7 becomes "07" in Int_2.
        // Int_4 carries the day count, and Int_5 and Int_6 are always 0.
        Dictionary<string, string> dic = new Dictionary<string, string>() { 
                { "pid", "39" }, 
                { "type","100" },
            { "Int_1",dt.ToString("yyyy")},
            { "Int_2",dt.ToString("MM")},
            { "Int_3",dt.ToString("dd")},
            {"Int_4",daynum.ToString()},
            {"Int_5",0.ToString()},
            {"Int_6",0.ToString()},
        };
        // The response callback is empty, so the result of the update is not used on this page.
        module_state.Instance.UpdateModule_State(dic, delegate (LitJson.JsonData date)
        {
            
        }, null, null);
    }
    void PopQiandao()
    {
        // The stored value is split on '/' and needs at least three integer parts (year, month,
        // day); otherwise indexing or Convert.ToInt32 throws. A null result leaves IsQianDao
        // unchanged.
        string qiandao = Sign7PopPage.Read();
        if (qiandao != null)
        {
            string[] qian = qiandao.Split('/');
            DateTime now = FrameWork.Singleton<PushgitManager>.Instance._dateTime;
            int year = Convert.ToInt32(now.ToString("yyyy"));
            int month = Convert.ToInt32(now.ToString("MM"));
            int day = Convert.ToInt32(now.ToString("dd"));
            int yy = Convert.ToInt32(qian[0]);
            int mm = Convert.ToInt32(qian[1]);
            int dd = Convert.ToInt32(qian[2]);
            // The result is true when any one of year, month or day of the current date is larger
            // than the stored one. With the same year and month, a stored day of 5 and a current
            // day of 6 gives true; an identical date gives false.
            if ((year - yy) > 0 || (month - mm) > 0 || (day - dd) > 0)
            {
                IsQianDao = true;
            }
            else
            {
                IsQianDao = false;
            }
        }
    }
    void Awake()
    {
        base.OnAwake();
        // These four registrations are matched one for one by the removals in OnDestroy.
        EventDispatcher.RegEvent("OnRefreshAchievementRed", OnRefreshAchievementRed);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI, OnRefreshUI);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Time_Show, MainADTimeRefresh);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Time_Complete_Remove, MainADTimeRefreshComplete);
    }
    // Use this for initialization
    void Start()
    {
        // Any RewardModelLevel saved earlier is read and looked up once, then replaced below by a
        // randomly chosen unlocked stage.
        var rmlevelid = PlayerPrefs.GetInt("RewardModelLevel", 0);
        if (rmlevelid != 0)
        {
            var rLvCfg = DAO<StageLevel>.GetById(rmlevelid);
        }
        PlayerPrefs.DeleteKey("RewardModelLevel");

        var unlockStages = FrameWork.Singleton<StageManager>.Instance.GetAllNoLockStage();
        // The unlocked-stage list must be non-empty for the indexing to succeed.
        var stemp = unlockStages[UnityEngine.Random.Range(0, unlockStages.Count - 1)];
        PlayerPrefs.SetInt("RewardModelLevel", stemp.id);
    }
    void OnEnable()
    {
        // Each time the page is enabled, Xueshader returns to pos. PageBtnClicked and
        // AttackBtnClicked move it to pos1 when leaving the page.
        Xueshader.transform.position = pos.transform.position;
    }
    protected override void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI, OnRefreshUI);
        EventDispatcher.UnRegEvent("OnRefreshAchievementRed", OnRefreshAchievementRed);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Time_Show, MainADTimeRefresh);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Time_Complete_Remove, MainADTimeRefreshComplete);
        base.OnDestroy();
    }

    public void IconMove()
    {
        if (LeftIcon != null && RightIcon != null)
        {
            // LeftIcon goes to 200 and then to 150. RightIcon goes to 600 and then to 650, and
            // only the right chain restarts the method. With IconMoveTime 1, both icons restart
            // every 2 seconds.
            LeftIcon.DOLocalMoveX(200, IconMoveTime).OnComplete(() =>
            {
                LeftIcon.DOLocalMoveX(150, IconMoveTime);
            });
            RightIcon.DOLocalMoveX(600, IconMoveTime).OnComplete(() =>
            {
                RightIcon.DOLocalMoveX(650, IconMoveTime).OnComplete(() =>
                {
                    IconMove();
                });
            });
        }
    }
    void PopAchievePopPage()
    {
        // Fetches the player's achievements with status 1 or 2, with status 2 sorted first. The
        // page pops once, with the whole result set, as soon as a row with status 2 is found.
        var achiveachive = DataStore.Instance.Query("select * from player_achivement where player_id=?and (status=1 or status=2) order by status desc", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id);
        for (var i = 0; i < achiveachive.Count; i++)
        {
            var row = achiveachive[i];
            if ((int)row["status"] == 2)
            {
                FrameWork.Singleton<PageManager>.Instance.PopPage("AchievementPopPage", new object[] { achiveachive });
                break;
            }
        }
    }
    /// <summary>
    /// Matches the EventDispatcher handler signature. It resets the enter timer and returns null.
    /// </summary>
    object[] OnEnterAni(bool hasCallback, object[] options)
    {
        EnterPlay();
        return null;
    }

    void EnterPlay()
    {
        if (_moveAni != null)
        {
            StopCoroutine(_moveAni);
        }

        // Resetting to 0 makes StartMoveAni run for the full duration again.
        _elapse = 0;
    }

    IEnumerator StartMoveAni()
    {
        while (_elapse < duration)
        {
            _elapse += Time.deltaTime;
            yield return null;
        }
    }

    public void PageBtnClicked(int index)
    {
        // The slide sound plays before navigation for every index, including unknown ones.
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide);

        switch ((GameMainPage.ButtonTag)index)
        {
            case ButtonTag.Mission:
                FrameWork.Singleton<PageManager>.Instance.GoPage("MissionPage");
                break;
            case ButtonTag.Friends:
                FrameWork.Singleton<PageManager>.Instance.GoPage("FriendPage");
                break;

            case ButtonTag.Store:
                FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 1);     // 商店（默认跳转至钻石）
                break;
            default:
                Assert.Be(false, "[MainPage] Select a unknowed game mode");
                break;
        }
        // This runs after any index, including one that hit the default assertion.
        Xueshader.transform.position = pos1.transform.position;
    }

    bool RefreshTaskRed()
    {
        // Returns true on the first daily task with server status 2; an empty task list gives
        // false.
        List<SysDailyTask> tasks = FrameWork.Singleton<SystemTaskManager>.Instance.GetDailyTask();
        for (var i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].serverData.status == 2)
            {
                return true;
            }
        }
        return false;
    }

    public void PopMissionPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("MissionPage");
    }
    public void PopSign7PopPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("Sign7PopPage");
    }
    public void StarBoxBtnClicked()
    {

    }

    private void RefreshData()
    {
        _isCampaignLight = false;
    }

    private void RefreshUI()
    {
        // Advertising row 6 decides which reward is shown. A gem value above 0 shows the diamond
        // sprite with "+ gem"; otherwise the coin sprite is shown with gold, so gem 0 and gold 50
        // displays "+ 50".
        Advertising advertisingg = DAO<Advertising>.GetById(6);

        if (advertisingg.gem >0)
        {
            _dimIcon.sprite = dim;
            _Value.text = "+ " + advertisingg.gem.ToString();
        }
        else
        {
            _dimIcon.sprite = coin;
            _Value.text = "+ " + advertisingg.gold.ToString();
        }

        if (FrameWork.Singleton<AdvertisingManager>.Instance.IsRefreshVideoAdvertisiment(AdvertisementType.MainPageExcitation))
        {
            button.GetComponent<Image>().material = null;
            _dimIcon.GetComponent<Image>().material = null;
        }
        else
        {
            button.GetComponent<Image>().material = null;
            _dimIcon.GetComponent<Image>().material = null;
        }
        // Owning weapon 103024 hides the holiday object, closes it through Sbc and disables Sbc.
        // Otherwise the object is shown and Sbc is enabled.
        WeaponData weapon = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(103024);
        if (weapon != null)
        {
            JieRiObj.SetActive(false);
            Sbc.Close(JieRiObj);
            Sbc.enabled = false;
        }
        else
        {
            JieRiObj.SetActive(true);
            Sbc.enabled = true;
        }
    }

    object[] OnRefreshUI(bool hasCallback, object[] options)
    {
        RefreshUI();
        return null;
    }

    object[] OnRefreshAchievementRed(bool hasCallback, object[] options)
    {
        // Re-runs the same gift-button checks as Init. BuyShengDan sends this event after a
        // purchase completes.
        Libaobtn.SetActive(ShowLibaobtn(2));
        TimeLibao.SetActive(ShowLibaobtn(5));
        return null;
    }
    public Text _VideoTime;
    public GameObject _FreeVideoIcon;
    private object[] MainADTimeRefresh(bool hasCallBack, params object[] option)
    {
        // Requires at least three options: the end time, the remaining time and an UpdateTime; a
        // missing or mistyped option throws here.
        int endTime = (int)option[0];
        int time = (int)option[1];
        UpdateTime data = (UpdateTime)option[2];
        // Timer 906 drives the free-video countdown. A formatted value of "00:00:00" is replaced
        // by the localized task4 text.
        if (data.TimeID == 906)
        {
            _VideoTime.text = StaticVoidCtrl.ConvertTime(time);
            if (_VideoTime.text == "00:00:00")
            {
                _VideoTime.text = Localization.Instance.GetText("task4");
            }
        }
        // Checked separately rather than with else, so a timer id matching both conditions updates
        // both texts.
        if (data.TimeID == Constant.MainPageLimitTimeID)
        {
            LimitText.text = StaticVoidCtrl.ConvertTime(time);
        }
        return null;
    }
    private object[] MainADTimeRefreshComplete(bool hasCallBack, params object[] option)
    {
        // When a timer completes, the video label resets to task4 and RefreshUI re-evaluates the
        // reward display.
        _VideoTime.text = Localization.Instance.GetText("task4");
        RefreshUI();
        return null;
    }
    public void TempAchieveBtnClick()
    {
        // Same query as PopAchievePopPage, but the page pops with every returned row whether or
        // not any has status 2.
        var achiveachive = DataStore.Instance.Query("select * from player_achivement where player_id=?and (status=1 or status=2) order by status desc", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id);
        FrameWork.Singleton<PageManager>.Instance.PopPage("AchievementPopPage", new object[] {achiveachive});
    }

    public void addDiamond()
    {
        // Requests 30 diamonds for the current player; the response callback is empty.
        Dictionary<string, string> dic = new Dictionary<string, string>() { 
            {"playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString()}, 
            { "Money", "30" }, 
            { "MoneyType", "diamond" }
        };
        CustomAddG.Instance.CustomAdd(dic, delegate (LitJson.JsonData data)
        {

        }, null, null);
    }

    public void Sign7Preview()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("Sign7PopPage", new object[] { Sign7Mode.show });
    }
    public void OnEnterWeaponInfoPage()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponInfoPage");
    }

    public void OnEnterDisCountInfoPage()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("DisCountWeaponPopPage");
    }
    public void AttackBtnClicked()
    {
        // Needs downBtnTweener to be assigned, because OnRewind is called on it directly.
        downBtnTweener.OnRewind(() => {
        });
        int levelNo = _stageSelected.cIndex;
        int levelType = _stageSelected.lIndex;
        LevelType difficulty = _stageSelected.lType;
        ChapterType chapter = _stageSelected.cType;
        Log.D("[SelectLevelPage]StageId: Chapter:{0}, Level:{1}, LevelType:{2}, Diffculty:{3}", levelNo, levelType, difficulty, chapter);

        // The sub-level id is resolved from _stageSelected, and global buffs are cleared before
        // the weapon display page opens in UI-enter mode.
        FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(FrameWork.Singleton<StageManager>.Instance.GetStageLevelIdWithStageSelect(_stageSelected));
        FrameWork.Singleton<PVEGameManager>.Instance.ClearGlobalBuff();
        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIEnter;
        var _tempStageSelect = new StageSelect(1, ChapterType.Normal, 1, LevelType.Normal);
        var _templvCfg = DAO<StageLevel>.GetInfoWithSql($"select * from StageLevel where chapter_id={_tempStageSelect.cIndex} and stage_no={_tempStageSelect.lIndex}");
        FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponDisplayPage");
        Xueshader.transform.position = pos1.transform.position;
    }

    public void ShopCoinPage()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 0);     // 商店（默认跳转至金币）
    }

    public void ShopJewelPage()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS", 1);     // 商店（默认跳转至钻石）
    }
    public void poplibao(int id)
    {
        UnityEngine.Debug.Log("GameMainPage(poplibao)");
        // Closes any PackagePopPage already open before the new one pops with this id.
        // PushgitManager then records a time for the same id.
        EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
        FrameWork.Singleton<PageManager>.Instance.PopPage("PackagePopPage", new object[] { id, v3, false });
        FrameWork.Singleton<PushgitManager>.Instance.SetTime(id);
    }
    public void DailTaskRedCtrl()
    {
        DailyTaskRed.gameObject.SetActive(false);
        List<SysDailyTask> tasks = FrameWork.Singleton<SystemTaskManager>.Instance.GetDailyTask();
        for (var i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].serverData.status == 2)
            {
                DailyTaskRed.gameObject.SetActive(true);
                break;
            }
        }

    }
    public void PopAtm()
    {
        FrameWork.Singleton<ATMManager>.Instance.PopATM();
    }
    public void PlayVideo()
    {
        UnityEngine.Debug.Log("GameMainPage(PlayVideo)");
        #region 播放视频
        // The callback registered next grants the main-page video reward through
        // AdvertisingManager and shows its gold and gem amounts in NewAchievementsPopPage.
        Adunion4Unity.Instance.ShowVideoAd("20");
        AdVedioCallBack.Instance.SetCallback(delegate ()
        {
            FrameWork.Singleton<AdvertisingManager>.Instance.PlayRefreshVideoAdvertisiment(AdvertisementType.MainPageExcitation, delegate (AddMoney money)
            {
                FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { money.Gold, money.Gem });
            });
        });
        #endregion
    }

    public void StartRotate()
    {
        // Spins the current transform to (0, angles, 0) over time seconds, then snaps it back to
        // zero. A zero-to-zero tween lasting WaiteTime then acts as a pause before the next index.
        // With three transforms, index 2 becomes 3, equals Length and wraps to 0. _rotate must be
        // non-empty.
        DOTween.To(() => _rotate[_rotateIndex].eulerAngles, temp => _rotate[_rotateIndex].eulerAngles = temp, new Vector3(0, angles, 0), time).SetTarget(this).OnComplete(() =>
        {
            _rotate[_rotateIndex].eulerAngles = new Vector3(0, 0, 0);
            DOTween.To(() => _rotate[_rotateIndex].eulerAngles, temp => _rotate[_rotateIndex].eulerAngles = temp, new Vector3(0, 0, 0), WaiteTime).SetTarget(this).OnComplete(() =>
            {
                _rotateIndex++;
                if (_rotateIndex == _rotate.Length)
                {
                    _rotateIndex = 0;
                }
                StartRotate();
            });
        });
    }

    public static string GetTime(float time)
    {
        // Seconds are rounded to an int, and TimeSpan.Hours gives only the hour within the day (0
        // to 23).
        TimeSpan ts = new TimeSpan(0, 0, Convert.ToInt32(time));
        string str = string.Empty;
        int hours = ts.Hours;
        int minutes = ts.Minutes;
        int seconds = ts.Seconds;
        // Above 86400 seconds, 24 is added to the hour part. For 90000 seconds, TimeSpan gives 1
        // day and 1 hour, so the hours become 25 and the result is "25: 00: 00".
        if (time > 86400f)
        {
            hours += 24;
        }
        // Each part is zero-padded to two digits, and ": " with a space separates them, so 3725
        // seconds gives "01: 02: 05", 125 gives "00:02: 05" and 45 gives "00:00:45".
        if (hours > 0)
        {
            string h = hours.ToString().Length != 1 ? hours.ToString() : "0" + hours;
            string m = minutes.ToString().Length != 1 ? minutes.ToString() : "0" + minutes;
            string s = seconds.ToString().Length != 1 ? seconds.ToString() : "0" + seconds;
            str = h + ": " + m + ": " + s;
        }
        if (hours == 0 && minutes > 0)
        {
            string m = minutes.ToString().Length != 1 ? ts.Minutes.ToString() : "0" + minutes;
            string s = seconds.ToString().Length != 1 ? ts.Seconds.ToString() : "0" + seconds;
            str = "00:" + m + ": " + s;
        }
        if (hours == 0 && minutes == 0)
        {
            string s = ts.Seconds.ToString().Length != 1 ? ts.Seconds.ToString() : "0" + ts.Seconds;
            str = "00:00:" + s;
        }
        return str;
    }

    public void IsShowFreeVideo()
    {
        // While a free store video is available, the free icon and free-store label replace the
        // normal store label.
        if (FrameWork.Singleton<AdvertisingManager>.Instance.IsHaveFreeStoreVideo())
        {
            _FreeVideoIcon.SetActive(true);
            StoreText.SetActive(false);
            FreeStoreText.SetActive(true);
        }
        else
        {
            _FreeVideoIcon.SetActive(false);
            StoreText.SetActive(true);
            FreeStoreText.SetActive(false);
        }
    }

    public Text YuanJia;
    public Text Xianjia;
    public Text ZheKou;
    public Text zhekou2;
    public void BuyShengDan()
    {
        UnityEngine.Debug.Log("GameMainPage(BuyShengDan)");
        // Promotion row 9 supplies the Google Play product id and the diamond and gold amounts
        // sent to the server after billing succeeds.
        promotion pt = DAO<promotion>.GetById(9);
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(pt.google_play, delegate
        {
            Dictionary<string, string> dic = new Dictionary<string, string>() {
                {"playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString()},
                { "diamond", pt.diamond.ToString() },
                { "gold", pt.gold.ToString() },
                { "weapon", 103024.ToString()
                }
            };
            // Once the server confirms, the wait view closes and the holiday object is toggled by
            // ownership of weapon 103024. The offer panel closes, refresh events fire and the
            // reward popup shows the diamonds, gold and weapon.
            PromotionService.Instance.PromotionPurchase(dic, delegate (LitJson.JsonData data)
            {
                FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                WeaponData weapon = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(103024);
                if (weapon != null)
                {
                    JieRiObj.SetActive(false);
                    Sbc.Close(JieRiObj);
                }
                else
                {
                    JieRiObj.SetActive(true);
                }
                jierilibao.SetActive(false);
                
                EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { true, pt.diamond, pt.gold, 103024 });
                EventDispatcher.SendEvent("OnRefreshAchievementRed");
            }, null, null);
        });
        // This call runs right after the purchase request starts, whatever the billing result.
        SniperSDKMgr.GetInstance().gaManager.GiftClick(pt.name);
    }
    //圣诞节刷新
    public void ReFashShengDanInfo()
    {
        // Simplified Chinese shows yuan prices from CNY and initialprice. The listed other
        // languages show dollar prices from USD and Initial. Any other language only appends
        // Initial to the existing original-price text.
        promotion pt = DAO<promotion>.GetById(9);
        var _curl = Localization.Instance._curl;
        float _discount = 0f;
        float _discountcount = 0f;
        float _discountcount3 = 0f;
        switch (_curl)
        {
            case CurlanguageS.ch_s:
                string _dati = pt.CNY.ToString();
                Xianjia.text = "¥";
                string _pingjis = pt.initialprice.ToString();
                YuanJia.text = "¥";
                _discount = pt.CNY;
                YuanJia.text += pt.initialprice;
                Xianjia.text += pt.CNY;
                _discountcount = pt.initialprice;
                _discountcount3 = pt.CNY;
                break;
            case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                string _dati1 = pt.CNY.ToString();
                Xianjia.text = "$";
                string _pingjis1 = pt.initialprice.ToString();
                YuanJia.text = "$";
                _discount = pt.USD;
                YuanJia.text += pt.Initial;
                Xianjia.text += pt.USD;
                _discountcount = pt.Initial;
                _discountcount3 = pt.USD;
                break;
            default:
                YuanJia.text += pt.Initial;
                break;
        }
        
        // The discount is 100 minus the truncated percentage of the current price over the
        // original. An original of 8 and a current price of 2 gives 0.25, then 25, so "75%" is
        // formatted into the Equip024 text.
        if (pt.discount>0)
        {
            float a = (_discountcount3 / _discountcount);
            int b = 100-(int)(a * 100);
            ZheKou.text = string.Format(Localization.Instance.GetText("Equip024"),b+"%");
        }
    }
    private void LoadData()
    {
    }
    public void SyncData()
    {
    }
    private void SaveData()
    {
        // Confirming starts a manual cloud save and hides the wait view after a 30 delay.
        // Cancelling does nothing.
        FrameWork.Singleton<HudManager>.Instance.PopTwoBtnCustom(() =>
        {
            CloudSaveService.Instance.ManualSaveDate();
            FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay(30);
        }, () =>
        {
        }, "warn001", "set022", "energy4", "Equip014", true);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log(string.Empty);
    }
    public bool ShowLibaobtn(int ID)
    {
        UnityEngine.Debug.Log("GameMainPage(ShowLibaobtn)");
        // Once the "pt.id==5" preference exists, the time-limited gift button stays hidden without
        // checking any weapons.
        if (ID == 5 && PlayerPrefs.HasKey("pt.id==5"))
        {
            return false;
        }
        Outset.promotion pt = DAO<Outset.promotion>.GetById(ID);
        List<Outset.WeaponInfo> list = new List<Outset.WeaponInfo>();
        // Starts from WeaponInfo rows whose type_desc equals Constant.WeaponState.Have, together
        // with PurchaseItem rows of shop_type 1.
        list = DAO<Outset.WeaponInfo>.GetInfosWithSql($"select * from WeaponInfo where type_desc={(int)Constant.WeaponState.Have}");
        List<PurchaseItem> pass = new List<PurchaseItem>();
        pass = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
        pass.RemoveAll(p => p.shop_type != 1);
        // Keeps only the first pass.Count weapon rows. This needs at least as many weapon rows as
        // shop items, because RemoveRange throws on a negative count.
        list.RemoveRange(pass.Count, (list.Count - pass.Count));
        #region 武器派
        if (pt.weapon == 1)
        {
            var curChapter = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
            list.RemoveAll(p => Outset.DAO<Outset.PurchaseItem>.GetById(p.id).price_type == 1);
            // Keeps items whose thousands digit matches the newest unlocked chapter. For example,
            // 103024 % 10000 is 3024, and dividing by 1000 gives chapter 3.
            list.RemoveAll(p => DAO<Outset.PurchaseItem>.GetById(p.id).id % 10000 / 1000 != curChapter);
            list.RemoveAll(p => p.s_type == 3);
            list.RemoveAll(p => p.id == 102522);
            list.RemoveAll(p => p.id == 103024);
        }
        #endregion
        #region 全武器派
        else if (pt.weapon == 2)
        {
            // Drops weapons that are already unlocked through a real unlock type, leaving locked
            // ones and those with no unlock type.
            list.RemoveAll(p => FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).islock == false && FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).UnlockType != UnLockType.NoType);
            list.RemoveAll(p => p.id == 103024);
        }
        #endregion
        // Bubble sort in ascending order of fire, so the last element is the weapon with the
        // highest fire.
        for (int i = 0; i < (list.Count); i++)
        {
            for (int j = 0; j < list.Count - 1 - i; j++)
            {
                if (list[j].fire >= list[j + 1].fire)
                {
                    Outset.WeaponInfo temp = list[j + 1];
                    list[j + 1] = list[j];
                    list[j] = temp;
                }
            }
        }

        // An empty list leaves id at 0, and the storage lookup below then runs for id 0.
        var id = 0;
        if (list.Count != 0)
        {
            id = list[list.Count - 1].id;
        }

        // True when the chosen weapon is not in storage, which makes the gift button visible.
        return (FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(id) == null);
    }
}
