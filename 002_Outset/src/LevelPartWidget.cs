/*
 * Runs one level tile in a chapter's level list. It loads the Stage row for the given stage level,
 * then paints the star count, number, name and icon. It also swaps the icon material and the
 * overlay between the selected and unselected looks. Init must run first: it stores the stage
 * level and the selection flag that RefreshData and RefreshUI read, broadcasts the level as
 * selected and sets the chapter progress bar. Later, clicks and CancleSelected only flip the flag
 * and repaint.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Outset;
using System;
using DG.Tweening;

public class LevelPartWidget : WidgetBase
{
    /// <summary>
    /// 选中材质：圆不旋转
    /// </summary>
    public Material SelectedMaterial;
    /// <summary>
    /// 非选中材质：旋转
    /// </summary>
    public Material NoSelectMaterial;


    public LevelType WidgetType;

    //=======================================
    // 关卡 UI
    //=======================================
    public Text levelNum;
    public Text levelName;
    public GameObject selectedLightFrame;
    public GameObject selectedSign;
    public Image levelIcon;
    public Image lockIcon;

    public Image[] starIcons;
    public Image BossFlag;

    public Sprite starNormal;
    public Sprite starLight;
    public Label condLabel1;
    public Label condLabel2;
    public GameObject _Surface;
    public ProgressBar _TaskProgress;

    //========================================
    // 数据
    bool _isSelected;
    bool _isLocked;

    Stage _stage;
    StageLevel _stageLevel;

    // 锁关信息
    int _lv;
    int _star;

    List<Props> _awardInfos = new List<Props>();

    public bool Selected
    {
        get { return _isSelected; }
    }

    /// <summary>
    /// Expects options[0] to be the StageLevel and options[1] the initial selection flag. The
    /// selected event goes out before the Stage row is loaded, so listeners get the level even if
    /// that lookup fails.
    /// </summary>
    public override void Init(params object[] options)
    {
        _stageLevel = (StageLevel)options[0];
        _isSelected = (bool)options[1];
        //数据改变
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_LevelSelected, _stageLevel);
        RefreshData();
        RefreshUI();

        // Both counts are cast to float so the ratio is not cut to zero by integer division; for
        // example, 3 won stages out of 12 gives 0.25.
        float percent = (float)FrameWork.Singleton<StageManager>.Instance.GetWinnedStageCountInCurChpter(_stageLevel.chapter_id)/
            (float)FrameWork.Singleton<StageManager>.Instance.GetMaxStageNumOfChapter(_stageLevel.chapter_id);
        
        _TaskProgress.SetInitProgress(percent);
    }
    //=============================================
    // 点击关卡图标 SelectedLevelInfoPage
    //=============================================

    bool _isFirstInitUI = true;
    public void EnterLevelInfo()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_LevelSelected, _stageLevel);
    }

    // 设置数据
    void RefreshData()
    {
        _stage = DAO<Stage>.GetInfoWithSql(string.Format("select * from Stage where chapter_id={0} and no={1} and is_elite={2}",
            _stageLevel.chapter_id, _stageLevel.stage_no, _stageLevel.is_elite));
        // A missing row is only logged; RefreshUI then leaves the number, name and icon unset.
        if (_stage == null)
        {
            Debug.Log(string.Format("ChapterId={0} Type={1} stageNo={2} stageElite={3}", _stageLevel.chapter_id, 
                _stageLevel.level, _stageLevel.stage_no, _stageLevel.is_elite));
        }
        // Also fills _lv and _star through the out parameters, but RefreshUI hides the lock icon
        // whatever the locked result is.
        _isLocked = FrameWork.Singleton<StageManager>.Instance.IsStageLevelLocked(_stageLevel.id, out _lv, out _star);
        _awardInfos.Clear();
    }


    

    // 点击关卡按钮
    public void LevelBtnClicked()
    {
        //防止 UI_SLP_LevelSelected 事件 重复点击
        if (!_isSelected)
        {
            // Only an unselected tile reacts, so clicking the current tile again does nothing.
            _isSelected = true;


            RefreshUI();
            levelIcon.material = SelectedMaterial;
        }
    }
    /// <summary>
    /// Brings back the overlay and the rotating material; the stage text and icon are not reloaded.
    /// </summary>
    public void  CancleSelected()
    {
        _isSelected = false;
        RefreshUI();
    }
    /// <summary>
    /// Makes one bubble pass in place, swapping out-of-order neighbours. This carries the largest
    /// value to the end without a full sort: [3,2,1] becomes [2,1,3].
    /// </summary>
    public void RankList(List<int> arr)
    {
        int temp = 0;
        for (int i = 0; i < arr.Count - 1; i++)
        {
            if (arr[i] > arr[i + 1])
            {
                temp = arr[i + 1];
                arr[i + 1] = arr[i];
                arr[i] = temp;
            }
        }
    }

    void RefreshUI()
    {
        //休闲关不用有BOSS标志
        BossFlag.gameObject.SetActive(false);
        // 滤镜
        _Surface.SetActive(!_isSelected);
        
        //显示关卡星星
        List<int> historyResult = FrameWork.Singleton<StageManager>.Instance.GetHistoryResultByStageLevelId(_stageLevel.id);

        // Each history entry equal to 1 lights one star, counting from the left. [1,0,1] lights
        // two stars, and a null history leaves every star normal.
        int lightNum = 0;
        if (historyResult != null)
        {
            for (int i = 0; i < historyResult.Count; i++)
            {
                if (historyResult[i] == 1)
                {
                    lightNum++;
                }
            }
        }
        for (int i = 0; i < starIcons.Length; i++)
        {

            if (i < lightNum)
            {
                starIcons[i].overrideSprite = starLight;
            }
            else
            {
                starIcons[i].overrideSprite = starNormal;
            }
        }

        //显示锁
        lockIcon.gameObject.SetActive(false);

        // 第一次设置图标
        if (_isFirstInitUI && _stage != null)
        {
            // Number, name and icon are written once per widget, on the first refresh that has a
            // Stage row, so a later Init with another level keeps the old ones.
            _isFirstInitUI = false;
            levelNum.text = _stage.no.ToString();
            levelName.text = Localization.Instance.GetText(_stage.name);
            levelIcon.overrideSprite = FrameWork.Singleton<StageManager>.Instance.GetStageMapWithIconNameAtOutSet(_stage.icon);
        }
            // 滤镜
            if (!_isSelected)
            {
                //滤镜
                levelIcon.material = NoSelectMaterial;
            }
            else
            {
                levelIcon.material = SelectedMaterial;
            }
        BossFlag.gameObject.SetActive(false);


    }

}
