/*
 * Shows the stages of one chapter's black list as a row of items and starts the chosen stage. Init
 * stores the chosen StageLevel, hides the top menu and calls ChangeLevel. ChangeLevel fills each
 * item from the chapter's stage list and records the chosen stage's index in pos.
 * LevelPosTaionChange then stacks the items at StartPos, and the StartPosChange coroutine tweens
 * them back one by one, enlarges the chosen item and fades in the enter button. EnterGame checks
 * energy, may record the server time, and asks the server to start the stage before loading its
 * scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using FrameWork.Commercialization;
using Outset;
using DG.Tweening;
public class EnterBackList : PageBase
{
    /// <summary>
    /// Set by Init; its chapter_id selects the list of stages, and its id is the stage that
    /// EnterGame starts.
    /// </summary>
    private StageLevel _Level;
    private int count;
    public Transform Content;
    public GameObject obj;
    public GridLayoutGroup GLG;
    public GameObject EnterBtn;
    public GameObject EnterBtnText;
    public Transform _transform;
    /// <summary>
    /// Length in seconds of each tween; StartPosChange also uses it to space out the items.
    /// </summary>
    public float sp = 1f;
    public float Lenght = 600f;

    /// <summary>
    /// Items placed in the scene. ChangeLevel fills them by stage index, so there must be at least
    /// as many items as the chapter has stages.
    /// </summary>
    public List<BlackItem> _blackitem = new List<BlackItem>();
    /// <summary>
    /// Home positions saved by LevelPosTaionChange, matched to _blackitem by index.
    /// </summary>
    private List<Vector3> _itemlist = new List<Vector3>();

    public Transform StartPos;

    /// <summary>
    /// Index of the chosen stage in the chapter list; it stays 0 if no stage matches.
    /// </summary>
    private int pos;

    void Start ()
    {
    }
    void Update () 
    {
    }
    /// <summary>
    /// options[0] must be a StageLevel, or the cast throws an InvalidCastException.
    /// </summary>
    public override void Init(params object[] options)
    {
        _Level=(StageLevel)options[0];
        Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(false);
        ChangeLevel();
    }

    /// <summary>
    /// Saves each item's layout position before it is moved onto StartPos, so that StartPosChange
    /// can tween it back to that position.
    /// </summary>
    public void LevelPosTaionChange()
    {
        for (int i = 0; i < _blackitem.Count; i++)
        {
            _itemlist.Add(_blackitem[i].transform.localPosition);
            _blackitem[i].transform.localPosition = StartPos.localPosition;
            _blackitem[i].transform.localScale = StartPos.localScale;
        }
        StartCoroutine(StartPosChange());
    }
    IEnumerator StartPosChange()
    {
        for (int i = 0; i < _blackitem.Count; i++)
        {
            _blackitem[i].transform.DOLocalMove(_itemlist[i], sp);
            _blackitem[i].transform.DOScale(Vector3.one, sp);
            // Each item waits sp + 0.1 seconds before the next one starts; with sp = 1 and five
            // items, the sequence takes 5.5 seconds.
            yield return new WaitForSeconds(sp + 0.1f);
        }
        // Keeps the button's RGB and forces alpha to 1, so it fades from its current alpha to
        // fully opaque.
        Color ii = EnterBtn.GetComponent<Image>().color;
        Color txtC = Color.white;
        ii.a = 1;
        // Both fades make the button interactable when they finish; the button stays disabled
        // until at least one fade completes.
        EnterBtn.GetComponent<Image>().DOColor(ii, sp).OnComplete(() =>
        {
            EnterBtn.GetComponent<Button>().interactable = true;
        });
        EnterBtnText.GetComponent<Text>().DOColor(txtC, sp).OnComplete(() =>
        {
            EnterBtn.GetComponent<Button>().interactable = true;
        });
        // The chosen item moves to _transform at 1.5 times its scale; SetAsLastSibling draws it
        // above the other items.
        _blackitem[pos].transform.DOLocalMove(_transform.localPosition, sp);
        _blackitem[pos].transform.DOScale(_transform.localScale * 1.5f, sp);
        _blackitem[pos].transform.SetAsLastSibling();
    }

    void ChangeLevel()
    {
        // The order of this list sets which item shows which stage, and pos is an index into it.
        List<StageLevel> tmpList = Singleton<StageManager>.Instance.GetAllBlackListNum(_Level.chapter_id);
        for(int i=0;i<tmpList.Count;i++)
        {
            // If several entries match, the last match sets pos.
            if (_Level == tmpList[i])
            {
                pos = i;
            }
            _blackitem[i].refashui(tmpList[i]);
        }
        LevelPosTaionChange();
    }

    IEnumerator StartMove()
    {
        for (int i = 1; i < _blackitem.Count; i++)
        {
            _blackitem[i].transform.DOLocalMoveX(_blackitem[i].transform.localPosition.x + Lenght, sp).OnComplete(() =>
            {
                _blackitem[i].transform.SetAsLastSibling();
                _blackitem[i].transform.DOLocalMoveX(_blackitem[i].transform.localPosition.x - Lenght - 75, sp);
            });
            yield return new WaitForSeconds(2*sp + 0.1f);
        }
        if (pos == _blackitem.Count - 1)
        {
            _blackitem[pos].transform.SetAsLastSibling();
            _blackitem[pos].transform.DOScale(1.75f, 0.5f);
            _blackitem[pos].tran[0].gameObject.SetActive(true);
        }
        else
        {
            _blackitem[pos].transform.DOLocalMoveX(_blackitem[pos].transform.localPosition.x + Lenght, sp).OnComplete(() =>
            {
                _blackitem[pos].transform.SetAsLastSibling();
                _blackitem[pos].transform.DOLocalMoveX(_blackitem[pos].transform.localPosition.x - Lenght, sp).OnComplete(() =>
                {
                    _blackitem[pos].transform.DOScale(1.75f, 0.5f);
                });
                _blackitem[pos].tran[0].gameObject.SetActive(true);
            });
        }
        Color ii = EnterBtn.GetComponent<Image>().color;
        ii.a = 1;
        EnterBtn.GetComponent<Image>().DOColor(ii, sp).OnComplete(() =>
        {
            EnterBtn.GetComponent<Button>().interactable = true;
        });
        EnterBtn.transform.GetChild(0).transform.GetComponent<Text>().DOColor(ii, sp);
        yield return null;
    }
    public void EnterGame()
    {
        // Unless IsMaxEp is set, entering needs at least 2 energy. With ep = 1 the check gives -1,
        // so the energy popup opens and the stage is not entered.
        if (!Singleton<PushgitManager>.Instance.IsMaxEp)
        {
            if ((Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep - 2) < 0)
            {
                Singleton<PageManager>.Instance.PopPage("PopTiliPage");
                return;
            }
        }
        // The button is hidden before the request, so it cannot be pressed again while the stage
        // start is pending.
        EnterBtn.gameObject.SetActive(false);
        Singleton<HudManager>.Instance.PopWaitView();
        Singleton<SectionManager>.Instance.SetSubLevelId(_Level.id);
        Singleton<PVEGameManager>.Instance.ClearGlobalBuff();
        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIBack;
        //NetTime
        if (Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep == Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp()
            && Singleton<UserRoleManager>.Instance.IsGetNetTime)
        {
            // Runs only when energy is full and network time is available. It turns the server
            // time into seconds since the Unix epoch, posts it, and marks it as the start of
            // energy recovery.
            NetTimeService.Instance.GetNetTime((time) =>
            {
                DateTime curTime = new DateTime(1970, 1, 1, 0, 0, 0);
                TimeSpan betweenTime = DateTime.Parse(time) - curTime;
                double betweenSecond = betweenTime.TotalSeconds;
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                dic.Add("type", "301");
                dic.Add("Int_1", betweenSecond.ToString());
                dic.Add("Int_2", "0");
                dic.Add("Int_3", "0");
                dic.Add("Int_4", "0");
                dic.Add("Int_5", "0");
                dic.Add("Int_6", "0");
                module_state.Instance.UpdateModule_State(dic, (date) =>
                {

                }, null, null);
                Singleton<UserRoleManager>.Instance.currnettime = betweenSecond;
                // The recovery time is cast to int before it is multiplied by the VIP card's
                // energyPromote; with 300 and 1, willtime is the current time plus 300 seconds.
                Singleton<UserRoleManager>.Instance.willtime = betweenSecond + (int)Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyRecoveryTime) * Singleton<VipController>.Instance.currentCard.energyPromote;
                Singleton<UserRoleManager>.Instance.IsStartEpTime = true;
            }, null);
        }
        int stageId = Singleton<SectionManager>.Instance.CurLevelId;
        Dictionary<string, string> dic1 = new Dictionary<string, string>();
        dic1.Add("id",stageId.ToString());
        UserRoleInfo userData1 = Singleton<UserRoleManager>.Instance.userRoleInfo;
        dic1.Add("pid", userData1.srvData.id.ToString());
        dic1.Add("mode","2");
        // The game mode is set before the request, so the success callback already sees BlackList.
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.BlackList;
        // Only the success callback loads a scene; both error callbacks return without doing
        // anything.
        SpecialActionStartService.Instance.stageStart(dic1,(data)=> {
            SDK.SniperSDKMgr.GetInstance().gaManager.StageEnter(stageId);
            Singleton<UIAudioManager>.Instance.StopBgMusic();
            StageLevel stageData = DAO<StageLevel>.GetById(stageId);
            // If no StageLevel exists for stageId, no scene is loaded.
            if (stageData != null)
            {
                bool isNewUserForceStory = Singleton<StageManager>.Instance.IsNewChapterUnLocked();
                bool isNewestStoryStartShowed = Singleton<StageManager>.Instance.IsNewestChapterStoryStartShowed();
                // Every branch below loads stageData.scene_name, so the story checks do not change
                // which scene opens.
                if (isNewUserForceStory && !isNewestStoryStartShowed)
                {
                    if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
                    {
                        int chapterId = Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
                        int frontStageId = Singleton<StageManager>.Instance.GetFirstStageLevelIdOfChapter(chapterId);
                        if (frontStageId == stageId && chapterId < 3)
                        {
                            Singleton<PageManager>.Instance.GoScene(stageData.scene_name);
                        }
                        else
                        {
                            Singleton<PageManager>.Instance.GoScene(stageData.scene_name);
                        }
                    }
                    else
                    {
                        Singleton<PageManager>.Instance.GoScene(stageData.scene_name);
                    }
                }
                else
                {
                    Singleton<PageManager>.Instance.GoScene(stageData.scene_name);
                }
            }
        },(code)=> {

            return;
        },
        (code) => {
            return;
        });
    }
    public override void Close()
    {
        base.Close();
    }

}
