/*
 * Drives the stage-selection page. The page has four panels (main line, reward, blacklist and
 * daily task) that slide in and out, and it can start a battle from the chosen stage. Init runs
 * PreInit, which picks the stage to show, subscribes page events and opens the panel that
 * EnterModel selects; only after that are the options passed to Init applied. The current
 * StageSelect and StageLevel live in _stageSelected and _stageLevel, which many dispatcher events
 * read and write. A battle starts with AttackBtnClicked or EnterBattlePushGift: SetSubLevelId
 * stores the stage id, EnterBattle reads it back through SectionManager.CurLevelId, calls the
 * start service for the current game mode, fades to black and loads the stage's scene. The static
 * enterMode tells the next PreInit how to pick the last selected stage.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FrameWork;
using FrameWork.Commercialization;
using LitJson;
using Outset;
using SDK;
using UnityEngine;
using UnityEngine.UI;

public class SurvivalModePage : PageBase
{
    /// <summary>
    /// Ways of arriving at the page. Init sets UIEnter or NewChapterUnLocked, and AttackBtnClicked
    /// sets UIBack. The value goes to StageManager.GetLastStageSelectedWithEnterMode when the
    /// selection is rebuilt.
    /// </summary>
    public enum EnterMode
	{
		None,
		UIEnter,
		UIBack,
		BattleBackFail,
		BattleBackWinNoNewUnlock,
		BattleBackWinNewUnlock,
		RaidBack,
		NewChapterUnLocked
	}

	private List<Chapter> _chapterList;

	public Text BattleDes;

	public Text GoldNum;

	/// <summary>
	/// Static, so it outlives this page instance and is read by the next PreInit after a battle or
	/// a page change.
	/// </summary>
	public static SurvivalModePage.EnterMode enterMode = EnterMode.UIEnter;

	private StageLevel _stageLevel;

	public GameObject _content;

	public GameObject LevelSelection;

	/// <summary>
	/// The skill-side weight that ChangeWeightInfo compares against stageweight. With no event
	/// arguments it keeps its previous value.
	/// </summary>
	private int skillweight;

	private int stageweight;

	/// <summary>
	/// True when skillweight is not greater than stageweight. ChangeWeightInfo recomputes it on
	/// every event.
	/// </summary>
	private bool IsEnterStage;

	public LevelInfoWidget infowidget;

	public MSClicked[] Msc;

	public GameObject jiaoxue;

    public Label jiaoxueText;

    /// <summary>
    /// The chapter and level shown to the player. It is changed by chapter arrows, level selection,
    /// panel clicks and events, and it is saved again in TweenExit.
    /// </summary>
    public StageSelect _stageSelected = StageSelect.Default;

	/// <summary>
	/// Defaults to 6 but is not referenced by any method in this class.
	/// </summary>
	private int Battle_cost = 6;

	public float MoveTime = 0.5f;

	public float MoveX = -650f;

	public List<StageMSChangeCtrl> SMSC = new List<StageMSChangeCtrl>();

	/// <summary>
	/// When true, PreInit rebuilds _stageSelected from the saved last selection. Init sets it to
	/// false when a StageSelect is passed in, and to true when none is.
	/// </summary>
	private bool IsNeedRefashStageselect = true;

	/// <summary>
	/// Static flag set by PreInit: false only when module status 101 exists and its int6 is
	/// positive.
	/// </summary>
	public static bool IsFirstEnter = true;

	/// <summary>
	/// Static panel selector: 0 is the main line (ClickThread), 1 the reward panel, 2 the blacklist
	/// panel. The daily task panel also sets it to 0. It is passed on to PowerNotEnoughPopPage.
	/// </summary>
	public static int EnterModel;

	/// <summary>
	/// Set by ReafashVideo to whether a TaskPageExcitation video can be played. PlayVideo does
	/// nothing while it is false.
	/// </summary>
	private bool isVideoButton = true;

	public Button _Video;

	public Material blackorwhite;

	/// <summary>
	/// StartRotate turns each transform in _rotate to this many degrees on Y over time seconds,
	/// then holds still for WaiteTime seconds.
	/// </summary>
	private float angles = 720f;

	private float time = 0.5f;

	private float WaiteTime = 0.5f;

	public Animator animator;

	public StageMSChangeCtrl currentStage;

	public GameObject _mask;

	public Text[] EP;

	/// <summary>
	/// Index into _rotate of the transform StartRotate is animating. It wraps to 0 after the last
	/// one.
	/// </summary>
	private int rotateIndex;

	public Transform[] _rotate;

	private bool PropIsMove = true;

	public Text VideoAwrd;

	public Image VideoIcon;

	public Sprite coin;

	public Sprite jewel;

	/// <summary>
	/// Which panel is currently shown: 0 after PreInit, 1 main line, 2 reward, 3 blacklist, 4 daily
	/// task. The value 1 or 2 is only set once the slide tween completes. ClickRewardModel,
	/// ClickBlackListModel and ClickDaliyTaskModel return early when their own value is already
	/// set.
	/// </summary>
	private int IsZhuXian;

	public float StageMoveSpeed = 0.5f;

	public GameObject ZhuXianObj;

	public GameObject ShangJinObj;

	public GameObject BlackList;

	public RewardModel Rm;

	public StageAniCtrl Sac;

	public BlacklistModel blacklistmodel;

	public DoubleLevelInfo _DoubleLevelInfo;

	public Transform ModelPos;

	public DaliyTaskLevelInfo taskLevelInfo;

	public GameObject[] gameObjects;

	/// <summary>
	/// Dispatcher handler for "SurvivalModePage_OpenOrCloseEnable". It turns dragging on Sac on or
	/// off from the bool in obj[0] and ignores the first argument.
	/// </summary>
	private object[] OpenOrCloseTuodong(bool b, params object[] obj)
	{
		Sac.IsDrag = (bool)obj[0];
		return null;
	}

	/// <summary>
	/// Because PreInit runs first, it builds the selection and picks the panel from the previous
	/// IsNeedRefashStageselect and enterMode. A StageSelect in options[0] then replaces
	/// _stageSelected and _stageLevel, and the next Init will not rebuild the selection.
	/// </summary>
	public override void Init(params object[] options)
	{
		// Hides _mask one second after the page opens.
		Invoke("Mask", 1f);
		PreInit();
		base.Init(new object[0]);
		Sac.IsDrag = true;
		if (options != null && options.Length >= 1)
		{
			_stageSelected = (StageSelect)options[0];
			_stageLevel = FrameWork.Singleton<StageManager>.Instance.GetStageLevelWithStageSelect(_stageSelected);
			IsNeedRefashStageselect = false;
		}
		else
		{
			if (FrameWork.Singleton<StageManager>.Instance.IsNewChapterUnLocked() && FrameWork.Singleton<StageManager>.Instance.IsNewestChapterStoryStartShowed())
			{
				int newestChapterUnLocked = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
				// The jiaoxue popup appears once per chapter, for chapter 2 and higher. The
				// PlayerPrefs key "jiaoxue" plus the chapter number (for example "jiaoxue3") is
				// set to 1 so it is not shown again.
				if (newestChapterUnLocked >= 2 && PlayerPrefs.GetInt("jiaoxue" + newestChapterUnLocked) == 0)
				{
					jiaoxue.SetActive(true);
					jiaoxueText.Text = string.Format(Outset.Localization.Instance.GetText("mp20"), newestChapterUnLocked);
					PlayerPrefs.SetInt("jiaoxue" + newestChapterUnLocked, 1);
				}
				// Marks the chapter in LocalDataManager, so enterMode becomes NewChapterUnLocked
				// only on the first Init after each new chapter (above 1) unlocks.
				if (newestChapterUnLocked > 1 && !FrameWork.Singleton<LocalDataManager>.Instance.GetStoryAutoNewChapterSign(newestChapterUnLocked))
				{
					enterMode = EnterMode.NewChapterUnLocked;
					FrameWork.Singleton<LocalDataManager>.Instance.SaveStoryAutoNewChapterSign(newestChapterUnLocked, true);
				}
			}
			IsNeedRefashStageselect = true;
		}
		StartRotate();
		// Clears the black mask that EnterBattle faded to full alpha, so the page is visible again
		// after a battle.
		Color color = FrameWork.Singleton<PageManager>.Instance.blackMask.color;
		color.a = 0f;
		FrameWork.Singleton<PageManager>.Instance.blackMask.color = color;
		FrameWork.Singleton<PageManager>.Instance.blackMask.gameObject.SetActive(false);
		ReafashVideo();
		GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
        Advertising advertising = DAO<Advertising>.GetById(7);
        // Shows the reward of advertising entry 7 after it has been passed through
        // StaticVoidCtrl.MaxChapterAward.
        GoldNum.text = StaticVoidCtrl.MaxChapterAward(advertising.gold);
    }

	/// <summary>
	/// Switches the video button between normal and grayed. When no TaskPageExcitation video is
	/// available, the button image and its first child both get the blackorwhite material, and
	/// isVideoButton is cleared.
	/// </summary>
	private void ReafashVideo()
	{
		if (FrameWork.Singleton<AdvertisingManager>.Instance.IsPlayVideo(AdvertisementType.TaskPageExcitation))
		{
			_Video.transform.GetComponent<Image>().material = null;
			_Video.transform.GetChild(0).transform.GetComponent<Image>().material = null;
			isVideoButton = true;
		}
		else
		{
			_Video.transform.GetComponent<Image>().material = blackorwhite;
			_Video.transform.GetChild(0).transform.GetComponent<Image>().material = blackorwhite;
			isVideoButton = false;
		}
	}

	public void PlayVideo()
	{
		Debug.Log("SurvivalModePage(PlayVideo)");
		// isVideoButton is true only when ReafashVideo found a video available, so this check
		// passes only then.
		if (isVideoButton)
		{
			Adunion4Unity.Instance.ShowVideoAd("23");
			// The reward is granted only in the ad callback. Inside it, the button is refreshed
			// (the video may no longer be available) and the gold and gem earned are shown in
			// NewAchievementsPopPage.
			AdVedioCallBack.Instance.SetCallback(delegate
			{
				FrameWork.Singleton<AdvertisingManager>.Instance.PlayVideoAdvertisiment(AdvertisementType.TaskPageExcitation, delegate(AddMoney money)
				{
					ReafashVideo();
					FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", money.Gold, money.Gem);
				});
			});
		}
	}

	/// <summary>
	/// These subscriptions follow the component's enabled state. "ChangeWeightInfo" is not removed
	/// in OnDisable; OnDestroy removes it.
	/// </summary>
	private void OnEnable()
	{
		EventDispatcher.RegEvent("SurvivalModePage_CloseDown", CloseDown);
		EventDispatcher.RegEvent("sendstage", sendstage);
		EventDispatcher.RegEvent("ChangeWeightInfo", ChangeWeightInfo);
		EventDispatcher.RegEvent("SurvivalModePage_ZhuXianChanged", ZhuXianChanged);
		EventDispatcher.RegEvent("SurvivalModePage_ClickDaliyTaskEvent", ClickDaliyTaskEvent);
		EventDispatcher.RegEvent("SurvivalModePage_OpenOrCloseEnable", OpenOrCloseTuodong);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_EPColor, EPColor);
		Debug.Log("SurvivalModePage--->OnEnable---> ");
	}

	/// <summary>
	/// Resets every EP text to white. Both arguments are ignored.
	/// </summary>
	private object[] EPColor(bool hasCallBack, object[] options)
	{
		for (int i = 0; i < EP.Length; i++)
		{
			EP[i].color = Color.white;
		}
		return null;
	}

	public void CloseStageWeapon()
	{
		EventDispatcher.SendEvent("CloseStageWeapon");
	}

	private void OnDisable()
    {
		EventDispatcher.UnRegEvent("SurvivalModePage_ClickDaliyTaskEvent", ClickDaliyTaskEvent);
		EventDispatcher.UnRegEvent("SurvivalModePage_OpenOrCloseEnable", OpenOrCloseTuodong);
		EventDispatcher.UnRegEvent("SurvivalModePage_CloseDown", CloseDown);
		EventDispatcher.UnRegEvent("sendstage", sendstage);
		EventDispatcher.UnRegEvent("SurvivalModePage_ZhuXianChanged", ZhuXianChanged);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_EPColor, EPColor);
		Debug.Log("SurvivalModePage--->OnDisable---> ");
	}

	/// <summary>
	/// Runs an endless loop over _rotate. The current transform spins to angles on Y over time
	/// seconds and is snapped back to zero, and a zero-to-zero tween of WaiteTime seconds serves as
	/// the pause. Then rotateIndex moves on and the method calls itself. With three transforms the
	/// order is 0, 1, 2, 0 and so on.
	/// </summary>
	public void StartRotate()
	{
		DOTween.To(() => _rotate[rotateIndex].eulerAngles, delegate(Vector3 temp)
		{
			_rotate[rotateIndex].eulerAngles = temp;
		}, new Vector3(0f, angles, 0f), time).OnComplete(delegate
		{
			_rotate[rotateIndex].eulerAngles = new Vector3(0f, 0f, 0f);
			DOTween.To(() => _rotate[rotateIndex].eulerAngles, delegate(Vector3 temp)
			{
				_rotate[rotateIndex].eulerAngles = temp;
			}, new Vector3(0f, 0f, 0f), WaiteTime).OnComplete(delegate
			{
				rotateIndex++;
				if (rotateIndex == _rotate.Length)
				{
					rotateIndex = 0;
				}
				StartRotate();
			});
		});
	}

	/// <summary>
	/// Re-enters the sub-widgets in the same order PreInit uses: Sac and Rm first, then every msc
	/// entry except index 3 (which ShowLibao controls), then each StageMSChangeCtrl itself.
	/// </summary>
	public void Enter()
	{
		Sac.Enter();
		Rm.Init();
		for (int i = 0; i < SMSC.Count; i++)
		{
			for (int j = 0; j < SMSC[i].msc.Length; j++)
			{
				if (j != 3)
				{
					SMSC[i].msc[j].Enter();
				}
			}
		}
		for (int k = 0; k < SMSC.Count; k++)
		{
			SMSC[k].Enter();
		}
	}

	private void PreInit()
	{
		EnterModel = 0;
		jiaoxue.SetActive(false);
		// Module status 101 decides IsFirstEnter. A missing record or a non-positive int6 counts
		// as a first entry.
		PlayerModuleStatus playerModuleStatus = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(101);
		if (playerModuleStatus == null)
		{
			IsFirstEnter = true;
		}
		else if (playerModuleStatus.int6 > 0)
		{
			IsFirstEnter = false;
		}
		else
		{
			IsFirstEnter = true;
		}
		if (IsNeedRefashStageselect)
		{
			_stageSelected = FrameWork.Singleton<StageManager>.Instance.GetLastStageSelectedWithEnterMode(enterMode);
			IsNeedRefashStageselect = true;
		}
		// _stageLevel is always recomputed here, whether _stageSelected came from the saved
		// selection or was kept from earlier.
		_stageLevel = FrameWork.Singleton<StageManager>.Instance.GetStageLevelWithStageSelect(_stageSelected);
		new WeaponData();
		// Paired with DetachEvent in OnExit and OnDestroy, so each Init re-subscribes the page
		// events.
		AttachEvent();
		IsZhuXian = 0;
		Sac.Enter();
		Rm.Init();
		foreach (StageMSChangeCtrl item in SMSC)
		{
			// Each stage controller gets this page's jiaoxue object before its msc widgets are
			// entered.
			item.jiaoxue = jiaoxue;
			for (int i = 0; i < item.msc.Length; i++)
			{
				if (i != 3)
				{
					item.msc[i].Enter();
				}
			}
		}
		blacklistmodel.Init();
		foreach (StageMSChangeCtrl item2 in SMSC)
		{
			item2.Enter();
		}
		// Hides every child of the scene object "Player3D", if that object exists.
		GameObject gameObject = GameObject.Find("Player3D");
		if (gameObject != null)
		{
			int childCount = gameObject.transform.childCount;
			for (int j = 0; j < childCount; j++)
			{
				gameObject.transform.GetChild(j).gameObject.SetActive(false);
			}
		}
		if (IsFirstEnter && _stageLevel.chapter_id != 1)
		{
			EnterModel = 0;
		}
		// The first time the stage manager has a non-empty first blacklist group, the main line
		// panel is forced and the PlayerPrefs flag "IsFirstWinBlackList" is set, so this happens
		// only once.
		if (FrameWork.Singleton<StageManager>.Instance.BlackList != null && FrameWork.Singleton<StageManager>.Instance.BlackList.Count > 0 && FrameWork.Singleton<StageManager>.Instance.BlackList[0].Count > 0 && PlayerPrefs.GetInt("IsFirstWinBlackList", 0) == 0)
		{
			EnterModel = 0;
			PlayerPrefs.SetInt("IsFirstWinBlackList", 1);
		}
		// Sub-tutorials can override the panel: the reward one sets EnterModel to 1 and the
		// blacklist one to 2. Each is started only if it has not ended and TutorialPhase is past
		// Completed. The reward check is tried first, so both can never apply together.
		if (FrameWork.Singleton<StorageManager>.Instance.FirstNoCoinReward(_stageLevel))
		{
			if (!FrameWork.Singleton<SubTutorialManager>.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialReward) && GlobalMiscData.TutorialPhase > TutorialPhase.Completed)
			{
				FrameWork.Singleton<SubTutorialManager>.Instance.InitSubTutorial(SubTutorialPhase.SubTutorialReward, delegate
				{
				});
				EnterModel = 1;
			}
		}
		else if (FrameWork.Singleton<StorageManager>.Instance.FirstEnter2LevelBlackList() && !FrameWork.Singleton<SubTutorialManager>.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialBlackListMode) && GlobalMiscData.TutorialPhase > TutorialPhase.Completed)
		{
			FrameWork.Singleton<SubTutorialManager>.Instance.InitSubTutorial(SubTutorialPhase.SubTutorialBlackListMode, delegate
			{
			});
			EnterModel = 2;
		}
		// Opens the panel chosen above. Any value other than 0 or 1 goes to the blacklist panel.
		if (EnterModel == 0)
		{
			ClickThread();
		}
		else if (EnterModel == 1)
		{
			ClickRewardModel();
		}
		else
		{
			ClickBlackListModel();
		}
		FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(200102);
		ShowLibao();
		// OpenOrClose runs on the msc widgets only after ShowLibao, and index 3 is skipped here as
		// well.
		foreach (StageMSChangeCtrl item3 in SMSC)
		{
			for (int k = 0; k < item3.msc.Length; k++)
			{
				if (k != 3)
				{
					item3.msc[k].OpenOrClose();
				}
			}
		}
		if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100106) && !FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100107) && PlayerPrefs.GetString("FistWin100106", string.Empty) == string.Empty)
		{
		}
		// The video reward icon shows a jewel when advertising entry 7 gives gems, and a coin
		// otherwise.
		if (DAO<Advertising>.GetById(7).gem > 0)
		{
			VideoIcon.sprite = jewel;
		}
		else
		{
			VideoIcon.sprite = coin;
		}
	}

	/// <summary>
	/// Widget 3 of each stage controller is turned on only when PushgitManager reports a gift. This
	/// method never hides it.
	/// </summary>
	public void ShowLibao()
	{
		if (FrameWork.Singleton<PushgitManager>.Instance.IsHaveLibao)
		{
			for (int i = 0; i < SMSC.Count; i++)
			{
				SMSC[i].msc[3].gameObject.SetActive(true);
			}
		}
	}

	public void EnterWeaponPartPage()
	{
		WeaponData weaponData = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
		// Opens the part page for the player's primary weapon, along with the stage level
		// currently held by infowidget.
		FrameWork.Singleton<PageManager>.Instance.GoPage("Weaponpartinfopage", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary, infowidget._stageLevel);
	}

	protected override void OnExit()
	{
		base.OnExit();
		DetachEvent();
	}

	private void OnDestroy()
	{
		EventDispatcher.UnRegEvent("ChangeWeightInfo", ChangeWeightInfo);
		DetachEvent();
	}

	/// <summary>
	/// Stores the current selection so that GetLastStageSelectedWithEnterMode can restore it on a
	/// later visit. The call is skipped when the StageManager singleton is null.
	/// </summary>
	public override void TweenExit()
	{
		base.TweenExit();
		if (FrameWork.Singleton<StageManager>.Instance != null)
		{
			FrameWork.Singleton<StageManager>.Instance.SaveLastStageSelected(_stageSelected);
		}
	}

	/// <summary>
	/// Event handler that replaces the selection with the StageSelect in options[0] and looks up
	/// its StageLevel again.
	/// </summary>
	private object[] StageSelectChange(bool hasCallback, object[] options)
	{
		_stageSelected = (StageSelect)options[0];
		_stageLevel = FrameWork.Singleton<StageManager>.Instance.GetStageLevelWithStageSelect(_stageSelected);
		return null;
	}

	/// <summary>
	/// Asks for the previous chapter. Nothing is clamped here, so from chapter 1 the event carries
	/// 0.
	/// </summary>
	public void OnLeftbtn()
	{
		EventDispatcher.SendEvent(UIEventKeyDef.UI_Chapter_Change, _stageSelected.cIndex - 1);
	}

	public void OnRight()
	{
		EventDispatcher.SendEvent(UIEventKeyDef.UI_Chapter_Change, _stageSelected.cIndex + 1);
	}

	/// <summary>
	/// Runs after the chapter-change animation. It moves the selection to the chapter id in
	/// options[0] and keeps the current chapter type, then announces the new selection.
	/// </summary>
	private object[] OnChangeChapterAniComplete(bool hasCallback, object[] options)
	{
		int chapterId = (int)options[0];
		OnChangeChapterIdOrType(chapterId, _stageSelected.cType);
		EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterChanged, _stageSelected);
		return null;
	}

	private void OnChangeChapterIdOrType(int chapterId, ChapterType chapterType)
	{
		_stageSelected.cIndex = chapterId;
		_stageSelected.cType = chapterType;
		// Selects the last unlocked level of the chapter. When the chapter has none, the selection
		// falls back to level 1 of normal type.
		_stageLevel = FrameWork.Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(_stageSelected.cIndex, _stageSelected.cType);
		if (_stageLevel != null)
		{
			_stageSelected.lIndex = _stageLevel.stage_no;
			_stageSelected.lType = (LevelType)_stageLevel.is_elite;
		}
		else
		{
			_stageSelected.lIndex = 1;
			_stageSelected.lType = LevelType.Normal;
		}
	}

	private void RefreshRaid()
	{
	}

	private void AttachEvent()
	{
		EventDispatcher.RegEvent("ClosePageFunction", ClosePageFunction);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_OSSLP_ChapterChangeAniCompleted, OnChangeChapterAniComplete);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_LevelSelected, SurvivalOnLevelSelected);
		EventDispatcher.RegEvent("SurvivalModePage_StageSelectChange", StageSelectChange);
		EventDispatcher.RegEvent("SurvivalModePage_GetSurvivalmodepage", GetSurvivalmodepage);
		EventDispatcher.RegEvent("SurvivalModePage_GetStagelevelChapter", GetStagelevelChapter);
		EventDispatcher.RegEvent("SurvivalModePage_GetChapter", GetChapter);
		EventDispatcher.RegEvent("SurvivalModePage_ChangeImageRT", ChangeImageRT);
		EventDispatcher.RegEvent("SurvivalModePage_AddList", AddList);
		EventDispatcher.RegEvent("SurvivalModePage_ReturnChapterid", ReturnChapterid);
		EventDispatcher.RegEvent(UIEventKeyDef.SurvivalModePage_EnterBatter, EnterBatter);
		EventDispatcher.RegEvent("SurvivalModePage_ClierList", ClierList);
	}

	private void DetachEvent()
	{
		EventDispatcher.UnRegEvent("ClosePageFunction", ClosePageFunction);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_OSSLP_ChapterChangeAniCompleted, OnChangeChapterAniComplete);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_LevelSelected, SurvivalOnLevelSelected);
		EventDispatcher.UnRegEvent("SurvivalModePage_StageSelectChange", StageSelectChange);
		EventDispatcher.UnRegEvent("SurvivalModePage_GetSurvivalmodepage", GetSurvivalmodepage);
		EventDispatcher.UnRegEvent("SurvivalModePage_GetStagelevelChapter", GetStagelevelChapter);
		EventDispatcher.UnRegEvent("SurvivalModePage_GetChapter", GetChapter);
		EventDispatcher.UnRegEvent("SurvivalModePage_ChangeImageRT", ChangeImageRT);
		EventDispatcher.UnRegEvent("SurvivalModePage_AddList", AddList);
		EventDispatcher.UnRegEvent("SurvivalModePage_ReturnChapterid", ReturnChapterid);
		EventDispatcher.UnRegEvent(UIEventKeyDef.SurvivalModePage_EnterBatter, EnterBatter);
		EventDispatcher.UnRegEvent("SurvivalModePage_ClierList", ClierList);
	}

	/// <summary>
	/// Empties SMSC. Controllers are added back one at a time through the
	/// "SurvivalModePage_AddList" event.
	/// </summary>
	public object[] ClierList(bool hasCallback, object[] options)
	{
		SMSC.Clear();
		return null;
	}

	/// <summary>
	/// An optional options[0] sets the game mode first. SinglePVE goes through AttackBtnClicked,
	/// which checks energy and sets the sub-level id; other modes call EnterBattle directly.
	/// </summary>
	public object[] EnterBatter(bool hasCallback, object[] options)
	{
		if (options.Length > 0)
		{
			GlobalMiscData.Instance._gameMode = (GlobalMiscData.GameMode)options[0];
		}
		if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
		{
			AttackBtnClicked();
		}
		else
		{
			EnterBattle();
		}
		return null;
	}

	/// <summary>
	/// Returns the chaper of the last active controller in SMSC (1 if none is active), capped at
	/// MaxChapterNum. For example, an active chaper of 7 with a maximum of 5 returns 5.
	/// </summary>
	public object[] ReturnChapterid(bool hasCallback, object[] options)
	{
		int num = 1;
		for (int i = 0; i < SMSC.Count; i++)
		{
			if (SMSC[i].gameObject.activeSelf)
			{
				num = SMSC[i].chaper;
			}
		}
		num = ((num <= FrameWork.Singleton<StageManager>.Instance.MaxChapterNum) ? num : FrameWork.Singleton<StageManager>.Instance.MaxChapterNum);
		List<object> list = new List<object>();
		list.Add(num);
		return list.ToArray();
	}

	public object[] AddList(bool hasCallback, object[] options)
	{
		StageMSChangeCtrl item = (StageMSChangeCtrl)options[0];
		SMSC.Add(item);
		return null;
	}

	public object[] ChangeImageRT(bool hasCallback, object[] options)
	{
		bool isSwitchOn = (bool)options[0];
		for (int i = 0; i < SMSC.Count; i++)
		{
			for (int j = 0; j < SMSC[i].msc.Length; j++)
			{
			}
		}
		return null;
	}

	public object[] GetChapter(bool hasCallback, object[] options)
	{
		List<object> list = new List<object>();
		list.Add(_stageSelected.cIndex);
		return list.ToArray();
	}

	/// <summary>
	/// Re-enters the widgets and runs OpenOrClose on each of them. It then returns infowidget's
	/// chapter id, or an empty array when infowidget has no stage level.
	/// </summary>
	private object[] GetStagelevelChapter(bool hasCallback, object[] options)
	{
		Enter();
		List<object> list = new List<object>();
		if (infowidget._stageLevel != null)
		{
			list.Add(infowidget._stageLevel.chapter_id);
		}
		for (int i = 0; i < SMSC.Count; i++)
		{
			for (int j = 0; j < SMSC[i].msc.Length; j++)
			{
				if (j != 3)
				{
					SMSC[i].msc[j].OpenOrClose();
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Lets other widgets get this page through the dispatcher. The result is read from the page's
	/// own GameObject.
	/// </summary>
	private object[] GetSurvivalmodepage(bool hasCallback, object[] options)
	{
		List<object> list = new List<object>();
		list.Add(base.gameObject.GetComponent<SurvivalModePage>());
		return list.ToArray();
	}

	/// <summary>
	/// Replies to a "sendstage" request by broadcasting the current selection as "stageinfo".
	/// </summary>
	private object[] sendstage(bool hasCallback, object[] options)
	{
		EventDispatcher.SendEvent("stageinfo", _stageSelected);
		return null;
	}

	/// <summary>
	/// Updates the weights based on how many arguments arrive. With one, it is the skill weight and
	/// the stage weight comes from the selected stage. With two or more, they are skill and stage
	/// weight in that order. With none, only the stage weight is refreshed. For example, skill 5
	/// and stage 8 give IsEnterStage true, while skill 9 and stage 8 give false.
	/// </summary>
	private object[] ChangeWeightInfo(bool hasCallback, object[] options)
	{
		if (options.Length == 1)
		{
			stageweight = FrameWork.Singleton<StageManager>.Instance.GetStageLevelWithStageSelect(_stageSelected).weight;
			skillweight = (int)options[0];
		}
		else if (options.Length > 1)
		{
			skillweight = (int)options[0];
			stageweight = (int)options[1];
		}
		else
		{
			stageweight = FrameWork.Singleton<StageManager>.Instance.GetStageLevelWithStageSelect(_stageSelected).weight;
		}
		if (skillweight > stageweight)
		{
			IsEnterStage = false;
		}
		else
		{
			IsEnterStage = true;
		}
		return null;
	}

	/// <summary>
	/// Each frame the jiaoxue object is moved to the end of its parent's children, so it draws
	/// above its UI siblings.
	/// </summary>
	private void Update()
	{
		if (jiaoxue != null)
		{
			jiaoxue.transform.SetAsLastSibling();
		}
	}

	public void EnterBattlePushGift()
	{
		// When the primary fire is below the stage's fire, the shortfall divided by static value 2
		// is passed to PushgitManager.EnterBattle. For example, 1000 fire against 1200 sends 200
		// divided by that value. If EnterBattle returns false, the power popup opens. In either
		// case no battle starts from this branch.
		if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetRolePrimaryFire() < _stageLevel.fire)
		{
			if (!FrameWork.Singleton<PushgitManager>.Instance.EnterBattle((_stageLevel.fire - FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetRolePrimaryFire()) / DAO<StaticValue>.GetById(2
                ).value))
			{
				FrameWork.Singleton<PageManager>.Instance.PopPage("PowerNotEnoughPopPage", EnterModel, infowidget._stageLevel.chapter_id, infowidget._stageLevel, infowidget._stageLevel.fire);
			}
		}
		else
		{
			AttackBtnClicked();
		}
	}

	/// <summary>
	/// Requests the mall weapon list. Each item that is locked, or has no unlock type, is compared
	/// with the largest id seen so far. When it is larger, succ is called with that item's order
	/// minus 1. Because of this, succ can fire several times: qualifying ids 3, 5 and 4 call it for
	/// 3 and then for 5.
	/// </summary>
	public void GetUnlockWeaponMaxPower(Action<int> succ)
	{
		int temp = 0;
		int order = 0;
		FrameWork.Singleton<StoreManager>.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Weapon, delegate (List<int[]> list)
        {
            for (int b = 0; b < list.Count; b++)
            {
                PurchaseItem byId = DAO<PurchaseItem>.GetById(list[b][0]);
                PurchaseLock purchaseLock = FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(byId.id);
                if (purchaseLock.islock || purchaseLock.UnlockType == UnLockType.NoType)
                {
                    if (byId.id > temp)
                    {
                        temp = byId.id;
                        order = byId.order - 1;
                        succ(order);
                    }
                }
            }

        }, delegate
		{
		});
	}

	/// <summary>
	/// Stops and calls NoHaveEp when energy is 0 or less, unless PushgitManager.IsMaxEp is set.
	/// </summary>
	public void AttackBtnClicked()
    {
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep <= 0 && !FrameWork.Singleton<PushgitManager>.Instance.IsMaxEp)
		{
			FrameWork.Singleton<PushgitManager>.Instance.NoHaveEp();
			return;
		}
		EventDispatcher.SendEvent("StageCloseBtn", 1);
		EventDispatcher.SendEvent("CloseStageWeaponBtn");
		int cIndex = _stageSelected.cIndex;
		int lIndex = _stageSelected.lIndex;
		LevelType lType = _stageSelected.lType;
		ChapterType cType = _stageSelected.cType;
		Log.D("[SelectLevelPage]StageId: Chapter:{0}, Level:{1}, LevelType:{2}, Diffculty:{3}", cIndex, lIndex, lType, cType);
		// The stage id is stored in SectionManager here, and EnterBattle reads it back from
		// CurLevelId.
		FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(FrameWork.Singleton<StageManager>.Instance.GetStageLevelIdWithStageSelect(_stageSelected));
		FrameWork.Singleton<PVEGameManager>.Instance.ClearGlobalBuff();
		// The next PreInit will restore the selection for the UIBack mode.
		enterMode = EnterMode.UIBack;
		// When energy is at its maximum and network time is available, the server time is fetched,
		// converted to seconds since the Unix epoch and sent as module state type 301. The
		// recovery deadline is then set to now plus the recovery time multiplied by the VIP card's
		// energyPromote, which is cast to int before being added.
		if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp() && FrameWork.Singleton<UserRoleManager>.Instance.IsGetNetTime)
		{
			NetTimeService instance = NetTimeService.Instance;
			Action<string> succ = delegate(string time)
			{
                DateTime dateTime = new DateTime(1970, 1, 1);
				TimeSpan timeSpan = DateTime.Parse(time) - dateTime;
				double totalSeconds = timeSpan.TotalSeconds;
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
				dictionary.Add("type", "301");
				dictionary.Add("Int_1", totalSeconds.ToString());
				dictionary.Add("Int_2", "0");
				dictionary.Add("Int_3", "0");
				dictionary.Add("Int_4", "0");
				dictionary.Add("Int_5", "0");
				dictionary.Add("Int_6", "0");
				module_state.Instance.UpdateModule_State(dictionary, delegate
				{
				}, null, null);
				FrameWork.Singleton<UserRoleManager>.Instance.currnettime = totalSeconds;
				FrameWork.Singleton<UserRoleManager>.Instance.willtime = totalSeconds + (int) (FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyRecoveryTime) * FrameWork.Singleton<VipController>.Instance.currentCard.energyPromote);
				FrameWork.Singleton<UserRoleManager>.Instance.IsStartEpTime = true;
			};
			instance.GetNetTime(succ, null);
		}
		// Runs right away without waiting for the time request above, so the two requests run
		// independently.
		EnterBattle();
	}

	/// <summary>
	/// Sends a start request that depends on _gameMode: SinglePVE sends mode "0", RewardMode sends
	/// mode "1", and TargetRange sends no mode key. Any other mode does nothing. On success the
	/// energy animation is played, the black mask fades to full alpha over one second, and the
	/// stage's scene is loaded. The failure callbacks are empty.
	/// </summary>
	public void EnterBattle()
	{
		int stageId = FrameWork.Singleton<SectionManager>.Instance.CurLevelId;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("id", stageId + string.Empty);
		UserRoleInfo userRoleInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
		dictionary.Add("pid", userRoleInfo.srvData.id.ToString());
		// Energy is read before the request, so UserInforWidget_ShowEPAni can animate from this
		// value to the value held after the server replies.
		int ep = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
		if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
		{
			dictionary.Add("mode", "0");
			StageStartService.Instance.stageStart(dictionary, delegate(JsonData data)
			{
				FrameWork.Singleton<PushgitManager>.Instance.winTime = 0;
				SniperSDKMgr.GetInstance().gaManager.StageEnter(stageId);
				EventDispatcher.SendEvent("ShowLevelEP");
				int srvEp = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
				EventDispatcher.SendEvent("UserInforWidget_ShowEPAni", srvEp, ep);
				FrameWork.Singleton<PageManager>.Instance.blackMask.transform.SetAsLastSibling();
				FrameWork.Singleton<PageManager>.Instance.blackMask.gameObject.SetActive(true);
				Color color = FrameWork.Singleton<PageManager>.Instance.blackMask.color;
				color.a = 1f;
				FrameWork.Singleton<PageManager>.Instance.blackMask.DOColor(color, 1f).OnComplete(delegate
				{
					FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
					StageLevel byId2 = DAO<StageLevel>.GetById(stageId);
					if (byId2 != null)
					{
						// Every branch of this chapter check loads the same scene_name. If DAO has
						// no StageLevel for stageId, no scene is loaded.
						if (FrameWork.Singleton<StageManager>.Instance.IsNewChapterUnLocked() && !FrameWork.Singleton<StageManager>.Instance.IsNewestChapterStoryStartShowed())
						{
							if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
							{
								int newestChapterUnLocked = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
								if (FrameWork.Singleton<StageManager>.Instance.GetFirstStageLevelIdOfChapter(newestChapterUnLocked) == stageId && newestChapterUnLocked < 3)
								{
									FrameWork.Singleton<PageManager>.Instance.GoScene(byId2.scene_name);
								}
								else
								{
									FrameWork.Singleton<PageManager>.Instance.GoScene(byId2.scene_name);
								}
								return;
							}
						}
						FrameWork.Singleton<PageManager>.Instance.GoScene(byId2.scene_name);
					}
				});
			}, delegate
			{
			}, delegate
			{
			});
		}
		else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
		{
			dictionary.Add("mode", "1");
			RewardStartService.Instance.stageStart(dictionary, delegate(JsonData data)
			{
				SniperSDKMgr.GetInstance().gaManager.StageEnter(stageId);
				EventDispatcher.SendEvent("ShowLevelEP");
				int srvEp = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
				EventDispatcher.SendEvent("UserInforWidget_ShowEPAni", srvEp, ep);
				FrameWork.Singleton<PageManager>.Instance.blackMask.transform.SetAsLastSibling();
				FrameWork.Singleton<PageManager>.Instance.blackMask.gameObject.SetActive(true);
				Color color = FrameWork.Singleton<PageManager>.Instance.blackMask.color;
				color.a = 1f;
				FrameWork.Singleton<PageManager>.Instance.blackMask.DOColor(color, 1f).OnComplete(delegate
				{
					EventDispatcher.SendEvent("RewardModel_RefreshRewardLevel");
					FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
					StageLevel byId2 = DAO<StageLevel>.GetById(stageId);
					if (byId2 != null)
					{
						if (FrameWork.Singleton<StageManager>.Instance.IsNewChapterUnLocked() && !FrameWork.Singleton<StageManager>.Instance.IsNewestChapterStoryStartShowed())
						{
							if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
							{
								int newestChapterUnLocked = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
								if (FrameWork.Singleton<StageManager>.Instance.GetFirstStageLevelIdOfChapter(newestChapterUnLocked) == stageId && newestChapterUnLocked < 3)
								{
									FrameWork.Singleton<PageManager>.Instance.GoScene(byId2.scene_name);
								}
								else
								{
									FrameWork.Singleton<PageManager>.Instance.GoScene(byId2.scene_name);
								}
								return;
							}
						}
						FrameWork.Singleton<PageManager>.Instance.GoScene(byId2.scene_name);
					}
				});
			}, delegate
			{
			}, delegate
			{
			});
		}
		else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
		{
			TargetRangeStartService.Instance.stageStart(dictionary, delegate(JsonData data)
			{
				// Only the target-range path records its time with StageManager and reports the
				// entry through StageEnterDay.
				FrameWork.Singleton<StageManager>.Instance.SetTargetRangeTime();
				SniperSDKMgr.GetInstance().gaManager.StageEnterDay(stageId);
				EventDispatcher.SendEvent("ShowLevelEP");
				int srvEp = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
				EventDispatcher.SendEvent("UserInforWidget_ShowEPAni", srvEp, ep);
				FrameWork.Singleton<PageManager>.Instance.blackMask.transform.SetAsLastSibling();
				FrameWork.Singleton<PageManager>.Instance.blackMask.gameObject.SetActive(true);
				Color color = FrameWork.Singleton<PageManager>.Instance.blackMask.color;
				color.a = 1f;
				FrameWork.Singleton<PageManager>.Instance.blackMask.DOColor(color, 1f).OnComplete(delegate
				{
					EventDispatcher.SendEvent("RewardModel_RefreshRewardLevel");
					FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
					StageLevel byId2 = DAO<StageLevel>.GetById(stageId);
					if (byId2 != null)
					{
						if (FrameWork.Singleton<StageManager>.Instance.IsNewChapterUnLocked() && !FrameWork.Singleton<StageManager>.Instance.IsNewestChapterStoryStartShowed())
						{
							if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
							{
								int newestChapterUnLocked = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
								if (FrameWork.Singleton<StageManager>.Instance.GetFirstStageLevelIdOfChapter(newestChapterUnLocked) == stageId && newestChapterUnLocked < 3)
								{
									FrameWork.Singleton<PageManager>.Instance.GoScene(byId2.scene_name);
								}
								else
								{
									FrameWork.Singleton<PageManager>.Instance.GoScene(byId2.scene_name);
								}
								return;
							}
						}
						FrameWork.Singleton<PageManager>.Instance.GoScene(byId2.scene_name);
					}
				});
			}, delegate
			{
			}, delegate
			{
			});
		}
	}

	/// <summary>
	/// Picks the level sent by the level list. stage_no and is_elite are copied into the selection,
	/// with is_elite cast to LevelType.
	/// </summary>
	private object[] SurvivalOnLevelSelected(bool hasCallback, object[] options)
	{
		_stageLevel = (StageLevel)options[0];
		_stageSelected.lIndex = _stageLevel.stage_no;
		_stageSelected.lType = (LevelType)_stageLevel.is_elite;
		return null;
	}

	private object[] ClosePageFunction(bool hasCallback, object[] options)
	{
		EventDispatcher.SendEvent("StageCloseBtn", 1);
		EventDispatcher.SendEvent("CloseStageWeaponBtn");
		return null;
	}

	/// <summary>
	/// Also sets PropIsMove, which nothing else in this class reads. Unlike ClosePageFunction, it
	/// sends "StageCloseBtn" with no argument.
	/// </summary>
	public void StageBtn()
	{
		PropIsMove = true;
		EventDispatcher.SendEvent("StageCloseBtn");
		EventDispatcher.SendEvent("CloseStageWeaponBtn");
	}

	public void LeftBtn()
	{
	}

	public void RightBtn()
	{
		StageBtn();
	}

	public void OnEnterPropPage()
	{
		FrameWork.Singleton<PageManager>.Instance.GoPage("PropPage");
	}

	public void OnEnterWeaponPage()
	{
		FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponSystemPage");
	}

	public void ShopPage()
	{
		FrameWork.Singleton<PageManager>.Instance.PopPage("StorePageLS", 0);
	}

	public void ShopJewelPage()
	{
		FrameWork.Singleton<PageManager>.Instance.PopPage("StorePageLS", 1);
	}

	/// <summary>
	/// Shows the main line panel. The other panels are hidden and moved instantly to x 1260. With
	/// IsNeedAni set, this panel slides from 1260 to ModelPos over StageMoveSpeed seconds;
	/// otherwise it snaps there. IsZhuXian becomes 1 only when that move finishes.
	/// </summary>
	public void ClickThread(bool IsNeedAni = true)
	{
		EnterModel = 0;
		Rm.SetGreen();
		ShangJinObj.SetActive(false);
		ShangJinObj.transform.DOLocalMoveX(1260f, 0f);
		BlackList.SetActive(false);
		BlackList.transform.DOLocalMoveX(1260f, 0f);
		taskLevelInfo.gameObject.SetActive(false);
		taskLevelInfo.transform.DOLocalMoveX(1260f, 0f);
		ZhuXianObj.SetActive(true);
		if (IsNeedAni)
		{
			ZhuXianObj.transform.DOLocalMoveX(1260f, 0f).OnComplete(delegate
			{
				ZhuXianObj.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed).OnComplete(delegate
				{
					IsZhuXian = 1;
				});
			});
		}
		else
		{
			ZhuXianObj.transform.DOLocalMoveX(ModelPos.localPosition.x, 0f).OnComplete(delegate
			{
				IsZhuXian = 1;
			});
		}
		StageLevel lastUnLockedStageLevelOfChapter = FrameWork.Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(_stageSelected.cIndex, _stageSelected.cType);
		StageSelect stageSelect = StageSelect.Default;
		// A selection of chapter 1, level 1 is replaced with the last unlocked level of its
		// chapter. The new StageSelect starts from StageSelect.Default, so its other fields come
		// from Default.
		if (_stageSelected.cIndex == 1 && _stageSelected.lIndex == 1)
		{
			stageSelect.lIndex = lastUnLockedStageLevelOfChapter.stage_no;
			stageSelect.cIndex = lastUnLockedStageLevelOfChapter.chapter_id;
			_stageSelected = stageSelect;
		}
		else
		{
			stageSelect = _stageSelected;
		}
		_stageLevel = FrameWork.Singleton<StageManager>.Instance.GetStageLevelWithStageSelect(_stageSelected);
		EventDispatcher.SendEvent("ChapterChanged", stageSelect);
		EventDispatcher.SendEvent(UIEventKeyDef.UI_MSClicked_ClickChanged, 0);
		EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterChanged, stageSelect);
	}

	/// <summary>
	/// Shows the reward panel unless it is already the current one. IsZhuXian changes to 2 only
	/// after the slide, so a second click during the tween runs the method again.
	/// </summary>
	public void ClickRewardModel()
	{
		if (IsZhuXian != 2)
		{
			EnterModel = 1;
			ZhuXianObj.SetActive(false);
			ZhuXianObj.transform.DOLocalMoveX(1260f, 0f);
			BlackList.SetActive(false);
			BlackList.transform.DOLocalMoveX(1260f, 0f);
			taskLevelInfo.gameObject.SetActive(false);
			taskLevelInfo.transform.DOLocalMoveX(1260f, 0f);
			ShangJinObj.SetActive(true);
			ShangJinObj.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed).OnComplete(delegate
			{
				IsZhuXian = 2;
			});
			StageSelect value = StageSelect.Default;
			EventDispatcher.SendEvent("RewardModel_ClickReward", value);
			EventDispatcher.SendEvent(UIEventKeyDef.UI_MSClicked_ClickChanged, 1);
		}
	}

	public void ClickDoubleLevelInfo()
	{
	}

	/// <summary>
	/// Shows the blacklist panel and sets IsZhuXian at once. It saves "FirstClickBlackList" and the
	/// id of the last blacklist stage for the chapter of the last active controller (chapter 1 if
	/// none is active) before blacklistmodel redraws.
	/// </summary>
	public void ClickBlackListModel()
	{
		if (IsZhuXian != 3)
		{
			EnterModel = 2;
			PlayerPrefs.SetInt("FirstClickBlackList", 1);
			ZhuXianObj.SetActive(false);
			ZhuXianObj.transform.DOLocalMoveX(1260f, 0f);
			ShangJinObj.SetActive(false);
			ShangJinObj.transform.DOLocalMoveX(1260f, 0f);
			taskLevelInfo.gameObject.SetActive(false);
			taskLevelInfo.transform.DOLocalMoveX(1260f, 0f);
			BlackList.SetActive(true);
			BlackList.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed);
			IsZhuXian = 3;
			int cIndex = 1;
			for (int i = 0; i < SMSC.Count; i++)
			{
				if (SMSC[i].gameObject.activeSelf)
				{
					cIndex = SMSC[i].chaper;
				}
			}
			StageLevel lastBlackListStage = FrameWork.Singleton<StageManager>.Instance.GetLastBlackListStage(cIndex);
			PlayerPrefs.SetInt("BlackListLevelID", lastBlackListStage.id);
			blacklistmodel.RefushUI();
			EventDispatcher.SendEvent(UIEventKeyDef.UI_MSClicked_ClickChanged, 2);
		}
	}

	/// <summary>
	/// Shows the daily task panel. EnterModel is set back to 0, the same as for the main line.
	/// </summary>
	public void ClickDaliyTaskModel()
	{
		if (IsZhuXian != 4)
		{
			EnterModel = 0;
			Rm.SetGreen();
			ShangJinObj.SetActive(false);
			ShangJinObj.transform.DOLocalMoveX(1260f, 0f);
			BlackList.SetActive(false);
			BlackList.transform.DOLocalMoveX(1260f, 0f);
			IsZhuXian = 4;
			ZhuXianObj.SetActive(false);
			ZhuXianObj.transform.DOLocalMoveX(1260f, 0f);
			taskLevelInfo.gameObject.SetActive(true);
			taskLevelInfo.transform.DOLocalMoveX(ModelPos.localPosition.x, StageMoveSpeed);
			StageLevel lastUnLockedStageLevelOfChapter = FrameWork.Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(_stageSelected.cIndex, _stageSelected.cType);
			StageSelect stageSelect = StageSelect.Default;
			if (_stageSelected.cIndex == 1 && _stageSelected.lIndex == 1)
			{
				stageSelect.lIndex = lastUnLockedStageLevelOfChapter.stage_no;
				stageSelect.cIndex = lastUnLockedStageLevelOfChapter.chapter_id;
				_stageSelected = stageSelect;
			}
			else
			{
				stageSelect = _stageSelected;
			}
			_stageLevel = FrameWork.Singleton<StageManager>.Instance.GetStageLevelWithStageSelect(_stageSelected);
			List<StageLevel> allTargetRangeListNum = FrameWork.Singleton<StageManager>.Instance.GetAllTargetRangeListNum(_stageLevel.chapter_id);
			// Random.Range with int arguments excludes the upper bound, so 4 target-range levels
			// give an index from 0 to 3.
			var num = UnityEngine.Random.Range(0, allTargetRangeListNum.Count);
			taskLevelInfo.ReafashUI(allTargetRangeListNum[num]);
			_stageLevel = allTargetRangeListNum[num];
			// The randomly picked level becomes the sub-level that EnterBattle will start, even
			// though _stageSelected still points at the main line stage.
			FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(_stageLevel.id);
			if (_stageSelected.cIndex == 1 && _stageSelected.lIndex == 1)
			{
				stageSelect.lIndex = lastUnLockedStageLevelOfChapter.stage_no;
				stageSelect.cIndex = lastUnLockedStageLevelOfChapter.chapter_id;
				_stageSelected = stageSelect;
			}
			else
			{
				stageSelect = _stageSelected;
			}
			EventDispatcher.SendEvent("ChapterChanged", stageSelect);
			EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterChanged, stageSelect);
		}
	}

	private object[] ClickDaliyTaskEvent(bool b, params object[] obj)
	{
		ClickDaliyTaskModel();
		return null;
	}

	/// <summary>
	/// Applies an optional StageSelect and then shows the main line panel without the slide
	/// animation.
	/// </summary>
	private object[] ZhuXianChanged(bool hasCallback, object[] options)
	{
		if (options.Length == 1)
		{
			_stageSelected = (StageSelect)options[0];
		}
		ClickThread(IsNeedAni: false);
		return null;
	}

	public void GoDaily()
	{
		FrameWork.Singleton<PageManager>.Instance.GoPage("MissionPage");
	}

	public void CloseJiaoxue()
	{
		jiaoxue.SetActive(false);
	}

	/// <summary>
	/// Turns the parent of gameObjects[0] on or off from the bool in obj[0].
	/// </summary>
	private object[] CloseDown(bool bl, params object[] obj)
	{
		gameObjects[0].transform.parent.gameObject.SetActive((bool)obj[0]);
		return null;
	}

	private void Mask()
	{
		_mask.SetActive(false);
	}
}
