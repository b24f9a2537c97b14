/*
 * Shows the details of the stage level picked on the stage select screen: name, description, gold
 * reward, stage number out of the chapter's highest, required fire, energy icons and the arrows
 * that step between levels. Every entry point (Init, Refresh and the dispatcher handlers) first
 * stores a StageSelect in _stageSelected. RefreshData then resolves it through StageManager into
 * _stage, _stageLevel and _levelResultList, and RefreshUI writes those into the labels. When the
 * chapter held by Sac is past the newest unlocked chapter, flushUI masks the panel instead.
 * OnlevelChangedAdd and OnlevelChangedSub move the selection one level forward or back across
 * chapter borders and broadcast it.
 */
using UnityEngine;
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;
/// <summary>
/// 关卡信息. 注意是点击对应的关卡后将更新的信息
/// 如：
///     等级
///     等级描述
/// </summary>
public class LevelInfoWidget : WidgetBase
{
	[SerializeField] private Button _left_btn = null;
	[SerializeField] private Button _right_btn = null;
    [Header("----- Level Base Info -----")]
    public Label levelRward;
    public Label levelDesc;
    public Label levelName;
    public Text PrimayCurPowerTip;

    [Header("----- Level Awards -----")]
    private Stage _stage;
	public StageLevel _stageLevel;
    private List<LevelResult> _levelResultList = new List<LevelResult>();

    /// <summary>
    /// The selection that every refresh resolves from; handlers overwrite it, or some of its
    /// fields, before reloading.
    /// </summary>
    public StageSelect _stageSelected = StageSelect.Default;


     #region UnityEvent

    private bool IsAnimator = true;
    /// <summary>
    /// Handlers are registered only while the widget is enabled, so selection changes broadcast
    /// while it is hidden are not seen until Init or Refresh runs again.
    /// </summary>
    void OnEnable()
    {
		AttachEvent();
        IsAnimator = true;
		EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_Lock, SetLock);
    }

    private object[] UnLock(bool hasCallBack, object[] options)
    {
    	return null;
    }
    private object[] SetLock(bool hasCallBack, object[] options)
    {
        return null;
    }
    void OnDisable()
    {
 		DetachEvent();
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_Lock, SetLock);
   }

    void OnDestroy()
    {
        DetachEvent();
    }
    #endregion
    /// <summary>
    /// options[0] must be a StageSelect or the cast throws; data is loaded before the redraw
    /// because RefreshUI reads only the fields RefreshData fills.
    /// </summary>
    public override void Init(params object[] options)
    {
        _stageSelected = (StageSelect) options[0];
        RefreshData();
        RefreshUI();
    }
    void CheckBtnShow()
    {
        // The left arrow hides on the chapter's first level (lIndex 1); the right arrow shows only
        // once the current level is won and its stage_no differs from the chapter's highest stage
        // number, so a level not yet won cannot be stepped past.
        _left_btn.gameObject.SetActive( _stageSelected.lIndex != 1 );
        bool isWin = StageManager.Instance.IsStageLevelWin(_stageLevel.id);
        int maxStage = StageManager.Instance.GetMaxStageNumOfChapter(_stageSelected.cIndex);
        bool notInMaxStage = maxStage != _stageLevel.stage_no;
        _right_btn.gameObject.SetActive( isWin && notInMaxStage );
    }
    void RefreshData()
    {
		// With no level for the selection the method returns before touching any field, so _stage
		// and _stageLevel keep the previous selection's values, or stay null before the first
		// success.
		if (StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected) == null) return;
		_stage = StageManager.Instance.GetStageWithStageSelect(_stageSelected);
		_stageLevel = StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected);
        // Loads every LevelResult row and keeps those whose level_id equals the selected level's
        // id; an empty list is a valid result.
        _levelResultList = DAO<LevelResult>.GetAllInfos("LevelResult")
            .FindAll(p => p.level_id == _stageLevel.id);

    }
    /// <summary>
    /// Returns null when stageResultDict has no entry for the selected level, so callers must
    /// check; _stageLevel must already have been set by RefreshData.
    /// </summary>
    List<int> GetHistoryResult()
    {
        StageResult result;
		StageManager.Instance.stageResultDict.TryGetValue(_stageLevel.id, out result);
        if (result != null)
        {
            return result.GetHistoryResult();
        }
        return null;
    }

    public override void Refresh(params object[] options)
    {
        RefreshData();
        RefreshUI();
    }

    void RefreshUI()
    {
        // Runs before the null checks, so the part upgrade button is refreshed even when no level
        // data has been loaded.
        ReafashPart();
        if (_stage == null ||
            _stageLevel == null ||
            _levelResultList == null) return;
        // A chapter past the newest unlocked one is handled by flushUI, which the chapter handlers
        // call in that case; here the method just stops and leaves the labels as they were.
        if( Sac.chaper > StageManager.Instance.GetNewestChapterUnLocked() ) return;
        CheckBtnShow();
        levelDesc.Text = Localization.Instance.GetText(_stage.desc);
        levelName.Text = Localization.Instance.GetText(_stage.name);
        levelRward.Text = _stageLevel.gold_base.ToString();
        int passTimes =  StageManager.Instance.GetPassTimes(_stageLevel.id);
        int remiandTimes = _stageLevel.times - passTimes % 100;
        int power = (int)UserRoleManager.Instance.userRoleInfo.roleAttr.battlePower;
        int fire =UserRoleManager.Instance.userRoleInfo.GetRoleFire();
		string powercolor = power < _stageLevel.power ? "red":"#00FF80FF";
		string firecolor = fire <_stageLevel.fire ? "red":"#6DBD43FF";
		// Shows the stage position as the current stage_no against the chapter's highest stage
		// number, for example 3 and 10.
		Curtext.text = _stageLevel.stage_no.ToString();
		Maxtext.text =StageManager.Instance.GetMaxStageNumOfChapter(_stageSelected.cIndex).ToString();
		CurPower.text = _stageLevel.fire.ToString(); 

		// The primary weapon's power is compared with the level's required fire: below it, the
		// number turns red and Icon is shown; otherwise the number is green and Icon is hidden.
		// With no weapon data, both keep their previous state.
		WeaponData _weapondata = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
		if (_weapondata != null)
		{
			if(_weapondata.power.Value < _stageLevel.fire)
			{
				CurPower.color = Color.red;
				Icon.SetActive(true);
			}
			else
			{
				Icon.SetActive(false);
				CurPower.color = Color.green;
			}
		}

        // A level already won pays the repeat rate: gold_base 150 with rate 0.5 gives 75, and the
        // int cast truncates, so a rate of 0.3 gives 45.
        if(StageManager.Instance.IsStageLevelWin(_stageLevel.id))
        {
            float award = StaticValueManager.Instance.GetStaticValue(StaticType.RepeatPassLevelAwardRate);
            AwardMoney.text = ((int)(_stageLevel.gold_base * award)).ToString();
        }
        else
        {
            AwardMoney.text = _stageLevel.gold_base.ToString();
        }
        // Enables the first _stageLevel.ep icons and disables the rest: ep 3 with five icons
        // lights icons 0 to 2, ep at or above Ep.Length lights all of them, and ep of zero or less
        // lights none.
        for (int i =0 ;i < Ep.Length; i++)
        {
            if( i < _stageLevel.ep )
            {
                Ep[i].enabled = true;
            }
            else
            {
                Ep[i].enabled = false;
            }
        }
		_EPnum.text = " " + _stageLevel.ep;
    }
	private int _CurId;
	public GameObject Needpower;
	public Text CurPower;
	public Text AwardMoney;
	public Image[] Ep;
	public Text Curtext;
	public Text Maxtext;
	public Image _Icon;
	public Text _EPnum;
	/// <summary>
	/// Tag 1 opens the upgrade page for the primary weapon and tag 2 for the secondary, passing the
	/// id followed by null and false; any other tag does nothing.
	/// </summary>
	public void OnUpGradePage(int tag)
	{
		switch (tag)
		{
			case 1:
			_CurId = UserRoleManager.Instance.userRoleInfo.srvData.primary;
			PageManager.Instance.GoPage("WeaponUpgradePage", new object[] { _CurId, null, false });
				break;
			case 2:
			_CurId = UserRoleManager.Instance.userRoleInfo.srvData.secondary;
			PageManager.Instance.GoPage("WeaponUpgradePage", new object[] { _CurId, null, false });
				break;
		}
	}
    #region Event Handler
    /// <summary>
    /// Must stay paired with DetachEvent through the same handler references; OnDisable and
    /// OnDestroy both call DetachEvent.
    /// </summary>
    void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterChanged, OnChapterChanged);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChapterTypeChanged);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_LevelSelected, OnLevelSelected);
        EventDispatcher.RegEvent("ChapterChanged", ChapterChanged);
        EventDispatcher.RegEvent("WeaponEquipChangeStageInfo", WeaponEquipChangeStageInfo);
    }
    

    void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterChanged, OnChapterChanged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChapterTypeChanged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_LevelSelected, OnLevelSelected);
        EventDispatcher.UnRegEvent("ChapterChanged", ChapterChanged);
        EventDispatcher.UnRegEvent("WeaponEquipChangeStageInfo", WeaponEquipChangeStageInfo);
    }
    /// <summary>
    /// Handles the string-keyed chapter event that OnlevelChangedAdd and OnlevelChangedSub
    /// broadcast, and this widget is itself registered for it while enabled. A chapter past the
    /// newest unlocked one gets the masked placeholder view; otherwise the data is reloaded and
    /// redrawn.
    /// </summary>
    private object[] ChapterChanged(bool hasCallback, object[] options)
    {
		_stageSelected = (StageSelect) options[0];
		RefreshData();
        if(Sac.chaper > StageManager.Instance.GetNewestChapterUnLocked())
        {
            flushUI();
        }
        else
        {
		RefreshData();
		RefreshUI();
        if (StageManager.Instance.IsStageLevelWin(200102))
		{

		}
		}
        return null;
    }
    /// <summary>
    /// Both typed chapter events replace the whole selection and redraw without the locked-chapter
    /// check that ChapterChanged makes.
    /// </summary>
    private object[] OnChapterChanged(bool hasCallback, object[] options)
    {
        
		_stageSelected = (StageSelect) options[0];
        RefreshData();
        RefreshUI();
        return null;
    }
    private object[] OnChapterTypeChanged(bool hasCallback, object[] options)
    {
		_stageSelected = (StageSelect) options[0];
        RefreshData();
        RefreshUI();
        return null;
    }
    private object[] OnLevelSelected(bool hasCallback, object[] options)
    {
        // This local _stageLevel hides the field; only its stage_no and is_elite are copied into
        // the selection, and RefreshData then reloads the field from that selection.
        StageLevel _stageLevel = (StageLevel)options[0];
        _stageSelected.lIndex = _stageLevel.stage_no;
        _stageSelected.lType = (LevelType)_stageLevel.is_elite;
        RefreshData();
        RefreshUI();
        return null;
    }
    private object[] WeaponEquipChangeStageInfo(bool hasCallback, object[] options)
    {
        // Only a payload with exactly one element replaces the selection; any other length keeps
        // the current selection and just redraws.
        if(options.Length == 1)
        {
            _stageSelected = (StageSelect)options[0];
        }
        if(Sac.chaper > StageManager.Instance.GetNewestChapterUnLocked())
        {
            flushUI();
        }
        else
        {
        RefreshData();
        RefreshUI();
        if (StageManager.Instance.IsStageLevelWin(200102))
		{

		}
		}
        return null;
    }

    public StageAniCtrl Sac;
	public Button StartBtn;
    public Button GoPart;
    public Text LeveupPartNum;
	public List<Sprite> LockSp = new List<Sprite>();
	public Image LockImage;
	public GameObject NoLock;
    public GameObject Lock;
    public GameObject Icon;
    public Button DownLoad;
    public Slider DownLodingSlider;
    public Text CurrentDownLodingNum;
    public Material hui;
    /// <summary>
    /// Masks the panel for a chapter not yet unlocked. It sends the lock event with true and picks
    /// the background from LockSp whose name is "UI_xuanguanBG" followed by Sac's chapter number,
    /// which gives a null sprite when none matches. It replaces the numbers and reward with
    /// question marks, clears the energy icons and hides both arrows.
    /// </summary>
    public void flushUI()
	{

				EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UiLock, new object[] { true });
				LockImage.sprite = LockSp.Find(p => p.name == "UI_xuanguanBG" + Sac.chaper.ToString());
				Curtext.text = "????";
				Maxtext.text = "????";
				Needpower.SetActive(false);
				_EPnum.text = string.Empty;
				AwardMoney.text = "????";
				for (int i = 0; i < Ep.Length; i++)
				{
				Ep[i].enabled = false;
				}
					levelDesc.Text = "敬请期待下一章";
					levelName.Text = "第X章";

        _left_btn.gameObject.SetActive( false);
        _right_btn.gameObject.SetActive( false);

    }

    public void OnBattleClick()
    {
    }

    #endregion
    
    
    /// <summary>
    /// Starts from the loaded _stageLevel rather than the stored selection, so RefreshData must
    /// have succeeded first.
    /// </summary>
    public void OnlevelChangedAdd()
    {
        _stageSelected.cIndex = _stageLevel.chapter_id;
        _stageSelected.lIndex = _stageLevel.stage_no;
        // count is the number of level-1 stages in the current chapter; the wrap below treats it
        // as the chapter's last stage number.
        List<StageLevel> list = DAO<StageLevel>.GetInfosWithSql(string.Format("select * from StageLevel where chapter_id={0} and level=1", _stageSelected.cIndex));
        int count = list.Count;
        int chapter = _stageSelected.cIndex;
        if (_stageSelected.lIndex == count)
        {
            _stageSelected.cIndex += 1;
        }
        // With count 10, stage 4 gives 4 + 1 - 0 = 5, while stage 10 has already moved cIndex to
        // the next chapter and gives 10 + 1 - 10 = 1.
        int lastIndex = _stageSelected.lIndex + 1 - (_stageSelected.lIndex / count) * count;
        StageLevel lvl = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id = {0} and stage_no = {1} and level = 1 order by id", _stageSelected.cIndex, lastIndex));
        // Selection, broadcast and redraw happen only when the target row exists, which is not the
        // case past the last chapter; the two weight events below are sent either way, with lvl
        // possibly null.
        if (lvl != null)
        {
            _stageSelected.cIndex = lvl.chapter_id;
            _stageSelected.lIndex = lvl.stage_no;
            int chapters = _stageSelected.cIndex;
            EventDispatcher.SendEvent("SurvivalModePage_StageSelectChange", new object[] { _stageSelected });
            EventDispatcher.SendEvent("ChapterChanged", new object[] { _stageSelected });
            RefreshUI();
        }
        EventDispatcher.SendEvent("ChangeWeightInfo");
        EventDispatcher.SendEvent("StageFlushWeight", new object[] { lvl });
    }
    /// <summary>
    /// Steps back one level; on stage 1 it moves to the previous chapter and takes count from that
    /// chapter's stages when it has any.
    /// </summary>
    public void OnlevelChangedSub()
    {
        _stageSelected.cIndex = _stageLevel.chapter_id;
        _stageSelected.lIndex = _stageLevel.stage_no;
        List<StageLevel> list = DAO<StageLevel>.GetInfosWithSql(string.Format("select * from StageLevel where chapter_id={0} and level=1", _stageSelected.cIndex));
        int chapter = _stageSelected.cIndex;
        if (_stageSelected.lIndex == 1)
        {
            _stageSelected.cIndex -= 1;
            List<StageLevel> prevList = DAO<StageLevel>.GetInfosWithSqlPrepare("select * from StageLevel where chapter_id=? and level=1", _stageSelected.cIndex);
            if (prevList.Count > 0)
            {
                list = prevList;
            }
        }
        // count comes from the previous chapter when wrapping, otherwise from the current
        // chapter.
        int count = list.Count;
        // With count 8 in the previous chapter, stage 1 gives 0 - 0 = 0, which becomes 8, the
        // previous chapter's last stage; stage 5 with count 10 gives 4.
        int lastIndex = _stageSelected.lIndex - 1 - (_stageSelected.lIndex - 1) / count * count;
        if (lastIndex == 0)
        {
            lastIndex = count;
        }
        StageLevel lvl = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id = {0} and stage_no = {1} and level = 1 order by id", _stageSelected.cIndex, lastIndex));
        if (lvl != null)
        {
            _stageSelected.lIndex = lvl.stage_no;
            _stageSelected.cIndex = lvl.chapter_id;
            int chapters = _stageSelected.cIndex;
            EventDispatcher.SendEvent("SurvivalModePage_StageSelectChange", new object[] { _stageSelected });
            // This payload carries a second element, 0, unlike the forward step; the
            // ChapterChanged handler reads only options[0].
            EventDispatcher.SendEvent("ChapterChanged", new object[] { _stageSelected,0});
            RefreshUI();
        }
        EventDispatcher.SendEvent("ChangeWeightInfo");
        EventDispatcher.SendEvent("StageFlushWeight", new object[] { lvl });
    }

    /// <summary>
    /// Shows the part upgrade button with the IsHaveLevelUp count when it is above zero. The
    /// listener is replaced on each call so repeated refreshes do not stack clicks, and the weapon
    /// id is captured at refresh time, not at click time.
    /// </summary>
    public void ReafashPart()
    {
        if (WeaponPartUpgradeManager.Instance.IsHaveLevelUp > 0)
        {
            GoPart.gameObject.SetActive(true);
            LeveupPartNum.text = WeaponPartUpgradeManager.Instance.IsHaveLevelUp.ToString();
        }
        else
        {
            GoPart.gameObject.SetActive(false);
        }
        int id = WeaponPartUpgradeManager.Instance.GetLeveupWeaponId();
        GoPart.onClick.RemoveAllListeners();
        GoPart.onClick.AddListener(() => {
            PageManager.Instance.GoPage("Weaponpartinfopage", new object[] { id, null });
        });
    }
}
