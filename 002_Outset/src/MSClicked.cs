/*
 * Drives one mode-selection button that acts either as a selectable mode tab or, when IsLibao is
 * set, as a countdown display for a promotion. Selection travels through EventDispatcher: Enter
 * broadcasts UI_MSClicked_ClickChanged with SurvivalModePage.EnterModel, and each enabled instance
 * handles it in ClickChanged, marking itself selected when its num matches. Clicked then resets
 * the visuals, and RefashUI re-highlights the selected button. RefashLock runs after each
 * selection and also updates the lock overlay, the blacklist chapter markers and the chapter
 * progress bar. Handlers are registered in OnEnable and removed in OnDisable, so hidden buttons
 * ignore these broadcasts.
 */
using UnityEngine.UI;

using Outset;
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
public class MSClicked : MonoBehaviour ,IPointerDownHandler{

    public GameObject[] xuanzhong;
    public Image StageIcon;
    public Image biao;
    public Image suo;
    public Color red = Color.red;
    public Text Timetext;
    public GameObject Really;
    public Text Zhuxianname;

    /// <summary>
    /// True for the instance whose num matched the last ClickChanged broadcast; RefashUI reads it
    /// to choose between highlighted and dimmed styling.
    /// </summary>
    public bool IsClicked = false;

    public Color yellow;//点亮
    public Color white;//未点亮

    /// <summary>
    /// Identifies this button in ClickChanged broadcasts; 0 also makes it the master button that
    /// updates the progress bar, and 2 switches its highlight to red.
    /// </summary>
    public int num;
    public RewardModel Rm;
    public bool IsRewardModel;
    public bool IsMaster;
    public bool IsBlackList;
    public BlacklistModel bm;
    public Image dian;
    public Image sanjiao;
    public Image bian;



    public Image _bg;
    public Material material;
    public Color IconWhite;
    public Color IconBlack;
    public Image _Icon;
    public bool IsLibao;
    public RectTransform _Progress;
    /// <summary>
    /// Filled with promotion 1's countdown each time the object is enabled.
    /// </summary>
    float canshu;
    /// <summary>
    /// Initial width of _Progress, captured in Start only for promotion buttons.
    /// </summary>
    float sizeDeltavalue;
    public Text _time;
    /// <summary>
    /// Promotion record looked up once PushgitManager reports an id other than -1, then kept for
    /// the life of this component.
    /// </summary>
    promotion pt;
    bool IsReafashTime;
   void Start()
    {
        if (IsLibao)
        {
            sizeDeltavalue = _Progress.sizeDelta.x;
        }
    }
    void Update()
    {
        if (IsLibao)
        {
            // Looks the promotion up only once, when an id is available and nothing is cached yet.
            if (Singleton<PushgitManager>.Instance.LibaoId != -1 && pt == null)
            {
                pt = DAO<promotion>.GetById(Singleton<PushgitManager>.Instance.LibaoId);
            }
            if (pt != null)
            {
                // Remaining time is the promotion countdown minus the manager's cdtimer; e.g.
                // countdown 3600 and cdtimer 3599.5 leave 0.5, which is at most 1 and hides the
                // button.
                _time.text = GameMainPage.GetTime(pt.countdown - Singleton<PushgitManager>.Instance.cdtimer);
                if (pt.countdown - Singleton<PushgitManager>.Instance.cdtimer <= 1)
                {
                    gameObject.SetActive(false);
                }

            }
            // An id of -1 means no active promotion, so the button hides even if a record is still
            // cached.
            if (Singleton<PushgitManager>.Instance.LibaoId == -1)
            {
                gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Handler for MSClicked_Changed; ignores its arguments and runs Enter.
    /// </summary>
    object[] Changed(bool hasCallback, object[] options)
    {
        Enter();
        return null;
    }
    public void Enter()
    {
        // Promotion buttons skip the selection broadcast and only hide once promotion 1's
        // countdown has elapsed.
        if (IsLibao)
        {
            if (Singleton<PushgitManager>.Instance.cdtimer >= DAO<promotion>.GetById(1).countdown)
            {
                gameObject.SetActive(false);

            }
            return;
        }
        // Every enabled MSClicked receives this broadcast, this one included, so selection state
        // is decided in ClickChanged rather than here.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_MSClicked_ClickChanged, new object[] { SurvivalModePage.EnterModel});
        gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        RefashLock();
    }
    public void OpenOrClose()
    {
        // While the parent controller's UnLock object is shown, visibility is left unchanged.
        if (transform.parent.GetComponent<StageMSChangeCtrl>().UnLock.gameObject.activeSelf)
        {
            return;
        }
        // Buttons without a lock image keep their visibility; the others hide while locked and
        // show once unlocked.
        if (suo != null)
        {
            if (suo.gameObject.activeSelf)
            {
                gameObject.SetActive(false);
               
            }
            else
            {
                gameObject.SetActive(true);
                
            }
        }
    }
    void OnEnable()
    {
        IsReafashTime = true;
        EventDispatcher.RegEvent(UIEventKeyDef.UI_MSClicked_ClickChanged, new EventDispatcher.OnEvent(ClickChanged));
        EventDispatcher.RegEvent("MSClicked_Changed", new EventDispatcher.OnEvent(Changed));
        EventDispatcher.RegEvent("MSClicked_CloseClick", new EventDispatcher.OnEvent(CloseClick));
        canshu = DAO<promotion>.GetById(1).countdown;
    }
    void OnDisable()
    {
        EventDispatcher.UnRegEvent("MSClicked_CloseClick", new EventDispatcher.OnEvent(CloseClick));
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MSClicked_ClickChanged, new EventDispatcher.OnEvent(ClickChanged));
        EventDispatcher.UnRegEvent("MSClicked_Changed", new EventDispatcher.OnEvent(Changed));
    }

    /// <summary>
    /// Handler for UI_MSClicked_ClickChanged; expects options[0] to be an int mode index, which it
    /// compares with num.
    /// </summary>
    object[] ClickChanged(bool hasCallback, object[] options)
    {
        if (IsLibao)
        {
            return null;
        }
            // An empty options array leaves IsClicked as it was.
            if (options.Length >= 1)
        {
            int CR = (int)options[0];
            if (CR == num)
            {
                IsClicked = true;
            }
            else
            {
                IsClicked = false;
            }
        }
        // Only num 0 counts as the master button; every other value clears IsMaster, which gates
        // RefashProgress.
        if (num == 0)
        {
            IsMaster = true;
        }
        else if(num == 1)
        {
            IsMaster = false;
        }
        else
        {
            IsMaster = false;
        }
        Clicked();

        return null;
    }
   
    /// <summary>
    /// Resets to the unselected look (0.7 scale, markers hidden, white tint) before RefashLock and
    /// RefashUI re-apply the current state, so a deselected button keeps none of its old
    /// highlighting.
    /// </summary>
    public void Clicked()
    {
        gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        for (int i = 0; i < xuanzhong.Length; i++)
        {
            xuanzhong[i].SetActive(false);
            
        }
        
        StageIcon.color = Color.white;
        biao.color = Color.white;
        Zhuxianname.color = white;
        RefashLock();
        RefashUI();
    }
    public void RewardClicked()
    {
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click);
        // Passes this instance so the stage controller can refresh raycasting, then tells the
        // daily-task and double-kill panels to close.
        EventDispatcher.SendEvent("StageMSChangeCtrl_RefashRaycast", new object[] {this});
        EventDispatcher.SendEvent("DaliyTaskModelCtrl_CloseClick", new object[] { });
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick, new object[] { });
    }
    public void RefashUI()
    {
        if (IsClicked)
        {
            // Removing the material drops the dimming material applied while unselected.
            _bg.material = null;
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            for (int i = 0; i < xuanzhong.Length; i++)
            {
                
               

                    xuanzhong[i].SetActive(true);
                
            }
            StageIcon.color = yellow;
            biao.color = yellow;
            Zhuxianname.color = yellow;
            // For num 2, red replaces the yellow highlight on all its accent images.
            if (num == 2)
            {
                StageIcon.color = red;
                biao.color = red; 
                dian.color = red;
                sanjiao.color = red;
                bian.color = red;
            }
            _Icon.color = IconWhite;
        }
        else
        {
            _Icon.color = IconBlack;
            _bg.material = material;
        }

        // Runs in both the selected and unselected state, so num 2 always keeps a red biao.
        if (num == 2)
        {
            biao.color = red;
        }
    }
    public void RefashLock()
    {
        if (suo != null)
        {
            // Blacklist buttons unlock once the stage whose id is held in StaticValue 24 has been
            // won; until then the lock shows and the Button takes no input.
            if (IsBlackList)
            {
                    if (Singleton<StageManager>.Instance.IsStageLevelWin((int)DAO<StaticValue>.GetById(24).value))
                    {
                        suo.gameObject.SetActive(false);
                        transform.GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        suo.gameObject.SetActive(true);
                        transform.GetComponent<Button>().interactable = false;
                    }
            }
            // A visible lock sets the icon and marker tint back to white, overriding the colors
            // RefashUI set.
            if (suo.gameObject.activeSelf)
            {
                StageIcon.color = white;
                biao.color = white;
            }
           
        }
        // These run even when there is no lock image.
        RefashJD();
        RefashProgress();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
    }
    public Transform[] JD;
    /// <summary>
    /// Scales the given transform up to 1.2 and back over one second each way; the completion
    /// callback then starts the pulse again on this component's own transform.
    /// </summary>
    public void Icon(Transform tran)
    {
        tran.DOScale(1.2f, 1f).OnComplete(() => {
            tran.DOScale(1f, 1f).OnComplete(() => {
                Icon(transform);
            }) ;
        });
    }
    /// <summary>
    /// Stops every DOTween tween on the transform and restores unit scale.
    /// </summary>
    public void Kill(Transform tran)
    {
        tran.DOKill();
        tran.localScale = Vector3.one;

    }
    /// <summary>
    /// For blacklist buttons, shows the first b children of each JD group, where b is
    /// StageManager's count for the parent chapter; e.g. b = 2 with four children shows children 0
    /// and 1 and hides 2 and 3.
    /// </summary>
    public void RefashJD()
    {
        if (IsBlackList)
        {
            int a = 0;
            a = transform.parent.GetComponent<StageMSChangeCtrl>().chaper;

            if (JD != null)
            {
                int b = Singleton<StageManager>.Instance.GetBlackByChaper(a);

                for (int i = 0; i < JD.Length; i++)
                {
                    for (int o = 0; o < JD[i].transform.childCount; o++)
                    {
                        if (o < b)
                        {
                            JD[i].transform.GetChild(o).gameObject.SetActive(true);
                        }
                        else
                        {
                            JD[i].transform.GetChild(o).gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Master buttons size the bar by the last unlocked normal stage divided by the chapter's stage
    /// count; c*204-204 is 0 when the chapter is complete and -204 at zero, e.g. stage 5 of 10
    /// gives -102.
    /// </summary>
    public void RefashProgress()
    {
        if (IsMaster)
        {
            int Chaper = transform.parent.GetComponent<StageMSChangeCtrl>().chaper;
            StageLevel dstage = Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(Chaper, ChapterType.Normal);

            float a = dstage.stage_no;
            float b = Singleton<StageManager>.Instance.GetMaxStageNumOfChapter(Chaper);
            float c = a / b;
            if (Progress != null)
            {
                Progress.sizeDelta = new Vector2(c * 204 - 204, Progress.sizeDelta.y);
            }
            
        }
    }
    public RectTransform Progress;
    public RectTransform Progressbg;
   
    /// <summary>
    /// Asks PushgitManager to pop the promotion offer.
    /// </summary>
    public void ClickLibao()
    {
        Singleton<PushgitManager>.Instance.PopCalcLibao();
    }
    /// <summary>
    /// Handler for MSClicked_CloseClick; applies the unselected look without changing IsClicked,
    /// and re-enables the Button even if RefashLock disabled it.
    /// </summary>
    object[] CloseClick(bool b, params object[] obj)
    {
        gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        for (int i = 0; i < xuanzhong.Length; i++)
        {
            xuanzhong[i].SetActive(false);

        }
        _Icon.color = IconBlack;
        _bg.material = material;
        transform.GetComponent<Button>().interactable = true;
        return null;
    }
}
