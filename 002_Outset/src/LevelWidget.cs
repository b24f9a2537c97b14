/*
 * One level entry in the level list. Init stores the StageLevel row and selected flag, then
 * RefreshData loads the matching Stage row and lock state. RefreshUI draws the selection,
 * highlight, stars, lock conditions and, once, the number, name and icon. CancleSelected and
 * LevelBtnClicked change the flag and redraw.
 */
using System;
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class LevelWidget : WidgetBase
{
    public LevelType WidgetType;

    public Text levelNum;
    public Text levelName;
    public GameObject selectedLightFrame;
    public GameObject selectedSign;
    public Image levelIcon;
    public Image lockIcon;

    public Image[] starIcons;
    public Sprite starNormal;
    public Sprite starLight;

    public Label condLabel1;
    public Label condLabel2;

    public GameObject _highLight;

    #region Field

    private bool _isSelected;
    private bool _isLocked;

    private Stage _stage;
    private StageLevel _stageLevel;
    /// <summary>
    /// _lv and _star are filled as out values of IsStageLevelLocked. When the level is locked,
    /// RefreshUI shows each one in its condition label only if it is nonzero.
    /// </summary>
    private int _lv;
    private int _star;

    public bool Selected
    {
        get { return _isSelected; }
    }

    /// <summary>
    /// Number, name and icon are written on the first RefreshUI that has a Stage row. Later calls
    /// skip them.
    /// </summary>
    private bool _isFirstInitUI = true;

    #endregion

    #region UnityApi

    #endregion

    #region Api

    public override void Init(params object[] options)
    {
        _stageLevel = (StageLevel)options[0];
        _isSelected = (bool) options[1];

        RefreshData();
        RefreshUI();
    }

    public void CancleSelected()
    {
        _isSelected = false;
        RefreshUI();
    }

    #endregion

    private void RefreshData()
    {
        _stage =
            DAO<Stage>.GetInfoWithSql(
                string.Format("select * from Stage where chapter_id={0} and no={1} and is_elite={2}", _stageLevel.chapter_id, _stageLevel.stage_no, _stageLevel.is_elite));
        // A missing Stage row is only logged here; RefreshUI then leaves the number, name and
        // icon unset.
        if (_stage == null)
            Debug.Log(string.Format("ChapterId={0} Type={1} stageNo={2} stageElite={3}", _stageLevel.chapter_id, _stageLevel.level, _stageLevel.stage_no, _stageLevel.is_elite));
        // Lock state and both condition values are read once per Init. Selection changes redraw
        // without refreshing them.
        _isLocked = StageManager.Instance.IsStageLevelLocked(_stageLevel.id, out _lv, out _star);
        
    }

    /// <summary>
    /// Only marks this widget as selected, and repeated clicks do nothing. Deselecting the previous
    /// widget happens through CancleSelected.
    /// </summary>
    public void LevelBtnClicked()
    {
        if (!_isSelected)
        {
            _isSelected = true;
            RefreshUI();
        }
    }

    private void RefreshUI()
    {
        selectedLightFrame.SetActive(_isSelected);
        selectedSign.SetActive(_isSelected);

        // The highlight shows only for a level flagged by Booter that is not selected. A null
        // _highLight is skipped.
        if (Booter.IsHighlightLv(_stageLevel.id) && !_isSelected && _highLight != null)
        {
            _highLight.SetActive(true);
        }
        else if (_highLight != null)
        {
            _highLight.SetActive(false);
        }

        // Lit stars equal the number of history entries equal to 1. For example, [1, 0, 1] lights
        // two icons and leaves the rest normal, and a null history lights none.
        var vs = StageManager.Instance.GetHistoryResultByStageLevelId(_stageLevel.id);
        int c = 0;
        if (vs != null)
        {
            for (int i = 0; i < vs.Count; i++)
            {
                if (vs[i] == 1)
                {
                    c++;
                }
            }
        }

        for (int i = 0; i < starIcons.Length; i++)
        {
            if (i < c)
            {
                starIcons[i].overrideSprite = starLight;
            }
            else
            {
                starIcons[i].overrideSprite = starNormal;
            }
        }
        lockIcon.gameObject.SetActive(_isLocked);

        // When locked with both values zero, or when unlocked, the condition labels are left as
        // they were.
        if (_isLocked)
        {
            if (_lv != 0 || _star != 0)
            {
                condLabel1.Text = string.Format(Localization.Instance.GetText("stage011"), _lv);
                condLabel2.Text = string.Format(Localization.Instance.GetText("stage012"), _star);
                condLabel1.gameObject.SetActive(_lv != 0);
                condLabel2.gameObject.SetActive(_star != 0);
            }
        }

        if (_isFirstInitUI && _stage != null)
        {
            _isFirstInitUI = false;
            levelNum.text = _stage.chapter_id + " - " + _stage.no;
            levelName.text = Localization.Instance.GetText(_stage.name);
            levelIcon.overrideSprite = StageManager.Instance.GetStageMapWithIconName(_stage.icon);
        }
    }



}
