/*
 * Runs the victory screen after a PVE level. ChangeInfo hides the player's scope and weapon,
 * stores the level-up data and award arrays, and calls Show. Show fades the page in, fills the
 * gold and kill-bonus rows, sizes the scrolling list, runs the level-up and navigation flow in
 * OnClickAgain, and sets up the ATM button. The parameterless Show activates the page and
 * schedules Pause after 1.5 s, while Update sets timeScale back to 1 whenever it is below 1. Two
 * dispatcher events, registered in Awake and removed in OnDestroy, handle coin doubling and the
 * ATM refresh.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Outset;

///界面 胜利
public class WinPage : MonoBehaviour
{
    [SerializeField]
    private Text GoldText;

    public GameObject LevelAwardObj;
    public Text LevelAward;
    public Text LevelAwardValue;

    public GameObject HeadKillAwardObj;
    public Text HeadKillAward;
    public Text HeadKillAwardValue;

    public GameObject BodyKillAwardObj;
    public Text BodyKillAward;
    public Text BodyKillAwardValue;

    public GameObject LimbKillAwardObj;
    public Text LimbKillAward;
    public Text LimbKillAwardValue;

    public GameObject SpecialKillAwardObj;
    public Text SpecialKillAward;
    public Text SpecialKillAwardValue;

    public GameObject ComboKillAwardObj;
    public Text ComboKillAward;
    public Text ComboKillAwardValue;

    public GameObject ComboHeadKillAwardObj;
    public Text ComboHeadKillAward;
    public Text ComboHeadKillAwardValue;

    public GameObject DoubleHeatShootAwardObj;
    public Text DoubleHeatShootAward;
    public Text DoubleHeatShootAwardValue;

    public GameObject ReDoubleHeatShootAwardObj;
    public Text ReDoubleHeatShootAward;
    public Text ReDoubleHeatShootAwardValue;

    public GameObject DoubleKillAwardObj;
    public Text DoubleKillAward;
    public Text DoubleKillAwardValue;

    public GameObject ReDoubleKillAwardObj;
    public Text ReDoubleKillAward;
    public Text ReDoubleKillAwardValue;

    private Animator _badgeAnimator;
    private bool isDetailClicked = false;
    private LevelUpData _levelUpData;
    /// <summary>
    /// Server awards from the last Show, read by RefreshExpAndGold and OnDoubleCoin.
    /// </summary>
    private PVELevelManager.SrvAward[] _awards;
    /// <summary>
    /// Gold amount shown on the page, including the VIP ×1.2 when it applies; set by
    /// RefreshExpAndGold and used as the reward amount in PlayVideo.
    /// </summary>
    private float ZongCoin;

    public Text DoubleCoin;
    public GameObject[] obj;
    public GameObject Content;
    public Label MissionText;

    GameObject UserLeveup;

    private bool _IsLevelUp = false;

    public Button NextBtn;

    public GameObject VipAddAward;
    public GameObject button;


    public Image PigImage;
    public Button Pigbtn;
    public Label PigText;

    /// <summary>
    /// Arguments stored by ChangeInfo so that WinPageShow can pass them to Show.
    /// </summary>
    PVELevelManager.SrvAward[] SrvAward = null;
    PVELevelManager.KillAward[] KillAward = null;

    LevelUpData levelinfoData = null;

    /// <summary>
    /// Listeners are registered once for the page's lifetime rather than on each enable. The obj
    /// entries start hidden until Show turns them on.
    /// </summary>
    private void Awake()
    {
        EventDispatcher.RegEvent("DoubleCoin", OnDoubleCoin);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_WinPage_ATM_Refreh, EvenRefashZhu);

        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(false);
        }
    }

    public void Show(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] killAwards)
    {
        var canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        // SetUpdate(true) makes the DOTween fade run on unscaled time, so it keeps going even when
        // timeScale is 0. It starts after 0.5 s and lasts 2.3 s.
        canvasGroup.DOFade(1, 2.3f).SetUpdate(true).SetDelay(0.5f);
        FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(true);
        PVEUIManager.Instance.UIClose();

        FrameWork.Singleton<ATMManager>.Instance.AutoPopATM();

        LevelAwardObj.SetActive(true);

        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(true);
        }


        // VIP players see the extra-award marker, and RefreshExpAndGold applies the matching ×1.2
        // to the gold figures.
        if (FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.isVip)
        {
            VipAddAward.SetActive(true);
        }

        if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.BlackList)
        {
            if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.TargetRange)
            {
                // Every branch of these mode and ad checks activates the same double-coin button.
                if (FrameWork.Singleton<AdvertisingManager>.Instance.IsRandomVideoAdvertisement(AdvertisementType.DoubleReward) && FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100103))
                {
                    ///显示双倍金币
                    button.SetActive(true);
                }
                else
                {
                    button.SetActive(true);
                }
            }
            else
            {
                button.SetActive(true);
            }
        }
        else
        {
            button.SetActive(true);
        }

        this.Show();

        _levelUpData = levelUpData;

        int curChapterId = FrameWork.Singleton<SectionManager>.Instance.CurChapterId;
        int curLevelIndex = FrameWork.Singleton<SectionManager>.Instance.CurLevelIndex;
        Stage curStage = FrameWork.Singleton<SectionManager>.Instance.CurStage;
        string curLevelStageIndex = string.Format("STAGE {0} {1}", curLevelIndex, Localization.Instance.GetText(curStage.name));

        _awards = awards;
        RefreshExpAndGold(killAwards);



        int totalWeight = 0;
        if (killAwards != null)
        {
            for (int i = 0; i < killAwards.Length; i++)
            {
                // Each id from 1 to 10 turns on one fixed row labelled with Settlement7 to
                // Settlement16 in order. Ids outside that range still count toward the total but
                // show no row.
                if (killAwards[i].id == 1)
                {
                    this.HeadKillAwardObj.SetActive(true);
                    this.HeadKillAward.text = Localization.Instance.GetText("Settlement7");
                    this.HeadKillAwardValue.text = "+" + killAwards[i].count;
                }

                if (killAwards[i].id == 2)
                {
                    this.BodyKillAwardObj.SetActive(true);
                    this.BodyKillAward.text = Localization.Instance.GetText("Settlement8");
                    this.BodyKillAwardValue.text = "+" + killAwards[i].count;
                }

                if (killAwards[i].id == 3)
                {
                    this.LimbKillAwardObj.SetActive(true);
                    this.LimbKillAward.text = Localization.Instance.GetText("Settlement9");
                    this.LimbKillAwardValue.text = "+" + killAwards[i].count;
                }

                if (killAwards[i].id == 4)
                {
                    this.SpecialKillAwardObj.SetActive(true);
                    this.SpecialKillAward.text = Localization.Instance.GetText("Settlement10");
                    this.SpecialKillAwardValue.text = "+" + killAwards[i].count;
                }

                if (killAwards[i].id == 5)
                {
                    this.ComboKillAwardObj.SetActive(true);
                    this.ComboKillAward.text = Localization.Instance.GetText("Settlement11");
                    this.ComboKillAwardValue.text = "+" + killAwards[i].count;
                }

                if (killAwards[i].id == 6)
                {
                    this.ComboHeadKillAwardObj.SetActive(true);
                    this.ComboHeadKillAward.text = Localization.Instance.GetText("Settlement12");
                    this.ComboHeadKillAwardValue.text = "+" + killAwards[i].count;
                }

                if (killAwards[i].id == 7)
                {
                    this.DoubleHeatShootAwardObj.SetActive(true);
                    this.DoubleHeatShootAward.text = Localization.Instance.GetText("Settlement13");
                    this.DoubleHeatShootAwardValue.text = "+" + killAwards[i].count;
                }

                if (killAwards[i].id == 8)
                {
                    this.ReDoubleHeatShootAwardObj.SetActive(true);
                    this.ReDoubleHeatShootAward.text = Localization.Instance.GetText("Settlement14");
                    this.ReDoubleHeatShootAwardValue.text = "+" + killAwards[i].count;
                }

                if (killAwards[i].id == 9)
                {
                    this.DoubleKillAwardObj.SetActive(true);
                    this.DoubleKillAward.text = Localization.Instance.GetText("Settlement15");
                    this.DoubleKillAwardValue.text = "+" + killAwards[i].count;
                }

                if (killAwards[i].id == 10)
                {
                    this.ReDoubleKillAwardObj.SetActive(true);
                    this.ReDoubleKillAward.text = Localization.Instance.GetText("Settlement16");
                    this.ReDoubleKillAwardValue.text = "+" + killAwards[i].count;
                }

                totalWeight += killAwards[i].count;
            }

            // The summed counts of all kill awards are handed to SetHeadShoot.
            FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.SetHeadShoot(totalWeight);
        }
        else
        {
            // With no kill awards, every bonus row is hidden, while the level award row turned on
            // above stays visible.
            this.HeadKillAwardObj.SetActive(false);
            this.ReDoubleKillAwardObj.SetActive(false);
            this.DoubleKillAwardObj.SetActive(false);
            this.ReDoubleHeatShootAwardObj.SetActive(false);
            this.DoubleHeatShootAwardObj.SetActive(false);
            this.ComboHeadKillAwardObj.SetActive(false);
            this.ComboKillAwardObj.SetActive(false);
            this.SpecialKillAwardObj.SetActive(false);
            this.LimbKillAwardObj.SetActive(false);
            this.BodyKillAwardObj.SetActive(false);

        }

        int index = 1;
        if (killAwards != null)
        {
            index = index + killAwards.Length;
        }

        // The list height grows by 95 per kill award beyond the first: 4 kill awards give index 5
        // and a height of (5 - 2) * 95 = 285.
        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (index - 2) * 95);



        // Called directly here, so the level-up popup and page navigation start as soon as the
        // page is shown.
        OnClickAgain();

        // The ATM button appears only once stage 100104 counts as won; it then shows the current
        // ATM sprite and gem count and opens the ATM on click.
        if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100104))
        {

            PigImage.overrideSprite = FrameWork.Singleton<ATMManager>.Instance.GetATMLevelSprite(FrameWork.Singleton<ATMManager>.Instance._AtmType);
            PigText.Text = FrameWork.Singleton<ATMManager>.Instance.ATM.gem.ToString();
            Pigbtn.onClick.AddListener(ATMEnter);

            FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_GetGem, true, 1f);
        }
        else
        {
            Pigbtn.gameObject.SetActive(false);
        }


        // Show turns the top menu on earlier, but its config child is hidden here.
        FrameWork.Singleton<PageManager>.Instance.topMenu.config.gameObject.SetActive(false);

    }

    private void Update()
    {
        // Whenever timeScale has dropped below 1 while this component is enabled, it is set back
        // to 1.
        if (Time.timeScale < 1)
        {
            Time.timeScale = 1;
        }
    }


    public void ATMEnter()
    {
        FrameWork.Singleton<ATMManager>.Instance.PopATM();
    }

    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Invoke runs on scaled time, so the 1.5 s delay passes only while time is moving.
        Invoke("Pause", 1.5f);
    }

    private void Pause()
    {
        //pause the time of unity
        Time.timeScale = 0;
    }

    //double Coin
    public void PlayVideo()
    {
        Debug.Log("WinPage(PlayVideo)");

        // The callback handed to AdVedioCallBack asks AdvertisingManager for a reward of ZongCoin
        // truncated to int, for example 548.4 becomes 548. Once AddMoney comes back, it pops
        // NewAchievementsPopPage with the same amount and hides the double-coin button.
        Adunion4Unity.Instance.ShowVideoAd("26");
        AdVedioCallBack.Instance.SetCallback(delegate ()
        {
            FrameWork.Singleton<AdvertisingManager>.Instance.RandomPlayVideoAdvertisiment((int)ZongCoin, 0,
            (AddMoney money) =>
            {
                FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { (int)ZongCoin, 0 });

                this.button.SetActive(false);
            });
        }

        );

    }



    public void OnClickOK()
    {
        // A full-screen ad is requested before returning to the level-select page.
        Adunion4Unity.Instance.ShowFullScreenAd("12");
        PVEUIManager.Instance.GoSelectLevelPage();
    }

    public void OnClickAgain()
    {
        // Only achievements with status 1 or 2 are read, and the descending order places status 2
        // rows first.
        List<Dictionary<string, object>> achievementList = DataStore.Instance.Query("select * from player_achivement where player_id=?and (status=1 or status=2) order by status desc", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id);

        for (int i = 0; i < achievementList.Count; i++)
        {
            Dictionary<string, object> daliy = achievementList[i];
            // A status-2 row shows the level-up popup (if a level was gained) with an empty
            // callback and returns, so the prepare page is not opened. Otherwise the prepare page
            // opens after the popup, or straight away when no level was gained.
            if ((int)daliy["status"] == 2)
            {
                if (_levelUpData.isLevelUp)
                {
                    FrameWork.Singleton<HudManager>.Instance.PopUserLevelUpView(_levelUpData.oldLevel, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv, () =>
                    {

                    }, true);
                }
                return;
            }
        }
        if (_levelUpData.isLevelUp)
        {
            FrameWork.Singleton<HudManager>.Instance.PopUserLevelUpView(_levelUpData.oldLevel, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv, () =>
            {
                PVEUIManager.Instance.GoPreparePage();
            }, true);
        }
        else
        {
            PVEUIManager.Instance.GoPreparePage();
        }

    }

    public void OnClickTaskReward()
    {
        if (_levelUpData.isLevelUp)
        {
            // Unlike OnClickAgain, the popup's target level here is oldLevel + 1 rather than the
            // server level; the mission page opens afterwards.
            FrameWork.Singleton<HudManager>.Instance.PopUserLevelUpView(_levelUpData.oldLevel, _levelUpData.oldLevel + 1, () =>
            {
                PVEUIManager.Instance.GoMissionPage();
            }, true);
        }
        else
        {
            PVEUIManager.Instance.GoMissionPage();
        }
    }


    public void RefreshExpAndGold(PVELevelManager.KillAward[] killAwards)
    {
        float totalgold = 0;
        int totalExp = 0;
        // Only awards with id 900001 feed the gold texts. If there are several such entries,
        // totalgold accumulates and the texts are rewritten each time, so the last write shows the
        // full sum.
        for (int i = 0; i < _awards.Length; i++)
        {
            if (_awards[i].id == 900001)
            {
                totalgold += _awards[i].count;
                Debug.Log("temp1:" + totalgold);
                if (FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.isVip)
                {
                    // For VIP players the gold is scaled by 1.2 and truncated for display: 457
                    // gold shows +548, while ZongCoin keeps 548.4.
                    GoldText.text = "+" + ((int)(totalgold * 1.2f)).ToString();
                    DoubleCoin.text = "+" + ((int)(totalgold * 1.2f)).ToString();
                    ZongCoin = totalgold * 1.2f;
                }
                else
                {
                    GoldText.text = "+" + totalgold.ToString();
                    DoubleCoin.text = "+" + totalgold.ToString();
                    ZongCoin = totalgold;
                }
                // Level-clear gold is the unscaled gold minus every kill-award count. For example,
                // 500 gold with kill counts of 120 and 80 shows +300, even for VIP players.
                float levelgold = totalgold;
                if (killAwards != null)
                {
                    for (int j = 0; j < killAwards.Length; j++)
                    {
                        levelgold -= killAwards[j].count;
                        Debug.Log("temp1:" + levelgold);
                    }
                }
                Debug.Log("temp1:" + levelgold);
                LevelAward.text = Localization.Instance.GetText("Settlement19");
                LevelAwardValue.text = "+" + levelgold;
                MissionText.Key = (FrameWork.Singleton<SectionManager>.Instance.stage.name).ToString();

            }
            else if (_awards[i].id == 1003)
            {
                totalExp += _awards[i].count;
            }
        }
    }


    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent("DoubleCoin", OnDoubleCoin);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_WinPage_ATM_Refreh, EvenRefashZhu);
        _levelUpData = null;
    }

    private object[] OnDoubleCoin(bool needCallBack, object[] options)
    {
        for (int i = 0; i < _awards.Length; i++)
        {
            if (_awards[i].id == 1000)
            {

            }
        }
        return null;
    }


    public void WinPageShow()
    {
        // Passes the data last stored by ChangeInfo to Show; these fields hold null until
        // ChangeInfo has run.
        Show(levelinfoData, SrvAward, KillAward);
    }


    public void ChangeInfo(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] killAwards)
    {

        // Before the page opens, the local player's skm component is disabled, the master weapon
        // is hidden and the Layer1.CloseScope animation state is faded in.
        Outset.ActorManager.Instance.LocalPlayer.skm.enabled = false;
        Outset.ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon.gameObject.SetActive(false);
        Outset.ActorManager.Instance.LocalPlayer.AIAgent.AniAgent.CrossFade("Layer1.CloseScope");

        levelinfoData = levelUpData;
        SrvAward = awards;
        KillAward = killAwards;

        WinPageShow();
    }

    public void Playaduio()
    {
        //引导结束
        if ((int)GlobalMiscData.TutorialPhase > 8)
        {
            FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_GetGem, true, 1f);
        }
    }

    public void FaceBookShare()
    {
    }

    private object[] EvenRefashZhu(bool bl, object[] obj)
    {
        // Redraws the ATM sprite and gem count from the current ATM state, in the same way Show
        // does when the ATM button is enabled.
        PigImage.overrideSprite = FrameWork.Singleton<ATMManager>.Instance.GetATMLevelSprite(FrameWork.Singleton<ATMManager>.Instance._AtmType);
        PigText.Text = FrameWork.Singleton<ATMManager>.Instance.ATM.gem.ToString();
        return null;
    }



}
