/*
 * Drives a swipeable chapter carousel on a UI page. Enter runs a coroutine that builds eight
 * indicator images and eight chapter panels once, registering each panel with the page through
 * EventDispatcher. It then asks the page for the current chapter and lays the panels out in a row.
 * On release, the scroll content's horizontal offset picks the next or previous chapter.
 * ChangeStage then shifts every panel, broadcasts the new stage selection, stores a level id in
 * PlayerPrefs and sets the lock and download overlays. changeStageGround and refashbtn refresh the
 * indicator colours, show only the current panel and set the arrow buttons, while a half-second
 * cooldown counted down in Update throttles changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Outset;
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FrameWork.HotUpdate;

public class StageAniCtrl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
    public ScrollRect sr;
    bool IsChangStage = false;
    public List<Transform> trans = new List<Transform>();
    private Transform CurObj;
    private Transform XiaObj;
    private Transform ShangObj;
    /// <summary>
    /// Swipe direction code: 0 means next chapter, 1 means previous, 2 means no change; it is reset
    /// to 2 after each release.
    /// </summary>
    private int IsXia = 2;
    bool IsStartStageChange;
    /// <summary>
    /// Each change shifts all panels by this amount, while ChepterUpdate spaces them 1500 apart, so
    /// the current panel lands at x = 0 only when the two match.
    /// </summary>
    public float MovePos = 1500f;
    public float MoveSpeed = 0.25F;
    /// <summary>
    /// 1-based current chapter; trans[chaper - 1] is its panel and StageGround[chaper - 1] its
    /// indicator.
    /// </summary>
    public int chaper = 1;
    Vector3 v3_CurObj;
    /// <summary>
    /// Indicator colours: yellow marks the current chapter, hui every other one.
    /// </summary>
    public Color hui;
    public Color yellow;
    public Text name;
    /// <summary>
    /// Lets ValueChange send its notification only once per press; OnPointerDown clears it and the
    /// first ValueChange sets it again.
    /// </summary>
    public bool IsMouseUp = false;
    public List<Image> StageGround = new List<Image>();
    public Transform GridPrent;
    public GameObject GridObj;
    public Transform ChapterParent;
    public UnityEngine.Object ChapterObj;
    public List<string> ChapterName = new List<string>();
    public Image Leftbtn;
    public Image RightBtn;
    /// <summary>
    /// Mirrored into sr.enabled every frame by Update, so disabling it freezes scrolling.
    /// </summary>
    public bool IsDrag = true;
    /// <summary>
    /// Seconds left before ChangeStage accepts another change; set to 0.5 per call and counted down
    /// in Update.
    /// </summary>
    float ChangeChapterCD = 0;
    /// <summary>
    /// Keeps the indicator images from being built a second time.
    /// </summary>
    bool gridBuilt = false;
    public Material BorW;

    public void Enter()
    {
        StartCoroutine(ChepterUpdate());
    }

    IEnumerator ChepterUpdate()
    {
        // Indicators are built only when GridPrent does not hold exactly two children and they
        // were not built before; later Enter calls reuse the existing list.
        if (GridPrent.childCount != 2 && !gridBuilt)
        {
            gridBuilt = true;
            List<Chapter> allInfos = DAO<Chapter>.GetAllInfos("Chapter");
            // Eight indicators, matching the eight panels created below.
            for (int j = 0; j < 8; j++)
            {
                GameObject g3 = Instantiate(GridObj);
                g3.transform.SetParent(GridPrent);
                g3.SetActive(true);
                g3.transform.localScale = Vector3.one;
                g3.transform.localPosition = Vector3.zero;



                StageGround.Add(g3.GetComponent<Image>());
            }
        }
        // Panels are created only while ChapterParent holds a single child, so repeated Enter
        // calls add no duplicates. The page's list is cleared first, and then each panel is added
        // in order with chaper 1 to 8.
        if (ChapterParent.childCount == 1)
        {
            EventDispatcher.SendEvent("SurvivalModePage_ClierList");
            for (int i = 0; i < 8; i++)
            {
                GameObject a = Instantiate(ChapterObj) as GameObject;
                a.transform.SetParent(ChapterParent);
                a.transform.localPosition = Vector3.zero;
                a.transform.localScale = Vector3.one;
                a.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
                a.GetComponent<StageMSChangeCtrl>().chaper = i + 1;

                trans.Add(a.transform);

                EventDispatcher.SendEvent("SurvivalModePage_AddList", a.GetComponent<StageMSChangeCtrl>());
            }
            EventDispatcher.SendEvent("SurvivalModePage_GetStagelevelChapter");
        }
        // The page answers with an array whose first element is the 1-based current chapter.
        chaper = (int)EventDispatcher.SendEvent("SurvivalModePage_GetChapter")[0];
        v3_CurObj = trans[chaper - 1].position;
        changeStageGround();

        for (int i = 0; i < trans.Count; i++)
        {
            // Places panel i at 1500 × (i + 1 − chaper); for example, with chaper = 3, panel 0
            // sits at −3000, panel 2 at 0 and panel 7 at 7500.
            trans[i].localPosition = new Vector3(1500 * (i + 1 - chaper), 0, 0);
        }

        if (name != null)
        {
            // Here only chapters 1 to 3 get a localized name, while ChangeStage compares against
            // MaxChapterNum instead.
            if (chaper < 4)
            {
                name.text = Localization.Instance.GetText(ChapterName[chaper - 1]);
            }
            else
            {
                name.text = "???";
            }
        }
        refashbtn();
        CreateTutorial();

        // Everything above runs in the first frame, so callers can rely on the layout right after
        // Enter.
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// In the three listed tutorial phases, it asks GlobalMiscData to refresh the phase and then
    /// creates the UI tutorial unless the refreshed phase is TutorialSkillThird.
    /// </summary>
    void CreateTutorial()
    {
        if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBlackListMode || GlobalMiscData.TutorialPhase == TutorialPhase.TutorialReMode || GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBattle)
        {
            GlobalMiscData.Instance.RefreshTutorialPhaseAtLevelEnd(() =>
            {
                if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillThird)
                {
                    TutorialManager.CreateUITutorial();
                }
            });
        }
    }


    /// <summary>
    /// Fires the ChangeImageRT(false) notification on the first call after a press; IsMouseUp
    /// blocks repeats until the next OnPointerDown.
    /// </summary>
    public void ValueChange()
    {
        if (!IsMouseUp)
        {
            EventDispatcher.SendEvent("SurvivalModePage_ChangeImageRT", false);
            IsMouseUp = true;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        EventDispatcher.SendEvent("SurvivalModePage_ChangeImageRT", false);
        IsMouseUp = false;
    }

    /// <summary>
    /// The content offset chooses the direction: x = −200 gives IsXia 0 (next), x = 200 gives 1
    /// (previous), and x = 100 leaves 2. Even the last case calls ChangeStage, which then starts
    /// the cooldown and refreshes the name and buttons.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        Vector3 v3 = sr.content.localPosition;
        if (v3.x <= -150)
        {
            IsXia = 0;
        }
        if (sr.content.localPosition.x >= 150)
        {
            IsXia = 1;
        }

        ChangeStage(IsXia);

        

        EventDispatcher.SendEvent("SurvivalModePage_ChangeImageRT", true);
        IsMouseUp = true;
        IsXia = 2;

    }

    /// <summary>
    /// Leaving the control counts as a release, and it also ends the ScrollRect drag so the content
    /// stops following the pointer.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        OnPointerUp(eventData);
        sr.OnEndDrag(eventData);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {

        EventDispatcher.SendEvent("SurvivalModePage_ChangeImageRT", true);
    }

    void Update()
    {
        if (IsDrag)
        {
            sr.enabled = true;
        }
        else
        {
            sr.enabled = false;
        }
        if (ChangeChapterCD > 0)
        {
            ChangeChapterCD -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Shifts the carousel by one chapter: a = 0 moves forward, a = 1 moves back, and any other
    /// value only refreshes the name and buttons.
    /// </summary>
    public void ChangeStage(int a)
    {
        if (ChangeChapterCD > 0)
        {
            return;
        }
        // The cooldown is set before the direction checks, so a call that moves nothing, such as
        // at either end or with a = 2, still blocks changes for 0.5 s.
        ChangeChapterCD = 0.5f;
        if (a == 0)//右
        {
            if (chaper >= trans.Count)
            {
                return;
            }
            // Elasticity is zero while panels jump, and the 0.25 s scale tween's completion
            // restores it to 0.1.
            sr.elasticity = 0;
            for (int i = 0; i < trans.Count; i++)
            {
                Vector3 v3=new Vector3();
                v3 = trans[i].localPosition;
                v3.x -= MovePos;
                // Index chaper, the old value, is the incoming panel; it is activated before the
                // move, and its tween's completion refreshes the indicators and panel visibility.
                if (i == chaper)
                {
                    trans[chaper].gameObject.SetActive(true);
                    trans[i].DOLocalMove(v3, 0).OnComplete(() => changeStageGround());
                }
                else
                {
                    trans[i].DOLocalMove(v3, 0);
                }
            }
            transform.DOScale(Vector3.one, 0.25f).OnComplete(() => sr.elasticity = 0.1f);
            chaper++;
            // The selection carries the new chapter and its last unlocked level, or level 1 when
            // none is found.
            StageSelect ss = StageSelect.Default;
            ss.cIndex = chaper;
            StageLevel sl = Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(ss.cIndex, ss.cType);
            if (sl!=null)
            {
                ss.lIndex = sl.stage_no;
            }
            else
            {
                ss.lIndex = 1;
            }
            EventDispatcher.SendEvent("SurvivalModePage_ZhuXianChanged", ss);
            EventDispatcher.SendEvent("RewardModel_ClickReward");
            EventDispatcher.SendEvent("WeaponEquipChangeStageInfo", ss);
            int s = (int)EventDispatcher.SendEvent("SurvivalModePage_ReturnChapterid")[0];
            Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide, true, 1f, false);
            StageLevel level = Singleton<StageManager>.Instance.GetLastBlackListStage(s);
            if (level != null)
            {
                PlayerPrefs.SetInt("BlackListLevelID", level.id);
            }
            else
            {
                if (s>0)
                {
                    // Fallback id when no black-list stage is found; for example, s = 3 stores
                    // 200301. Nothing is stored when s is 0 or less.
                    PlayerPrefs.SetInt("BlackListLevelID", 200000 + s*100 + 1);
                }
                
            }
            string chapter = "chapter" + chaper;
            // Chapter 1 never shows the overlays; any other chapter shows the unlock and download
            // overlays while its "chapterN" content is not downloaded.
            if (!HUtils.IsDownloaded(chapter) && chaper != 1)
            {
                StageMSChangeCtrl sc = ChapterParent.GetChild(chaper - 1).GetComponent<StageMSChangeCtrl>();
                sc.UnLock.SetActive(true);
                sc.DownLoad.gameObject.SetActive(true);
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_Lock);
                 
            }
            else
            {
                StageMSChangeCtrl sc = ChapterParent.GetChild(chaper - 1).GetComponent<StageMSChangeCtrl>();
                sc.UnLock.SetActive(false);
                sc.DownLoad.gameObject.SetActive(false);
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UnLock);
            }
            
        }
        else if (a == 1)
        {
            
            
            if (chaper == 1)
            {
                return;
            }
            // Decrementing first makes trans[chaper - 1] the incoming panel; the completion
            // callback sits on the panel at index chaper, the one being left.
            chaper--;
            
            sr.elasticity = 0;
            for (int i = 0; i < trans.Count; i++)
            {
                Vector3 v3 = new Vector3();
                v3 = trans[i].localPosition;
                v3.x += MovePos;
                if (i == chaper)
                {
                    trans[chaper-1].gameObject.SetActive(true);
                    trans[i].DOLocalMove(v3, 0).OnComplete(() => changeStageGround());
                }
                else
                {
                    trans[i].DOLocalMove(v3, 0);
                }
            }

            transform.DOScale(Vector3.one, 0.25f).OnComplete(() => sr.elasticity = 0.1f);
            StageSelect ss = StageSelect.Default;
            ss.cIndex = chaper;
            StageLevel sl = Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(ss.cIndex, ss.cType);
            if (sl != null)
            {
                ss.lIndex = sl.stage_no;
            }
            else
            {
                ss.lIndex = 1;
            }
            EventDispatcher.SendEvent("SurvivalModePage_ZhuXianChanged", ss);
            EventDispatcher.SendEvent("RewardModel_ClickReward");
            EventDispatcher.SendEvent("WeaponEquipChangeStageInfo", ss);
            int s = (int)EventDispatcher.SendEvent("SurvivalModePage_ReturnChapterid")[0];
            Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide, true, 1f, false);
            StageLevel level = Singleton<StageManager>.Instance.GetLastBlackListStage(s);
            if (level != null)
            {
                PlayerPrefs.SetInt("BlackListLevelID", level.id);
            }
            else
            {
                if (s > 0)
                {
                    PlayerPrefs.SetInt("BlackListLevelID", 200000 + s * 100 + 1);
                }
                
            }

            string chapter = "chapter" + chaper;
            if (!HUtils.IsDownloaded(chapter) && chaper != 1)
            {
                StageMSChangeCtrl sc = ChapterParent.GetChild(chaper - 1).GetComponent<StageMSChangeCtrl>();
                sc.UnLock.SetActive(true);
                sc.DownLoad.gameObject.SetActive(true);
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_Lock);
            }
            else
            {
                StageMSChangeCtrl sc = ChapterParent.GetChild(chaper - 1).GetComponent<StageMSChangeCtrl>();
                sc.UnLock.SetActive(false);
                sc.DownLoad.gameObject.SetActive(false);
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UnLock);
            }
            // A chapter that has just been unlocked loses its download overlay and sends the
            // unlock event even after the branch above locked it.
            if (Singleton<StageManager>.Instance.CheckNewChapterUnLocked(chaper))
            {
                StageMSChangeCtrl sc = ChapterParent.GetChild(chaper - 1).GetComponent<StageMSChangeCtrl>();
                sc.DownLoad.gameObject.SetActive(false);
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UnLock);
            }
        }
        if (name != null)
        {

            // Chapters beyond MaxChapterNum show "???" instead of a localized name.
            if (chaper>Singleton<StageManager>.Instance.MaxChapterNum)
            {
                name.text = "???";
            }
            else
            {
                name.text = Localization.Instance.GetText(ChapterName[chaper - 1]);
            }


        }
        refashbtn();
        IsXia = 2;
        // On returning to chapter 1, the unlock overlay of ChapterParent's child at index 1 is
        // hidden.
        if (chaper == 1)
        {
            ChapterParent.GetChild(chaper).GetComponent<StageMSChangeCtrl>().UnLock.SetActive(false);
        }
        
    }

    /// <summary>
    /// Colours only indicator chaper − 1 yellow, then hides every panel and re-shows the current
    /// one. For example, chaper = 2 highlights StageGround[1] and leaves only trans[1] active.
    /// </summary>
    public void changeStageGround()
    {
        for (int i = 0; i < StageGround.Count; i++)
        {
            if (i == chaper - 1)
            {
                StageGround[i].color = yellow;
            }
            else
            {
                StageGround[i].color = hui;
            }
        }
        for (int i = 0; i < trans.Count; i++)
        {
            trans[i].gameObject.SetActive(false);
        }
        trans[chaper - 1].gameObject.SetActive(true);
        IsXia = 2;
    }

    /// <summary>
    /// The left arrow is hidden on chapter 1 and the right arrow on the last panel. With 8 panels,
    /// chaper = 1 shows only right, chaper = 8 shows only left, and anything between shows both.
    /// </summary>
    public void refashbtn()
    {
        if (chaper == 1)
        {
            Leftbtn.gameObject.SetActive(false);
            RightBtn.gameObject.SetActive(true);
        }
        else
        {
            Leftbtn.gameObject.SetActive(true);
        }

        if (chaper == trans.Count)
        {
            Leftbtn.gameObject.SetActive(true);
            RightBtn.gameObject.SetActive(false);
        }
        else
        {
            RightBtn.gameObject.SetActive(true);
        }
    }

    void Start()
    {
    }
}
