/*
 * Defeat screen for a PVE stage. Awake hides the obj entries. Start fills in the failure reason
 * from the current failed task and wires the three buttons. Show fades the page in, stops the
 * local player's aiming and re-enables obj. Retry checks the player's ep and calls Restart, which
 * sends a start request to the service for the current game mode. The ad button plays a video ad
 * and then sends the ad variant of that request. Either request enters the level's scene through
 * EnterBattle once it succeeds.
 */
using DG.Tweening;
using FrameWork;
using LitJson;
using Outset;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LosePage : MonoBehaviour
{
    PVELevelManager.SrvAward[] _awards;
    /// <summary>
    /// Hidden in Awake and activated again by Show, so these appear only once the loss is
    /// presented.
    /// </summary>
    public GameObject[] obj;
    public Label WhyLose;
    public Label WhyLoseDesc;
    public Text Hint;
    /// <summary>
    /// Activated only when the failed task has a prompt description.
    /// </summary>
    public GameObject[] Des;
    public Text EpText;
    public Button Retry;
    public Button continueBtn;
    public Button adContinue;
    public Text tiliText;

    void Awake()
    {
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(false);
        }
       
        
    }
	// Use this for initialization
	void Start () {
        // The failed task comes from TaskManager and supplies both the loss reason key and the
        // optional prompt key.
        Task task = TaskManager.Instance.CurFailtask;
        PVEUIManager.Instance.HideBattleControl();
        tiliText.text = SectionManager.Instance.stageLevel.ep.ToString();
        WhyLose.Key = task.Description;
        Hint.text = Outset.Localization.Instance.GetText("warn001") + ":";

        // A prompt of "0" or an empty string counts as none: Des is hidden and WhyLoseDesc keeps
        // whatever key it already had.
        if (task.Desc_Prompt != "0" && task.Desc_Prompt != string.Empty)
        {
            for (int i = 0; i < Des.Length; i++)
            {
                Des[i].SetActive(true);
            }
            WhyLoseDesc.Key = task.Desc_Prompt;
        }
        else
        {
            for (int i = 0; i < Des.Length; i++)
            {
                Des[i].SetActive(false);
            }
        }
        // Listeners are added here; Unity calls Start once per component, so the handlers are not
        // added twice.
        Retry.onClick.AddListener(OnRetry);

        continueBtn.onClick.AddListener(OnContinue);

        adContinue.onClick.AddListener(OnAddContinue);
	}

    private void OnAddContinue()
    {
        Debug.Log("LosePage(OnAddContinue)");

        // Asks for video ad "27", then registers the callback that runs RestartAD when the ad
        // reports back.
        Adunion4Unity.Instance.ShowVideoAd("27");
        AdVedioCallBack.Instance.SetCallback(() =>
            {
                RestartAD();
            });
    }

    /// <summary>
    /// Builds the same id and pid entries as Restart, but sends the stage's ep as "mode" (a stage
    /// with ep 5 sends "5") and calls each service's stageStartAD. Success enters battle, both
    /// failure callbacks do nothing, and any game mode other than these three sends nothing.
    /// </summary>
    private void RestartAD()
    {
        int stageLevelId = SectionManager.Instance.CurLevelId;
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        // Appending string.Empty turns the int level id into its decimal text.
        dictionary.Add("id", stageLevelId + string.Empty);
        UserRoleInfo uInfo = UserRoleManager.Instance.userRoleInfo;
        dictionary.Add("pid", uInfo.srvData.id.ToString());
        StageLevel s = Outset.DAO<StageLevel>.GetById(stageLevelId);
        dictionary.Add("mode", s.ep.ToString());
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
        {
            StageStartService.Instance.stageStartAD(dictionary, (data) =>
            {
                EnterBattle();
            }, (code) =>
            {

            }, (code) =>
            {

            });
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
        {
            SpecialActionStartService.Instance.stageStartAD(dictionary, (data) =>
            {
                EnterBattle();
            }, (code) =>
            {
            }, (code) =>
            {
            });
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
        {
            RewardStartService.Instance.stageStartAD(dictionary, (data) =>
            {
                EnterBattle();
            }, (code) =>
            {

            }, (code) =>
            {

            });
        }
    }

    /// <summary>
    /// Sends the normal start request: mode is 1 for SinglePVE and RewardMode and 2 for BlackList.
    /// For example, BlackList on level 1003 for player 42 sends id "1003", pid "42", mode "2". Only
    /// success does anything, and it calls EnterBattle.
    /// </summary>
    private void Restart()
    {
        int stageLevelId = SectionManager.Instance.CurLevelId;
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("id", stageLevelId + string.Empty);
        UserRoleInfo uInfo = UserRoleManager.Instance.userRoleInfo;
        dictionary.Add("pid", uInfo.srvData.id.ToString());
        StageLevel s = Outset.DAO<StageLevel>.GetById(stageLevelId);
        int mode = 1;
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
        {
            dictionary.Add("mode", mode.ToString());
            StageStartService.Instance.stageStart(dictionary, (data) =>
            {
                EnterBattle();
            }, (code) =>
            {

            }, (code) =>
            {

            });
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
        {
            mode = 2;
            dictionary.Add("mode", mode.ToString());
            SpecialActionStartService.Instance.stageStart(dictionary, (data) =>
            {
                EnterBattle();
            }, (code) =>
            {
            }, (code) =>
            {
            });
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
        {
            dictionary.Add("mode", mode.ToString());
            RewardStartService.Instance.stageStart(dictionary, (data) =>
            {
                EnterBattle();
            }, (code) =>
            {

            }, (code) =>
            {

            });
        }
    }

    /// <summary>
    /// Stops background music and loads the current level's scene; if no StageLevel row matches the
    /// id, nothing loads. Every branch calls GoScene with sl.scene_name; the branches differ only
    /// in how the PageManager instance is reached.
    /// </summary>
    private void EnterBattle()
    {
        int levelId = SectionManager.Instance.CurLevelId;
        FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
        StageLevel sl = DAO<StageLevel>.GetById(levelId);
        if (sl != null)
        {
            if (StageManager.Instance.IsNewChapterUnLocked()
                && StageManager.Instance.IsNewestChapterStoryStartShowed() == false
                && GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
            {
                int newChapterID = StageManager.Instance.GetNewestChapterUnLocked();
                // This branch is taken in SinglePVE when a new chapter is unlocked, its opening
                // story hasn't been shown, the current level is that chapter's first stage and the
                // chapter id is below 3.
                if (StageManager.Instance.GetFirstStageLevelIdOfChapter(newChapterID) == levelId && newChapterID < 3)
                {
                    PageManager.Instance.GoScene(sl.scene_name);
                }
                else
                {
                    FrameWork.Singleton<PageManager>.Instance.GoScene(sl.scene_name);
                }
            }
            else
            {
                FrameWork.Singleton<PageManager>.Instance.GoScene(sl.scene_name);
            }
        }
    }

    private void OnContinue()
    {
        PVEUIManager.Instance.GoSelectLevelPage();
    }

    

    /// <summary>
    /// Gates a retry on the player's ep. BlackList needs at least 2 and SinglePVE at least 1, and
    /// either passes regardless when IsMaxEp is true. RewardMode needs at least the current stage's
    /// ep and has no IsMaxEp bypass. For example, SinglePVE with ep 0 and IsMaxEp false opens
    /// PopTiliPage instead of restarting.
    /// </summary>
    private void OnRetry()
    {
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep >= 2 || PushgitManager.Instance.IsMaxEp)
            {
                HudManager.Instance.PopWaitView();
                Restart();
            }
            else
            {
                HudManager.Instance.HideWaitViewFull();
                PageManager.Instance.PopPage("PopTiliPage");
            }
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep >= 1 || PushgitManager.Instance.IsMaxEp)
            {
                HudManager.Instance.PopWaitView();
                Restart();
            }
            else
            {
                HudManager.Instance.HideWaitViewFull();
                PageManager.Instance.PopPage("PopTiliPage");
            }
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep >= FrameWork.Singleton<SectionManager>.Instance.stageLevel.ep)
            {
                HudManager.Instance.PopWaitView();
                Restart();
            }
            else
            {
                HudManager.Instance.HideWaitViewFull();
                PageManager.Instance.PopPage("PopTiliPage");
            }
        }
    }

    public void Show(PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] killAwards)
    {
        // Restores normal time scale, then disables the local player's skm, hides its master
        // weapon and cross-fades its animator to Layer1.CloseScope.
        Time.timeScale = 1f;
        ActorManager.Instance.LocalPlayer.skm.enabled = false;
        ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon.gameObject.SetActive(false);
        ActorManager.Instance.LocalPlayer.AIAgent.AniAgent.CrossFade("Layer1.CloseScope", 0.2f, null);
        CanvasGroup cg = this.gameObject.GetComponent<CanvasGroup>();
        cg.alpha = 0;

        // The page starts fully transparent and fades to opaque over 0.8 s after a 0.5 s delay;
        // SetUpdate(true) runs the tween on unscaled time.
        cg.DOFade(1.0f, 0.8F).SetUpdate(true).SetDelay(0.5f);

        PVEUIManager.Instance.UIClose();

        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(true);
        }
        _awards = awards;
        StageLevel s = DAO<StageLevel>.GetById(SectionManager.Instance.CurLevelId);
        // Shows the current level's ep with a leading space.
        EpText.text = " " + s.ep.ToString();

        if (AdvertisingManager.Instance.IsLoadedAdvertisiment())
        {
            adContinue.gameObject.SetActive(true);
        }
        else
        {
            adContinue.gameObject.SetActive(true);
        }
    }
}

/// <summary>
/// Quest row whose properties are write-only: Description sets the label text and IsCompleted shows
/// or hides the star.
/// </summary>
public class UIQuest : MonoBehaviour
{
    [SerializeField]
    private GameObject _star;
    [SerializeField]
    private Text _text;

    public string Description
    {
        set
        {
            _text.text = value;
        }
    }

    public bool IsCompleted
    {
        set
        {
            _star.SetActive(value);
        }
    }
}
