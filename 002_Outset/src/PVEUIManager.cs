/*
 * Runs the in-battle PVE HUD as a scene singleton whose public methods mostly forward events to
 * the referenced BattleControl, BattleIndicator and CrosshairManager. Outside code must call Init,
 * which starts GameInit: it stops menu music, hides the top menu, initializes the control, spreads
 * pause-prefab loading over later frames, records whether the current level was already won,
 * computes experience progress and switches the canvas to camera space. ShowWin and ShowFailed
 * build a fresh result page, strip battle input and freeze time shortly after. Navigation methods
 * first pass through CheckTutorialPhase, which can divert to the survival page before their own
 * scene change.
 */
using System;
using System.Collections;
using Outset;
using System.Collections.Generic;
using FrameWork;
using Outset.AI;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class PVEUIManager : MonoBehaviour
{
    public BattleControl control;
    public BattleIndicator indicator;
    public CrosshairManager crosshairMng;
    public PausePage pausePage;
    public WinPage winPage;
    public LosePage losePage;
    private LevelUpPage levelUpPage;
    private bool gveEnable;

    public Text HeartText;
    public Image Mask;
    public GameObject ShootEffectImage;
    [Header("Animator")]
    public Animator ReloadMove;
    public Animator _hbtextani;

    public GameObject entermask;

    public int battleTotalDuration = 300; 

    private float speed = 0.1f;
    /// <summary>
    /// Starts true; GameInit sets it false only in the four listed modes when the current level has
    /// not been won, and CheckTutorialPhase reads it to decide whether to divert navigation.
    /// </summary>
    protected bool _hasPlayed = true;

    /// <summary>
    /// Current experience divided by the amount returned for the next level, e.g. exp 50 with 200
    /// needed gives 0.25.
    /// </summary>
    public float ExpProgress;

    public Transform BattleUIRoot;
    public GameObject BattlePopUIRoot;
    public GameObject BattleTopMenuUIRoot;

    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy only when it still points to this component.
    /// </summary>
    private static PVEUIManager _instance;

    public static PVEUIManager Instance
    {
        get { return _instance; }
    }

    public GameObject[] gameObjects;

    /// <summary>
    /// Deactivates each object in gameObjects; an unassigned array throws here.
    /// </summary>
    public void UIClose()
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].SetActive(false);
        }
    }

    /// <summary>
    /// A second instance destroys only this component, not its GameObject, leaving the first
    /// instance in place.
    /// </summary>
    private void Awake()
    {
        if (null == _instance)
        {
            _instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Nothing in Awake starts the setup, so the HUD stays uninitialized until this is called.
    /// </summary>
    public void Init()
    {
        StartCoroutine(GameInit());
    }

    /// <summary>
    /// Timestamp reset after each setup step so the logged seconds measure that step alone.
    /// </summary>
    private DateTime dd;

    /// <summary>
    /// Filled by PreLoadPausePage and consumed and cleared by CreatePausePage, so the prefab is
    /// instantiated at most once.
    /// </summary>
    private PausePage pausePrefab;

    IEnumerator GameInit()
    {
         FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
        dd=DateTime.Now;
        CreateTopMenu();
        control.Init();

        System.TimeSpan futureSpan = DateTime.Now - dd;
        Debug.Log(futureSpan.TotalSeconds);
        dd = DateTime.Now;

        // Yields so the pause-prefab load runs in a later frame than control initialization.
        yield return new WaitForEndOfFrame();

        futureSpan = DateTime.Now - dd;
        Debug.Log(futureSpan.TotalSeconds);
        dd = DateTime.Now;

        if(pausePrefab==null)
        {
            yield return new WaitForEndOfFrame();
            PreLoadPausePage();
        }

        Debug.Log((DateTime.Now - dd).TotalSeconds);
        dd = DateTime.Now;

        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE
           || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode
           || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList
           || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
        {
            if (!FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(FrameWork.Singleton<SectionManager>.Instance.CurLevelId))
            {
                _hasPlayed = false;
            }
        }

        ShootEffectImage.SetActive(false);
        // Both operands are cast to float so the result is a fraction rather than an integer
        // quotient; a zero needed amount yields Infinity or NaN instead of throwing.
        ExpProgress = (float)FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.exp / (float)UserRoleInfo.GetNeedExpByLv(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv+1);

        // Camera space makes the HUD render through the controller's UI camera rather than as an
        // overlay.
        Canvas canvas = GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = PVECameraController.Instance.UICamera;

        // Unity reads these as a 4 MB upload buffer and a 2 ms per-frame upload slice.
        QualitySettings.asyncUploadBufferSize = 4;
        QualitySettings.asyncUploadTimeSlice = 2;
    }

    /// <summary>
    /// Last heartbeat value shown; starting at 1 means any other first value triggers an update.
    /// </summary>
    private int hbv = 1;

    /// <summary>
    /// Updates only on change: with hbv 1 and a manager value of 3 it plays the change animation,
    /// shows "3" and stores 3, and a following call with 3 does nothing.
    /// </summary>
    private void HeartBeatingTextChaning()
    {
        if (hbv != HeartBeatingManager.Instance.HeatBeatValue)
        {
            _hbtextani.CrossFadeInFixedTime("HeartbeatValueChaing", 0);
            HeartText.text = HeartBeatingManager.Instance.HeatBeatValue.ToString();
            hbv = HeartBeatingManager.Instance.HeatBeatValue;
        }
    }

    #region ControlCenter
    #region Airplane
    public void OnPlayerStateChange(AI_STATE state)
    {
        control.OnPlayerStateChange(state);
    }
    #endregion

    #region Weapon
    /// <summary>
    /// The reload indicator is hidden even with no local player; crosshair and control updates run
    /// only when one exists.
    /// </summary>
    public void OnCurrentWeaponReloadOver(HWeapon weapon, bool isPlayerNotStd)
    {
        crosshairMng.HideReloadIndicator();
        ActionController player = ActorManager.Instance.LocalPlayer;
        if (player == null)
        {
            return;
        }
        //setup cross fire pic
        crosshairMng.ChangeWeaponCrosshair(weapon, isPlayerNotStd);
        control.OnReloadOver(weapon);
    }
    #endregion

    public void ShowDamageText(int damage, Vector3 position, BodyType type = BodyType.Chest, bool isCrit = false)
    {
    }

    #region Indicator
    public void OnPlayerHpChange(float curHp, int totalHp, int deltaHp)
    {
        indicator.OnPlayerHpChange(curHp, totalHp, deltaHp);
    }

    public void OnTeamMemHpChange(int instanceId, float newPercent)
    {
        indicator.OnTeamMemHpChange(instanceId, newPercent);
    }

    public void OnTeamMemBeKill(int instanceId)
    {
        indicator.OnTeamMemBeKill(instanceId);
    }

    public void OnSBDead(int killerID, int deadID, int weaponID, bool isRevenge)
    {
    }

    public void OnPlayerReborn()
    {
    }

    public void ShowItemWarning(bool leftWarning, bool rightWarning)
    {
    }
    public void OnPVPStart()
    {
    }
    public void OnPVPEnd()
    {
    }
    public void OnPlayerBeHit(Pawn ac, ActionController player)
    {
        indicator.OnPlayerBeHit(ac,player);
    }
    #endregion
    #endregion

    #region more control
    /// <summary>
    /// Gives the same current and total ammo counts to the control, then lets the crosshair react
    /// to the shot.
    /// </summary>
    public void OnFireAmmo(int cur, int total)
    {
        control.OnFireAmmo(cur, total);
        crosshairMng.OnFireAmmo();
    }

    public void ShowMoveAni(float x, float y)
    {
        crosshairMng.ShowMoveAni(x ,y );
    }

    public void ShowRecoil()
    {
        crosshairMng.ShowSinperRecoil();
    }

    public void ShowBx()
    {
        crosshairMng.ShowBx();
    }

    public void QuitBx()
    {
        crosshairMng.QuitBx();
    }

    public void OnMoveToBunker(Bunker bunker)
    {
        control.OnMoveToBunker(bunker);
    }

    void PreLoadPausePage()
    {
        pausePrefab = ResManager.GetInstance().Load<PausePage>(Constant.UIPagesPath + "PausePage");
    }

    /// <summary>
    /// Skipped entirely while any TutorialExcute exists under this object; otherwise instantiates
    /// once, keeps local layout under BattleUIRoot, starts hidden and drops the prefab reference.
    /// </summary>
    void CreatePausePage()
    {
        TutorialExcute[] tolist = gameObject.GetComponentsInChildren<TutorialExcute>();

        if (tolist == null || tolist.Length <= 0)
        {
            if (pausePage == null)
            {
                pausePage = Instantiate(pausePrefab);
                pausePage.transform.SetParent(BattleUIRoot, false);
                pausePage.gameObject.SetActive(false);
                pausePrefab = null;
            }

        }


    }

    public PackagePopPage Package;
    public PackagePopPage LosePackage;
    /// <summary>
    /// Package and LosePackage both end up referencing the single PackagePopPage on the one
    /// instantiated object.
    /// </summary>
    public void CreatLibao()
    {
        GameObject libaopag = Instantiate(ResManager.GetInstance().Load(Constant.UIPopPagesPath+"PackagePopPage", false)) as GameObject;

        Package = libaopag.GetComponent<PackagePopPage>();
        LosePackage = libaopag.GetComponent<PackagePopPage>();
        libaopag.transform.SetParent(BattleUIRoot, false);
        libaopag.SetActive(false);
    }

    /// <summary>
    /// Every call instantiates a new page and overwrites winPage; ShowWin calls it on each win.
    /// </summary>
    public void CreateWinPage()
    {
        GameObject winpageobj = Instantiate(ResManager.GetInstance().Load(Constant.UIPagesPath + "WinPage", false)) as GameObject;

        winPage = winpageobj.GetComponent<WinPage>();

        winpageobj.transform.SetParent(BattleUIRoot, false);
        winpageobj.SetActive(false);
    }

    void CreateLosePage()
    {
        GameObject losepageobj = Instantiate(ResManager.GetInstance().Load(Constant.UIPagesPath + "LosePage", false)) as GameObject;

        losePage = losepageobj.GetComponent<LosePage>();

        losepageobj.transform.SetParent(BattleUIRoot, false);
        losepageobj.SetActive(false);
    }

    public void RefreshCrosshair(float currAccuracy)
    {
        crosshairMng.DrawCrosshair(currAccuracy);
    }

    /// <summary>
    /// When standing, the scope crosshair type depends on whether the master weapon is a snipe gun;
    /// otherwise the default crosshair is enabled only if the current weapon is not a snipe gun.
    /// </summary>
    public void ShowCrossHair()
    {

        AIPlayerBase self = ActorManager.Instance.LocalPlayer.AIAgent as AIPlayerBase;
        bool isSinperGun = self._weaponManager.MasterWeapon.IsSnipeGun();
        if (self.IsStand() || self.IsStanded())
        {
            //准备开枪 -> 开镜
            crosshairMng.ShowUseItemCrosshair(isSinperGun? CrosshairType.ZMAIM_SINPER: CrosshairType.M21_SINPER);
        }
        else 
        {
            if (!ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.CurrentWeapon().IsSnipeGun())
            {
                crosshairMng.SetDefaultCrossfireEnable(true);
            }
        }
    }

    #region Item
    public void ShowCoolDown(int skillId, float cd)
    {
        control.ShowCoolDownBySkillId(skillId, cd);
    }

    /// <summary>
    /// controller will update according to the progress id
    /// </summary>
    /// <param name="skills"></param>
    public void InitItems(List<EquipSkill> skills)
    {
        control.InitItemCount(skills);
        FrameWork.Singleton<PVEGameManager>.Instance.InitSkills(skills);

    }

    public void UpdateItems(EquipSkill skill, ItemOpType type)
    {
        control.UpdateItemCount(skill, type);
        FrameWork.Singleton<PVEGameManager>.Instance.UpdateSkill(skill);
    }

    public void InitWeapons(HWeapon weapon)
    {
        control.InitWeapons(weapon);
    }

    #endregion

    #region UseLimit

    public void ShowUseLimit(float limitTime)
    {
        crosshairMng.ShowCoolDown(limitTime);
    }

    public void HideUseLimit()
    {
        crosshairMng.StopCoolDown();
    }
    #endregion

    #region Huan
    public void Hide()
    {
        GetComponent<Canvas>().enabled = false;
    }
    #endregion
    /// <summary>
    /// Hides the sniper slider one second later; WaitForSeconds counts scaled time, so the wait
    /// does not advance while Time.timeScale is 0.
    /// </summary>
    public void HideBattleControl()
    {
        StartCoroutine(Delay(()=>
            {
                control.SniperSlider.gameObject.SetActive(false);
            },1));

    }
    /// <summary>
    /// Static, so callers must start it on some MonoBehaviour; the action runs once after the
    /// delay.
    /// </summary>
    public static IEnumerator Delay(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);

        action();
    }
    public void HidenBattleControl()
    {

    }

    public void AccordingBattleControl()
    {

    }


    /// <summary>
    /// Disables the Button components, not their GameObjects, so buttons stay on screen but ignore
    /// clicks.
    /// </summary>
    public void DisableBattleControl()
    {
        Button[] control1 = control.GetComponentsInChildren<Button>();
        foreach (Button i in control1)
        {
            i.enabled = false;
        }

    }

    /// <summary>
    /// Re-enables only disabled buttons, which ends with every Button under the control enabled.
    /// </summary>
    public void EnableBattleControl()
    {
        Button[] bts = control.GetComponentsInChildren<Button>();
        for (int i = 0; i < bts.Length; i++)
        {
            if (!bts[i].enabled)
            {
                bts[i].enabled = true;
            }
        }
    }


    /// <summary>
    /// Ends the breath icon before hiding so it does not remain active on a hidden control.
    /// </summary>
    public void HideAttackControl(bool toHide)
    {
        if (toHide)
        {
            control.EndBreathIcon();
            control.gameObject.SetActive(false);
        }
        else
        {
            control.gameObject.SetActive(true);
        }
    }

    #region Runtime control
    /// <summary>
    /// show
    /// </summary>
    public void ShowBattleControl()
    {
        // The canvas is enabled first, since Hide may have disabled it; RefreshAmmo then posts
        // ammo counts once the master weapon is available.
        Show();

        control.gameObject.SetActive(true);
        crosshairMng.gameObject.SetActive(true);
        indicator.Show();
        RefreshAmmo();
        control.SniperSlider.gameObject.SetActive(true);
    }

    public void Show()
    {
        if (!GetComponent<Canvas>().enabled)
            GetComponent<Canvas>().enabled = true;
    }

    /// <summary>
    /// Builds the page, schedules the time freeze 0.3 s of game time later, removes touch and fire
    /// input, marks the tasks complete and fills the page; the freeze is not undone here.
    /// </summary>
    public void ShowWin(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] kllAwards, int score)
    {
        CreateWinPage();
        Invoke("DealyTimePause", 0.3f);
        control.HideTouchlayer();
        control.RemoveFireBtnTriger();

        control.SniperSlider.enabled = false;
        HideBattleControl();

        indicator.IsKillAll = true;

        indicator.IsKilltarget = true;

        indicator.ShowTaskLabel();

        winPage.gameObject.SetActive(true);

        ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.StopRain();
        control.HideBtEffect();
        StartCoroutine(WaiteTime(levelUpData, awards, kllAwards, score));
        control.IsCanSetShader = false;
        control.IsGameoverSetShader();
        // In TargetRange, when the temporary weapon is absent from storage, the discount page is
        // popped with that temporary weapon.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange && FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.id) == null)
        {
            FrameWork.Singleton<PageManager>.Instance.PopPage("WeaponDescountPopPage", new object[]{ FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon });
        }
       
    }

    /// <summary>
    /// The page is filled in the coroutine's first step, i.e. immediately when StartCoroutine is
    /// called.
    /// </summary>
    IEnumerator WaiteTime(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] kllAwards, int score)
    {
        winPage.ChangeInfo(levelUpData, awards, kllAwards);
        StopCoroutine("WaiteTime");
        yield return new WaitForSeconds(3f);
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks both callers' string arguments.
    /// </summary>
    private void DealyTimePause()
    {
        Time.timeScale = 0;
    }

    /// <summary>
    /// Same teardown as ShowWin but with the lose page and no task-label or weapon-offer steps.
    /// </summary>
    public void ShowFailed( PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] kllAwards)
    {
        CreateLosePage();
        Invoke("DealyTimePause", 0.3f);
        HideBattleControl();
        control.RemoveFireBtnTriger();

        control.SniperSlider.enabled = false;
        control.HideTouchlayer();
        control.HideBtEffect();

        losePage.gameObject.SetActive(true);
        StartCoroutine(WaiteLoseTime(awards, kllAwards));
        control.IsCanSetShader = false;
        control.IsGameoverSetShader();
    }

    IEnumerator WaiteLoseTime( PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] kllAwards)
    {
        losePage.Show(awards, kllAwards);
        StopCoroutine("WaiteLoseTime");
        yield return new WaitForSeconds(3f);
    }


    // check the limits of the tutorial
    bool CheckTutorialPhase()
    {
        TutorialPhase phase = GlobalMiscData.TutorialPhase;
        if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin((int)FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.BlackList)) && phase == TutorialPhase.TutorialBlackListMode
            || FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin((int)FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.RewardMode)) && phase == TutorialPhase.TutorialReMode
              || phase == TutorialPhase.TutorialBattle)
        {
            if (!_hasPlayed)
            {
                PageManager.PageData page1 = new PageManager.PageData("WeaponDisplayPage",null,true, null);
                PageManager.PageData page2 = new PageManager.PageData("SurvivalModePage",null, true, null);
                FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene",new object[]{ "SurvivalModePage" });
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each navigation method below passes a page name, plus extra arguments where needed, to
    /// GoScene for the UIScene.
    /// </summary>
    public void RestartGame()
    {
        if (!CheckTutorialPhase())
        {
            FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene", new object[] { "WeaponReplace" });
        }
    }

    public void GoSelectLevelPage()
    {
        if (!CheckTutorialPhase())
        {
            FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene",new object[]{ "WeaponDisplayPage" });
        }
    }

    public void GoWeaponPartinfo( int id,Outset.StageLevel sl)
    {
        if (!CheckTutorialPhase())
        {
        FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene",new object[]{"Weaponpartinfopage",id,sl } );
        }
    }

    public void GoPreparePage()
    {

        if (!CheckTutorialPhase())
        {
        FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene",new object[]{ "SurvivalModePage" });
        }
    }

    public void GoWeaponInfoPage()
    {
        if (!CheckTutorialPhase())
        {
            FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene",new object[]{ "WeaponInfoPage", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetPrimaryWeapon().props.id,false });
        }
    }

    public void GoStoragePage()
    {
        if (!CheckTutorialPhase())
        {
        }
    }

    public void GoMissionPage()
    {
        if (!CheckTutorialPhase())
        {
        FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene",new object[]{ "MissionPage"});
       
        }
    }


    /// <summary>
    /// Shown only outside routine animation, bullet-fly time and the task overlay; SetAsLastSibling
    /// draws it above the other pages under the same parent.
    /// </summary>
    public void ShowPause()
    {
        CreatePausePage();
        if(pausePage!= null&&!GameRoutineAnimation.Instance.ISPlayerAniamtor()&& !PVELevelManager.Instance.IsBulletFlyTime 
            && !indicator.TaskShowUIObj.activeSelf)
        {
            pausePage.Show();
            pausePage.transform.SetAsLastSibling();
        }
    }


    /// <summary>
    /// For level end auto continue
    /// </summary>
    public void ClosePause()
    {
        pausePage.OnClickContinue();
    }

    /// <summary>
    /// Negative values are ignored; 125.7 truncates to 125, giving 2 minutes 5 seconds and "02:05".
    /// Anything under one second reads "00:00" and sets IsTimeOver; 100 minutes or more shows three
    /// minute digits.
    /// </summary>
    public void SetTimeText(float remainTime)
    {
        if (remainTime >= 0)
        {
            int time = (int)remainTime;
            int minute = time / 60;
            int second = time % 60;
            indicator.timmer.text = (string.Format("{0:d2}:{1:d2}", minute, second));
            Instance.indicator.timmer.transform.parent.gameObject.SetActive(true);
            if (indicator.timmer.text == "00:00")
            {
                Instance.indicator.IsTimeOver = true;
            }
        }
    }

    public void ReleaseFireButton()
    {
        control.EndBreathIcon();
    }

    public void ClearComboInfo()
    {
        indicator.ClearTmpText();
    }

    public void RefreshAmmo()
    {
        HWeapon weapon = ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon;
        StartCoroutine(WaitWeapon(weapon));
    }

    /// <summary>
    /// Waits until the weapon is non-null, then posts its ammo counts through OnFireAmmo.
    /// </summary>
    private IEnumerator WaitWeapon(HWeapon weapon)
    {
        yield return new WaitUntil(() => weapon != null);
        Instance.OnFireAmmo(weapon.CurrAmmo, weapon.CurrAmmoTotal);
    }

    /// <summary>
    /// Clears the singleton only when this is the registered instance, so a destroyed duplicate
    /// leaves it intact.
    /// </summary>
    public void OnDestroy()
    {
        CancelInvoke("HeartBeatingTextChaning");
        if (_instance == this)
        {
            _instance = null;
        }
    }


    #region Award


    /// <summary>
    /// Weapon switching is turned off while award mode is on and back on when it is off.
    /// </summary>
    public void EnableAwardMode(bool isAward)
    {
        control.EnableSwitchWeapon(!isAward);
    }
    #endregion

    #region GVE
    public void EnableGVEMode()
    {

    }
    public void ShowGveResult(bool isWin)
    {
        HideBattleControl();
    }

    #endregion

    #region Talk
    public GameObject talkFarm;
    public Text upcontent;
    public Text downcontent;
    /// <summary>
    /// Both strings are localization keys resolved through Localization before display.
    /// </summary>
    public void ShowTalkFarm(Color upc,string up, Color downc,string down)
    {
        talkFarm.gameObject.SetActive(true);
        upcontent.color = upc;
        downcontent.color = downc;
        upcontent.text = Localization.Instance.GetText(up);
        downcontent.text = Localization.Instance.GetText(down);
    }
    #endregion
    #region load gameobejct from memory
    public GameObject btimage;
    public void ColBtEffect(bool show)
    {
        btimage.SetActive(show);
    }


    /// <summary>
    /// Initializes the shared top menu and immediately hides it for the battle.
    /// </summary>
    public void CreateTopMenu()
    {
        FrameWork.Singleton<PageManager>.Instance.InitTopMenu();
        FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(false);
        FrameWork.Singleton<PageManager>.Instance.topMenu.BattleHide();
    }
        #endregion
    #endregion
    #endregion
}
