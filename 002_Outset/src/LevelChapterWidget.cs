/*
 * Shows the chapter header of the level-select screen and animates switching from one chapter to
 * another. Init takes a StageSelect as its first option, stores its chapter index and type, and
 * passes it on to the child info and scroll widgets. A chapter-changing event starts a coroutine
 * that slides the panel out, swaps the displayed chapter, broadcasts completion, then slides the
 * panel back to the middle. _isChanging blocks new requests until that sequence ends. Dispatcher
 * events are attached only while the widget is enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Outset;

///界面 关卡选择和章节
public class LevelChapterWidget : WidgetBase
{
    public System.Action<int> ChangeCompleteCb;
    public Vector2 leftPosition;
    public Vector2 midPosition;
    public Vector2 rightPosition;
    public float enterDuration = 0.3f;
    public float exitDuration = 0.2f;

    [SerializeField]
    private Label _chapterNumLabel;
    [SerializeField]
    private Label _chapterNameLabel;
    [SerializeField]
    private Label _curChapterStarGotLabel;
    [SerializeField]
    private Label _totalStarGotLabel;
    [SerializeField]
    private Button _leftBtn;
    [SerializeField]
    private Button _rightBtn;

    [SerializeField]
    private LevelInfoWidget _levelInfoWidget;
    [SerializeField]
    private LevelScrollWidget _levelScrollWidget;

    private RectTransform _rectTrans;
    /// <summary>
    /// Stays 1 until Init supplies the selected chapter, and also serves as the Chapter table id
    /// looked up in RefreshUI.
    /// </summary>
    private int _curChapterIndex = 1; //当前
    private int _toChapterIndex; //目的
    /// <summary>
    /// Set from OnChangeChapter until PlayAnimation finishes; requests that arrive in between are
    /// dropped, not queued.
    /// </summary>
    private bool _isChanging;
    /// <summary>
    /// Seconds elapsed in the current animation phase, reset to zero by OnChangeChapter before the
    /// exit phase and by PlayAnimation before the enter phase.
    /// </summary>
    private float _elapse;
    private ChapterType _curChapterType = ChapterType.Normal;

    public LevelInfoWidget CurrLevelInfoWidget
    {
        get
        {
            return _levelInfoWidget;
        }
    }

    void Awake()
    {
        _rectTrans = gameObject.GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        AttachEvent();
    }

    void OnDisable()
    {
        DetachEvent();
    }

    void OnDestroy()
    {
        DetachEvent();
    }

    public override void Init(params object[] options)
    {
        StageSelect ss = (StageSelect)options[0];
        _curChapterIndex = ss.cIndex;
        _curChapterType = ss.cType;
        _levelInfoWidget.Init(ss);
        _levelScrollWidget.Init(ss);
        RefreshUI();
    }

    IEnumerator PlayAnimation()
    {

        Vector2 startPos;
        // Moving to a lower chapter slides the panel out to the right and back in from the left,
        // and a higher chapter does the reverse. An equal index never gets here because
        // OnChangeChapter filters it out.
        if (_toChapterIndex <= _curChapterIndex)
        {
            startPos = rightPosition;
        }
        else
        {
            startPos = leftPosition;
        }

        while (_elapse < exitDuration)
        {
            // Linear step from the middle toward the exit side. With exitDuration 0.2 and _elapse
            // 0.1, the panel sits halfway. The last frame stops short of the end, and the jump to
            // startPos2 below covers that gap.
            _rectTrans.anchoredPosition = midPosition + (startPos - midPosition) * _elapse / exitDuration;
            _elapse += Time.deltaTime;
            yield return null;
        }

        Vector2 startPos2;
        if (_toChapterIndex <= _curChapterIndex)
        {
            startPos2 = leftPosition;
        }
        else
        {
            startPos2 = rightPosition;
        }
        _rectTrans.anchoredPosition = startPos2;
        // The index and labels switch while the panel is off screen, and listeners hear of the new
        // chapter before it slides back in.
        _curChapterIndex = _toChapterIndex;
        RefreshUI();

        EventDispatcher.SendEvent(UIEventKeyDef.UI_SLP_ChapterChangeAniCompleted, _curChapterIndex);

        _elapse = 0;

        while (_elapse < enterDuration)
        {
            _rectTrans.anchoredPosition = startPos2 + (midPosition - startPos2) * _elapse / enterDuration;
            _elapse += Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact middle, because the loop's final step ends short of it.
        _rectTrans.anchoredPosition = midPosition;
        _isChanging = false;
    }

    private void RefreshUI()
    {
        // Looks up the Chapter row whose id equals the current index; the stored chapter type
        // plays no part in this lookup.
        Chapter chapterInfo = DAO<Chapter>.GetInfoWithCondition("Chapter", new object[] { "id", _curChapterIndex});
        // The stage001 text is used as a format string whose {0} receives the chapter number.
        _chapterNumLabel.Text = string.Format(Localization.Instance.GetText("stage001"), _curChapterIndex);
        _chapterNameLabel.Text = Localization.Instance.GetText(chapterInfo.name);
    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterChanging, OnChangeChapter);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChangeChapterType);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterChanging, OnChangeChapter);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SLP_ChapterTypeChanged, OnChangeChapterType);
    }

    #region Event

    private object[] OnChangeChapter(bool hasCallback, object[] options)
    {

        int chapterIndex = (int)options[0];
        // Ignored while an animation is running or when the requested chapter is already shown.
        if (_isChanging || _curChapterIndex == chapterIndex)
        {
            return null;
        }

        _toChapterIndex = chapterIndex;
        _isChanging = true;
        _elapse = 0;
        StartCoroutine(PlayAnimation());
        return null;
    }

    private object[] OnChangeChapterType(bool hasCallback, object[] options)
    {
        // A type change only stores the new type and refreshes the labels, with no slide
        // animation.
        StageSelect ss = (StageSelect)options[0];
        _curChapterType = ss.cType;
        RefreshUI();
        return null;
    }

    #endregion
}
