/*
 * Builds the scrolling list of level widgets for one chapter and difficulty type. Init and the
 * chapter and type change events replace _stageSelected, query the matching StageLevel rows and
 * rebuild every widget. The rebuild instantiates an elite or normal prefab per row, marks the row
 * matching the stored level as selected and scrolls it near the top. The level-selected event only
 * moves the stored selection. Handlers are registered while the object is enabled.
 */
using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class LevelScrollWidget : WidgetBase
{
    public Action<Stage> SelectLevelCb;
    public RectTransform ContentTrans;
    public GridLayoutGroup ContentGrid;

    private List<StageLevel> _stageLevelList;
    /// <summary>
    /// Keyed by StageLevel id. Add throws on a duplicate id, and OnLevelSelected throws if the
    /// chosen id is not in the current list.
    /// </summary>
    private Dictionary<int, LevelWidget> _levelWidgetDict = new Dictionary<int, LevelWidget>(); //id:widget
    private LevelWidget _curSelectedLevelWidget;
    private StageSelect _stageSelected = StageSelect.Default;

    #region UnityCb

    private void OnEnable()
    {
        AttachEvent();
    }

    private void OnDisable()
    {
        DetachEvent();
    }

    private void OnDestroy()
    {
        DetachEvent();
    }

    #endregion

    #region Api

    public override void Init(params object[] options)
    {
        // options[0] must be a StageSelect. cIndex and cType filter the query, and lIndex and
        // lType decide which row starts selected.
        _stageSelected = (StageSelect) options[0];
        RefreshData();
        RefreshUI();
    }

    #endregion

    #region Logic

    private void RefreshData()
    {
        // cType is cast to int and compared with the level column. Ordering by id fixes the widget
        // order.
        string sql = string.Format("select * from StageLevel where chapter_id = {0} and level = {1} order by id", _stageSelected.cIndex,
            (int) _stageSelected.cType);
        _stageLevelList = DAO<StageLevel>.GetInfosWithSql(sql);
    }

    private void RefreshUI()
    {
        // Old widgets are destroyed before building. An empty query returns here and leaves the
        // content size and scroll position as they were.
        foreach (KeyValuePair<int, LevelWidget> pair in _levelWidgetDict)
            GameObject.Destroy(pair.Value.gameObject);
        _levelWidgetDict.Clear();
        if (_stageLevelList.Count == 0)
            return;

        // Each row takes cell height plus spacing, for example 100 + 20 = 120.
        float itemLength = ContentGrid.cellSize.y + ContentGrid.spacing.y;
        float scrollRealReachLen = 0;
        for (int i = 0; i < _stageLevelList.Count; i++)
        {
            StageLevel stageLevel = _stageLevelList[i];
            // is_elite equal to 1 picks the special prefab, and any other value picks the normal
            // one.
            string prefabPath = stageLevel.is_elite == 1 ? Constant.UIWidgetsPath + "LevelSpecialWidget" : "Prefabs/UI/Widgets/LevelNormalWidget";
            UnityEngine.GameObject go = GameObject.Instantiate(ResManager.GetInstance().Load(prefabPath, false)) as UnityEngine.GameObject;
            go.name += "_" + stageLevel.id;
            UnityEngine.RectTransform tr = go.GetComponent<UnityEngine.RectTransform>();
            tr.SetParent(ContentTrans, false);
            LevelWidget stageItemWidget = tr.GetComponent<LevelWidget>();
            // A row is selected only when both stage_no and is_elite match. If no row matches, the
            // scroll offset stays 0.
            if (stageLevel.stage_no == _stageSelected.lIndex && stageLevel.is_elite == (int) _stageSelected.lType)
            {
                go.name += "_selected";
                stageItemWidget.Init(stageLevel, true);
                _curSelectedLevelWidget = stageItemWidget;
                // Scrolls so one row shows above the selection, clamped to the scrollable range.
                // With row 120, 10 rows, view 500 and i = 4: max(0, 360) = 360, then min(360, 1200
                // - 500) = 360. With i = 0 the offset is 0.
                scrollRealReachLen = Mathf.Min(Mathf.Max(0f, (i-1)*itemLength), itemLength*_stageLevelList.Count - ((RectTransform)transform).rect.height);
            }
            else
            {
                stageItemWidget.Init(stageLevel, false);
            }
            _levelWidgetDict.Add(stageLevel.id, stageItemWidget);
        }
        // Content height is row count times row length and width is unchanged. The offset computed
        // above is applied after the resize.
        ContentTrans.sizeDelta = new Vector2(ContentTrans.rect.width, itemLength * _stageLevelList.Count);
        ContentTrans.anchoredPosition = new Vector2(ContentTrans.anchoredPosition.x, scrollRealReachLen);
    }

    #endregion

    #region 事件处理

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterChanged, OnChapterChanged);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChapterTypeChanged);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_LevelSelected, OnLevelSelected);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterChanged, OnChapterChanged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChapterTypeChanged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_LevelSelected, OnLevelSelected);
    }

    /// <summary>
    /// Chapter and type changes are handled identically with a full requery and rebuild.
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

    /// <summary>
    /// Updates the tracking only. The new widget's own highlight is not set here, but the
    /// previously selected widget is told to drop its highlight.
    /// </summary>
    private object[] OnLevelSelected(bool hasCallback, object[] options)
    {
        StageLevel stageLevel = (StageLevel)options[0];
        int stageNo = stageLevel.stage_no;
        LevelType levelType = (LevelType) stageLevel.is_elite;
        // Picking the level that is already selected does nothing.
        if (_stageSelected.lIndex != stageNo || _stageSelected.lType != levelType)
        {
            if (_curSelectedLevelWidget != null)
                _curSelectedLevelWidget.CancleSelected();
            _stageSelected.lIndex = stageNo;
            _stageSelected.lType = levelType;
            _curSelectedLevelWidget = _levelWidgetDict[stageLevel.id];
        }
        return null;
    }

    #endregion
}
