/*
 * Hub page that shows the player's primary weapon as a 3D model on a RawImage, downloading the
 * model first when it is missing. Init calls RefreshData to load weapondata and either display it
 * at once or start the download and subscribe to its callbacks. ShowWeaponInfo and RefreshUI then
 * run against that data, and Init goes on to the tutorial, red dots, sign-in popup and ad logic.
 * While the download runs, Update polls its progress, and completion leads to
 * RrefreshWaponForDisplay, which shows the model and starts the StartRotate loop. OnEnable and
 * OnDisable pair event registration with starting and killing that loop.
 */
using DG.Tweening;
using FrameWork.Commercialization;
using Outset;
using SDK;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponDisplayPage: PageBase
{
    public Player3DShow PlayerWeaponShow;

    public RawImage _3Dshow;

    /// <summary>
    /// Primary weapon data, replaced in RefreshData; it is null before the first Init or when
    /// StorageManager has no entry, so most readers check it first.
    /// </summary>
    private WeaponData weapondata;

    public GameObject DownLoading;

    public Image Vip_BG;

    public RenderTexture _3DTexture;

    /// <summary>
    /// Id of the weapon last passed to ShowWeapon.
    /// </summary>
    private int _RecordID;

    /// <summary>
    /// Part slots; each is initialized with the weapon id and data in ShowWeaponInfo and again once
    /// the model is displayed.
    /// </summary>
    public WeaponSystemPro[] _weaponpro;
    /// <summary>
    /// 武器配件升级显示红点
    /// </summary>
    public Image WeaponRed;

    public Text WeaponImageText;//有几个配件目前可以升级

    public GameObject FreeVideo;

    public GameObject FreeVideoText;

    public GameObject VideoText;


    /// <summary>
    /// Transforms turned one after another by StartRotate; the field a is the index of the one
    /// currently turning.
    /// </summary>
    public Transform[] _rotate;
    /// <summary>
    /// Rotation and position handed to RefeshWeaponModel after the model has loaded in ShowWeapon.
    /// </summary>
    public Vector3 _Rotate = new Vector3(340f, 8.4f, 19.6f);
    public Vector3 _Postation = new Vector3(-0.24f, -0.04f, -1.04f);

    public Text _Name;

    public GameObject button;

    public Transform _MissBtn;
    public Image WeaponRed2;//主武器图标红点
    public Text HaveLeveup;//武器可以强化提示
    public GameObject DeleteVideobtn;

    public GameObject VipBtn;

    public GameObject FreeWeaponRed;

    public GameObject DeleteVideoRedIcon;
    public Button TaskBtn;

    //下载武器
    public GameObject weaponDown;
    public Slider weaponDownSlider;
    public Text weaponDownText;
    public GameObject NetworkAnomaly;

    public GameObject TextInfo;

    /// <summary>
    /// Written only by PopQiandao; if Sign7PopPage.Read returns null it keeps its previous value.
    /// </summary>
    private bool IsQianDao;
    private int a;
    /// <summary>
    /// Target Y angle of each StartRotate turn; time is the turn's duration and WaiteTime the pause
    /// that follows.
    /// </summary>
    public  float angles;
    public float time = 0.5f;
    public float WaiteTime = 0.5f;

    public GameObject _FreeVideoIcon;

    private bool IsCanPopVip;

    /// <summary>
    /// Polls the downloader every frame while one exists, so the progress bar needs no per-progress
    /// callback.
    /// </summary>
    void Update()
    {
        if (weapondata != null && weapondata.downloader != null)
        {
            weaponDownSlider .value= weapondata.downloader.TotalProgress;
            // Size zero means no bytes have arrived yet, so the size text stays hidden.
            if (weapondata.downloader.CurrentSize == 0)
            {
                weaponDownText.gameObject.SetActive(false);
            }
            else
            {
                // While NetFail's warning is up, the text stays hidden so this per-frame update
                // does not undo NetFail.
                if (NetworkAnomaly.activeSelf)
                {
                    weaponDownText.gameObject.SetActive(false);
                }
                else
                {
                    weaponDownText.gameObject.SetActive(true);
                }
                // Bytes become megabytes with two decimals, e.g. 5242880 of 13107200 bytes shows
                // "5.00/12.50mb".
                weaponDownText.text = (weapondata.downloader.CurrentSize / 1024f / 1024f).ToString("F2") + "/" + (weapondata.downloader.TotalSize / 1024f / 1024f).ToString("F2") + "mb";
            }
        }
    }

    public override void Init(params object[] options)
    {
        promotion promotion = DAO<promotion>.GetById(11);
        // RefreshData must come first because ShowWeaponInfo and RefreshUI read the weapondata it
        // assigns.
        RefreshData();
        ShowWeaponInfo();
        RefreshUI();
        // During the two listed tutorial phases no tutorial refresh is requested; otherwise the
        // callback creates the UI tutorial unless the phase is TutorialSkillThird.
        if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialBlackListMode && GlobalMiscData.TutorialPhase != TutorialPhase.TutorialReMode)
        {
            GlobalMiscData.Instance.RefreshTutorialPhaseAtLevelEnd(delegate
             {
                 if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillThird)
                 {
                     TutorialManager.CreateUITutorial();
                 }
             });
        }
        IsShowFreeVideo();
        // Child 1 of _MissBtn serves as the task red dot, shown when some daily task has status 2.
        if (RefreshTaskRed())
        {
            _MissBtn.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            _MissBtn.GetChild(1).gameObject.SetActive(false);
        }
        base.Init(options);
        ChangeSclace();
        // The sign-in and welfare steps are skipped only when all of these hold: stage 100104 won,
        // IsPopVip set, no test VIP, no VIP, and entry from BattleBackFail (set elsewhere;
        // GoSurvivalModePage sets UIEnter).
        if (!FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100104) || !FrameWork.Singleton<PushgitManager>.Instance.IsPopVip || FrameWork.Singleton<VipController>.Instance.hasSubTestVip || FrameWork.Singleton<VipController>.Instance.isVip || SurvivalModePage.enterMode != SurvivalModePage.EnterMode.BattleBackFail)
        {
            // Runs once: after stage 100103 is won and the server date differs from 1970-01-01,
            // the pref is set to 10, so later visits fall through to the other branches.
            if (PlayerPrefs.GetInt("FirseWin100103",0) == 0 && FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100103) && FrameWork.Singleton<PushgitManager>.Instance._dateTime != new System.DateTime(1970, 1, 1, 0, 0, 0))
            {
                PopQiandao();
                if (IsQianDao)
                {
                    FrameWork.Singleton<PageManager>.Instance.PopPage("Sign7PopPage", new object[] { });
                }
                PlayerPrefs.SetInt("FirseWin100103", 10);
            }
            else if (PlayerPrefs.GetInt("FirseWin100110",0) == 0 && FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100110))
            {
            }
            else
            {
                // Welfare advertising is triggered and PassTask reset.
                AdvertisingManager.Instance.WelfareAdvertising();
                AdvertisingManager.Instance.PassTask = false;
            }
        }
        // The interstitial request is made on every Init, whatever branch ran above.
        AdvertisingManager.Instance.ExcuteInsertAdvertisement();
        // IsHaveLevelUp is a count of upgradable parts; it drives the hint, the red dot and its
        // number, the same logic RefashHavelevelUp runs when the upgrade event arrives.
        if (FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUp > 0)
        {
            HaveLeveup.gameObject.SetActive(true);
            WeaponRed.gameObject.SetActive(true);
            WeaponImageText.text = FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUp.ToString();
        }
        else
        {
            WeaponRed.gameObject.SetActive(false);
            HaveLeveup.gameObject.SetActive(false);
        }
        if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100110))
        {
            FreeWeaponRed.gameObject.SetActive(false);
        }
        else
        {
            FreeWeaponRed.gameObject.SetActive(false);
        }
        // Once ClickDeleteVideoBtn has stored this key, the red icon stays hidden on every later
        // visit.
        if (PlayerPrefs.HasKey("ClickDeleteVideoRedIcon"))
        {
            DeleteVideoRedIcon.SetActive(false);
        }
        else
        {
            DeleteVideoRedIcon.SetActive(true);
        }
    }
    //展示武器
    private void ShowWeaponInfo()
    {
        // Slots and name are filled from data alone, so they show even while the model is still
        // downloading.
        if (weapondata != null)
        {
            //遍历创建武器配件，让武器没有配件的地方也显示武器图片
            for (int i = 0; i < _weaponpro.Length; i++)
            {
                _weaponpro[i].init(weapondata.weaponInfo.id, weapondata);
            }
            _Name.text = Localization.Instance.GetText(weapondata.weaponInfo.name);
        }
    }
    /// <summary>
    /// Rotation restarts on re-enable only if the model is already downloaded; otherwise
    /// RrefreshWaponForDisplay starts it later.
    /// </summary>
    void OnEnable()
    {
        EventDispatcher.RegEvent("WeaponDisplayPage_CloseFreeVipWeapon", CloseFreeVipWeapon);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_DisplayWeapon_Refresh, UI_DisplayWeapon_Refresh);
        if (weapondata != null && weapondata.IsWeaponDownloaded())
        {
            StartRotate();
        }
    }

    /// <summary>
    /// Sets both prefs, hides VipBtn and re-evaluates TaskBtn; returns null as the event handler
    /// signature requires.
    /// </summary>
    private object[] UI_DisplayWeapon_Refresh(bool b, params object[] obj)
    {
        PlayerPrefs.SetInt("BuyFreeVip_IsCanShow", 1);
        PlayerPrefs.SetFloat("IsBuyStageLevel10", 10);
        VipBtn.gameObject.SetActive(false);
        RefreshUI();
        return null;
    }

    void OnDisable()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_DisplayWeapon_Refresh, UI_DisplayWeapon_Refresh);
        EventDispatcher.UnRegEvent("WeaponDisplayPage_PopVip", PopVip);
        EventDispatcher.UnRegEvent("WeaponDisplayPage_CloseFreeVipWeapon", CloseFreeVipWeapon);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);
        // All rotation tweens use SetTarget(this), so killing by this target stops the endless
        // StartRotate chain while the page is hidden.
        _MissBtn.DOKill();
        DOTween.Kill(this);
    }

    /// <summary>
    /// A weapon that arrives once the hub is left (the stage page hides the 3D rig at once) is shown by RefreshData on the
    /// next visit.
    /// </summary>
    protected override void OnExit()
    {
        if (weapondata != null) weapondata.UnRegistrationDownLoadComplete(com => { AddlistenWeaponDownComplete(com); });
        base.OnExit();
    }

    /// <summary>
    /// Handler for the upgrade-complete event; repeats Init's part-upgrade block so the red dot
    /// follows timers finishing while the page is open.
    /// </summary>
    private object[] RefashHavelevelUp(bool b, params object[] obj)
    {
        if (FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUp > 0)
        {
            HaveLeveup.gameObject.SetActive(true);
            WeaponRed.gameObject.SetActive(true);
            WeaponImageText.text = FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUp.ToString();
        }
        else
        {
            HaveLeveup.gameObject.SetActive(false);
            WeaponRed.gameObject.SetActive(false);
        }
        return null;
    }

    //查询红点信息
    private bool RefreshTaskRed()
    {
        //获取每日任务
        List<SysDailyTask> dailyTask = FrameWork.Singleton<SystemTaskManager>.Instance.GetDailyTask();
        for (int i = 0; i < dailyTask.Count; i++)
        {
            if (dailyTask[i].serverData.status == 2)
            {
                return true;
            }
        }
        return false;
    }

    private void PopQiandao()
    {
        // Read is expected to give "year/month/day"; fewer than three parts or a non-numeric part
        // makes the Convert.ToInt32 calls below throw.
        string yy = Sign7PopPage.Read();
        if (yy != null)
        {
            string[] arrsource = yy.Split(new[] { '/' });
            System.DateTime dateTime = FrameWork.Singleton<PushgitManager>.Instance._dateTime;
            // Year, month and day are taken from the server date by formatting it and parsing the
            // digits back.
            int nowyear = Convert.ToInt32(dateTime.ToString("yyyy"));
            int nowmonth = Convert.ToInt32(dateTime.ToString("MM"));
            int nowday = Convert.ToInt32(dateTime.ToString("dd"));
            int yea = Convert.ToInt32(arrsource[0]);
            int mon = Convert.ToInt32(arrsource[1]);
            int day = Convert.ToInt32(arrsource[2]);
            if (nowyear - yea > 0 || nowmonth - mon > 0 || nowday - day > 0)
            {
                IsQianDao = true;
            }
            else
            {
                IsQianDao = false;
            }
        }
    }
    

    public void ChangeSclace()
    {
    }

    //刷新数据
    private void RefreshData()
    {
        if (weapondata != null)
        {
            weapondata.UnRegistrationDownLoad(loading => { AddlistenWeaponDownLoading(loading); });
            weapondata.UnRegistrationDownLoadComplete(com => { AddlistenWeaponDownComplete(com); });
            weapondata.UnRegistrationDownloadNetFail(NetFail);
            weapondata.UnRegistrationDownloadNetNormal(NetNormal);
        }
        Debug.Log("WeapondisplayPage+++++++++++" + FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
        weapondata = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
        if (weapondata != null)
        {
            PlayerWeaponShow.RefreshWeapon(0, null, 0);
            //检测当前显示的武器是否下载完成
            if (!weapondata.IsWeaponDownloaded())
            {
                weaponDown.SetActive(true);
                // Starting again while a download is already running is avoided; this page only
                // attaches to it.
                if (!weapondata.IsDownloading())
                {
                    weapondata.StartWeaponDown();
                }
                weaponDownText.gameObject.SetActive(true);
                weapondata.RegistrationDownLoadComplete(com => { AddlistenWeaponDownComplete(com); });
                weapondata.RegistrationDownLoad(loading => { AddlistenWeaponDownLoading(loading); });
                weapondata.RegistrationDownloadNetFail(NetFail);
                weapondata.RegistrationDownloadNetNormal(NetNormal);
            }
            else
            {
                RrefreshWaponForDisplay();
            }
        }
    }

    /// <summary>
    /// Network recovered: the warning is swapped back for the slider and size text.
    /// </summary>
    private void NetNormal(string obj)
    {
        NetworkAnomaly.SetActive(false);
        weaponDownSlider.gameObject.SetActive(true);
        weaponDownText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Network failure: the warning replaces the slider and size text until NetNormal runs.
    /// </summary>
    private void NetFail(string obj)
    {
        NetworkAnomaly.SetActive(true);
        weaponDownSlider.gameObject.SetActive(false);
        weaponDownText.gameObject.SetActive(false);
    }

    /// <summary>
    /// TaskBtn is enabled only once the model is downloaded; with no weapondata its state is left
    /// as it was.
    /// </summary>
    private void RefreshUI()
    {
        if (weapondata != null)
        {
            if (weapondata.IsWeaponDownloaded())
            {
                TaskBtn.enabled = true;
            }
            else
            {
                TaskBtn.enabled = false;
            }
        }
    }
    private void AddlistenWeaponDownLoading(string progress)
    {
    }

    /// <summary>
    /// Completion events carry a prefab name; only the current weapon's prefab triggers the
    /// display, so other finished downloads do nothing.
    /// </summary>
    private void AddlistenWeaponDownComplete(string name)
    {
        weaponDownText.gameObject.SetActive(true);
        if (weapondata.weaponInfo.prefab_name == name)
        {
            RrefreshWaponForDisplay();
        }
    }

    /// <summary>
    /// Shared end point for an already-downloaded model and for download completion: it hides the
    /// download panel, loads the model, reinitializes the slots, sets red dots, starts rotation and
    /// updates the buttons.
    /// </summary>
    private void RrefreshWaponForDisplay()
    {
        TaskBtn.interactable = true;
        weaponDown.SetActive(false);
        if (weapondata != null)
        {
            ShowWeapon(weapondata.weaponInfo.id);
            for (int i = 0; i < _weaponpro.Length; i++)
            {
                _weaponpro[i].init(weapondata.weaponInfo.id, weapondata);
            }
            ShowWeaponRed();
            StartRotate();
            _Name.text = Localization.Instance.GetText(weapondata.weaponInfo.name);
        }
        if (PlayerPrefs.GetFloat("IsBuyStageLevel10", 0) == 0 && !FrameWork.Singleton<VipController>.Instance.hasSubTestVip && !FrameWork.Singleton<VipController>.Instance.isVip)
        {
            VipBtn.SetActive(false);
        }
        else
        {
            VipBtn.SetActive(false);
        }
        // The remove-ads button stays visible while ads are not invalidated; ClickBuyDeleteVideo
        // hides it after a purchase.
        if (!AdvertisingManager.Instance.IsInvalidate)
        {
            DeleteVideobtn.SetActive(true);
        }
        else
        {
            DeleteVideobtn.SetActive(false);
        }
        RefreshUI();
    }


    /// <summary>
    /// Turns _rotate[a] to (0, angles, 0) over time seconds, snaps it back to zero, idles for
    /// WaiteTime through a zero-to-zero tween, then advances a and calls itself. With three
    /// transforms and the defaults, a goes 0,1,2,0… every 1 s until the tweens are killed. _rotate
    /// needs at least one element.
    /// </summary>
    public void StartRotate()
    {
        DOTween.Kill(this);
        // Killing first keeps a second call from running two chains that both advance a.
        DOTween.To(()=>  _rotate[a].eulerAngles , temp=> _rotate[a].eulerAngles=temp, new Vector3(0, angles, 0), time).SetTarget(this).OnComplete(delegate {
            _rotate[a].eulerAngles = new Vector3(0, 0, 0);
            DOTween.To(()=> _rotate[a].eulerAngles, temp=> _rotate[a].eulerAngles =temp, new Vector3(0, 0, 0), WaiteTime).SetTarget(this).OnComplete(delegate {
                a++;
                if (a == _rotate.Length)
                {
                    a = 0;
                }
                StartRotate();
            });
        });
    }

    public void ShowWeapon(int id)
    {
        _RecordID = id;
        PlayerWeaponShow._weaponParent.SetActive(true);
        WeaponInfo info = DAO<WeaponInfo>.GetById(id);
        // Everything in the callback needs the loaded model: texture binding, startRote (true for
        // ids 102522 and 103522), the WeaponPartShow animation and the position and rotation
        // set-up.
        PlayerWeaponShow.RefreshWeapon(id, delegate
        {
            _3Dshow.texture = _3DTexture;
            bool b = false;
            if (id == 102522 || id == 103522)
            {
                b = true;
            }
            PlayerWeaponShow.startRote(b);
            // The Animator is found under the first child of WeaponModel/RotateRoot in the 3D
            // player object, so that hierarchy must exist when the callback runs.
            Animator anim = Player3DManager.Instance.Player3Dobj.transform.Find("WeaponModel/RotateRoot").GetChild(0).GetComponentInChildren<Animator>();
            anim.CrossFadeInFixedTime("WeaponPartShow", 0);
            PlayerWeaponShow.RefeshWeaponModel(_Postation, _Rotate);
        });
    }

    public void EnterMission()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("MissionPage");
    }

    public void IsShowFreeVideo()
    {
        if (AdvertisingManager.Instance.IsHaveFreeStoreVideo())
        {
            _FreeVideoIcon.SetActive(true);
        }
        else
        {
            _FreeVideoIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Shows full-screen ad "15", and sets enterMode to UIEnter, which Init's sign-in condition
    /// later checks.
    /// </summary>
    public void GoSurvivalModePage()
    {
        Adunion4Unity.Instance.ShowFullScreenAd("15");
        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIEnter;
        StageSelect stageSelect = new StageSelect(1, ChapterType.Normal, 1, LevelType.Normal);
        DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id={0} and stage_no={1}", stageSelect.cIndex, stageSelect.lIndex));
        if (stageSelect.cIndex == 1 && stageSelect.cType == ChapterType.Normal && stageSelect.lIndex == 1 && stageSelect.lType == LevelType.Normal)
        {
            FrameWork.Singleton<PageManager>.Instance.GoPage("SurvivalModePage");
        }
        else
        {
            FrameWork.Singleton<PageManager>.Instance.GoPage("SurvivalModePage");
        }
    }

    public void GoPropPage()
    {

        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide);
        FrameWork.Singleton<PageManager>.Instance.GoPage("PropPage");
    }

    public void GoStore()
    {

        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide);
        FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS",1);
    }

    public void GoWeaponSystemPage()
    {
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide);
        FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponSystemPage");
    }

    public void GoUpgrade()
    {
        // The 3D model is deleted before leaving for the part page.
        PlayerWeaponShow.Deletemodel();
        StageSelect stageSle = StageSelect.Default;
        StageLevel levelData = FrameWork.Singleton<StageManager>.Instance.GetStageLevelWithStageSelect(stageSle);
        // The last argument is the purchase item's order minus one, e.g. order 3 gives 2.
        FrameWork.Singleton<PageManager>.Instance.GoPage("Weaponpartinfopage", UpgradePartsPageBase.UpgradePartPageType.Types_3, weapondata.weaponInfo.id, DAO<PurchaseItem>.GetById(weapondata.weaponInfo.id).order - 1);
    }

    public void ShowWeaponRed()
    {
        // The weapon red dot is shown when StorageManager counts at least one item for this
        // weapon.
        int num = FrameWork.Singleton<StorageManager>.Instance.WeaponShowRedNum(weapondata.weaponInfo.id);
        if (num > 0)
        {
            WeaponRed2.gameObject.SetActive(true);
        }
        else
        {
            WeaponRed2.gameObject.SetActive(false);
        }
        // A free store video switches the labels to the free variant; otherwise the normal video
        // text shows.
        if (AdvertisingManager.Instance.IsHaveFreeStoreVideo())
        {
            FreeVideo.SetActive(true);
            FreeVideoText.SetActive(true);
            VideoText.SetActive(false);
        }
        else
        {
            FreeVideo.SetActive(false);
            FreeVideoText.SetActive(false);
            VideoText.SetActive(true);
        }
    }

    private object[] PopVip(bool b, params object[] obj)
    {
        return null;
    }


    public void OpenThreeVip()
    {
    }

    /// <summary>
    /// When ads are still active, it logs the click and pops the deletevideo page. In every case it
    /// stores the red-icon key and hides the icon.
    /// </summary>
    public void ClickDeleteVideoBtn()
    {
        //打开一个页面
        if (AdvertisingManager.Instance.IsInvalidate && !FrameWork.Singleton<VipController>.Instance.hasSubTestVip && !FrameWork.Singleton<VipController>.Instance.isVip)
        {
            IsCanPopVip = false;
        }
        else if (!AdvertisingManager.Instance.IsInvalidate)
        {
            SniperSDKMgr.GetInstance().gaManager.CloseADClick();
            FrameWork.Singleton<PageManager>.Instance.PopPage("deletevideo", new object[] { });
        }
        PlayerPrefs.SetString("ClickDeleteVideoRedIcon", string.Empty);
        DeleteVideoRedIcon.SetActive(false);

    }

    public void CloseDeleteVideoBtn()
    {
    }

    /// <summary>
    /// Buys remove-ads with promotion 11's Google Play product; after the purchase callback the
    /// diamond reward is added, then the achievement popup, button hiding, pref and award event
    /// follow. Nothing happens if promotion 11 is absent.
    /// </summary>
    public void ClickBuyDeleteVideo()
    {
        promotion promotion = DAO<promotion>.GetById(11);
        if (promotion != null)
        {
            SniperSDKMgr.GetInstance().gaManager.CloseADBuy();
            AdvertisingManager.Instance.InvalidateInsertAdvertising(promotion.google_play, delegate
            {
                DGAddService.Instance.AddReward(0, promotion.diamond, (money) =>
                {
                    IsCanPopVip = true;
                    FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", promotion.diamond);
                    DeleteVideobtn.SetActive(false);
                    PlayerPrefs.SetInt("IsBuyDeleteVideo", 1);
                    EventDispatcher.SendEvent("AchievementsPopPage_ShowDeleteVideoAward");
                });
            });
        }
    }

    public void OpenVipTaskobj()
    {
    }

    public void CloseVipTaskobj()
    {
    }

    /// <summary>
    /// Event handler for the close-free-VIP-weapon event; forwards it to CloseVipTaskobj and
    /// returns null.
    /// </summary>
    private object[] CloseFreeVipWeapon(bool b, params object[] obj)
    {
        CloseVipTaskobj();
        return null;
    }
}
