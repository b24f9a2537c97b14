/*
 * Drives one chapter page of a stage-selection screen. It shows or hides the page background, the
 * mode buttons in msc and the daily-task object from what StageManager reports as unlocked and
 * won, and it mirrors the chapter download in a slider and a percentage text. OnEnable makes this
 * page's chapter the current one on StageManager, registers four download callbacks there, and
 * sends the lock or unlock events that SurvivalModeSetActive handles. OnDisable removes those
 * callbacks from this chapter's ChapterItem. Update polls the current chapter download every
 * frame, and the Downloading callback updates the same widgets.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FrameWork;
using FrameWork.HotUpdate;

public class StageMSChangeCtrl : MonoBehaviour {
    public MSClicked[] msc;
    public GameObject UnLock;
    public Image StageBg;
    /// <summary>
    /// Chapter number of this page; it keys every StageManager query here, the sprite names chosen
    /// in Start and the PlayerPrefs keys read in Enter and written in OnAllComplete.
    /// </summary>
    public int chaper;
    public GameObject jiaoxue;
    public Text ChpterLock;
    public Image Unlockimage;
    public Image[] bg;
    public List<Sprite> sp=new List<Sprite>();
    public List<Sprite> Unlocksp = new List<Sprite>();
    public GameObject DaliyTaskObj;
    public GameObject Video;
    
    private string downloadAssetName = string.Empty;
    private float downloadedCount;        //已下载资源数量
    private int curProgress;
    private string progressData;
    private float sectionSize = 0; //整个下载总大小
    private bool IsComplete = false; //下载是否完成
    
    public Button DownLoad;
    public GameObject DownText;
    public GameObject DownLoding;
    public Slider DownLodingSlider;
    public Text CurrentDownLodingNum;
    public GameObject NetworkAnomaly;
    public Action<string> OnDownLoading;
    public GameObject _libao;
    private bool downloadComplete = false;
    
    
    
    private bool IsShowNewChaper;
    void Awake()
    {
    }

    void OnEnable()
    {
        EventDispatcher.RegEvent("StageMSChangeCtrl_Clicked", Clicked);
        EventDispatcher.RegEvent("StageMSChangeCtrl_RefashUI", _RefashUI);
        EventDispatcher.RegEvent("StageMSChangeCtrl_RefashRaycast",RefashRaycast);
        // Unlock state and download state together choose which of three events goes to the shared
        // lock controls below.
        bool isUnLock = FrameWork.Singleton<StageManager>.Instance.CheckNewChapterUnLocked(chaper);
        bool IsDown = HUtils.IsDownloaded("chapter" + chaper);
        Debug.Log("chaper: "+chaper);
        // Sent before the lock or unlock event so that SurvivalModeSetActive.Init first points its
        // UnLock and download-button references at this chapter's page.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UiLockRefresh, chaper);
        // Three cases: a locked chapter sends UiLock with false, which shows the lock overlay and
        // hides the download button. An unlocked chapter that is downloaded, or chapter 1 whatever
        // its download state, sends UiUnLock with false. An unlocked chapter that is not
        // downloaded sends UiLock with true; for example, chapter 3 unlocked without its assets
        // shows the lock overlay plus the download button.
        if (!isUnLock)
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UiLock, false);
        }
        else
        {
            if (IsDown || chaper == 1)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UiUnLock, false);
            }
            else
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UiLock, true);
            }
        }
        
        // Removing before adding keeps each handler registered once on StageManager even when
        // OnEnable runs again; OnDisable removes them from this chapter.
        FrameWork.Singleton<StageManager>.Instance.UnRegistrationDownLoad(Downloading);
        FrameWork.Singleton<StageManager>.Instance.UnRegistrationDownLoadComplete(DownloadEnd);
        FrameWork.Singleton<StageManager>.Instance.UnRegistrationDownLoadFaill(DownLoadFaill);
        FrameWork.Singleton<StageManager>.Instance.UnRegistrationDownLoadNormal(DownLoadNormal);
        
        // The current chapter is changed before the handlers are registered; OnDisable later
        // removes them through ChapterItemDic at chaper rather than through StageManager.
        FrameWork.Singleton<StageManager>.Instance.ChangeCurrentChapter(chaper);
        FrameWork.Singleton<StageManager>.Instance.RegistrationDownLoadComplete(DownloadEnd);
        FrameWork.Singleton<StageManager>.Instance.RegistrationDownLoad(Downloading);
        FrameWork.Singleton<StageManager>.Instance.RegistrationDownLoadFaill(DownLoadFaill);
        FrameWork.Singleton<StageManager>.Instance.RegistrationDownLoadNormal(DownLoadNormal);
    }

    /// <summary>
    /// A normal download state shows the slider again and hides the network-anomaly object, and
    /// DownLoadFaill does the reverse; both do nothing unless both widgets are assigned.
    /// </summary>
    private void DownLoadNormal(string obj)
    {
        if (DownLodingSlider != null&&NetworkAnomaly!=null)
        {
            DownLodingSlider.gameObject.SetActive(true);
            NetworkAnomaly.SetActive(false);
        }
    }

    private void DownLoadFaill(string obj)
    {
        if (DownLodingSlider != null&&NetworkAnomaly!=null)
        {
            DownLodingSlider.gameObject.SetActive(false);
            NetworkAnomaly.SetActive(true);
        }
    }

    /// <summary>
    /// Hides selection objects 0 and 1 of every non-null MSClicked, so each xuanzhong array needs
    /// at least two entries.
    /// </summary>
    object[] SetModeButton(bool hasCallBack, object[] options)
    {
        for (int i = 0; i < msc.Length; i++)
        {
            if (msc[i] != null)
            {
                if (msc[i].xuanzhong[0] != null)
                {
                    msc[i].xuanzhong[0].SetActive(false);
                }

                if (msc[i].xuanzhong[1] != null)
                {
                    msc[i].xuanzhong[1].SetActive(false);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Sets visibility in three passes, and later passes override earlier ones: by the newest
    /// unlocked chapter, then by the chapter-2 unlock plus a stored flag, then by MaxChapterNum.
    /// RefashUI then updates the tutorial and download widgets.
    /// </summary>
    public  void Enter() {
        // A chapter past the newest unlocked one hides its background, every mode button and the
        // daily-task object.
        if (chaper > FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked())
        {
            StageBg.gameObject.SetActive(false);
            for (int i = 0; i < msc.Length; i++)
            {
                if (msc[i] != null)
                    msc[i].gameObject.SetActive(false);
            }
            DaliyTaskObj.SetActive(false);
        }
        else
        {
            StageBg.gameObject.SetActive(true);
            for (int i = 0; i < msc.Length; i++)
            {
                // Button 3 is never turned on here. Buttons 1 and 2 are turned on and then set
                // again below by their own stage checks, so msc[1] and msc[2] must be assigned.
                if (i==3)
                    continue;
                if (msc[i] != null)
                    msc[i].gameObject.SetActive(true);
            }
            //dali
            int levelssid = (int) FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.DaliTaskMode);
            // Each feature object appears only once the stage whose id is stored under its
            // StaticType has been won; the stored value is cast to int before the lookup.
            if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(levelssid))
            {
                DaliyTaskObj.SetActive(true);
            }
            else
            {
                DaliyTaskObj.SetActive(false);
            }

            //heimingdan
            int blackid = (int) FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.BlackList);
            if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(blackid))
            {
                msc[2].gameObject.SetActive(true);
            }
            else
            {
                msc[2].gameObject.SetActive(false);
            }

            //jiangli
            int rewardid = (int) FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.RewardMode);
            if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(rewardid))
            {
                msc[1].gameObject.SetActive(true);
            }
            else
            {
                msc[1].gameObject.SetActive(false);
            }
        }
        
        IsShowNewChaper = FrameWork.Singleton<StageManager>.Instance.CheckNewChapterUnLocked(2);
        // Runs only when chapter 2 is unlocked and this page is not chapter 1. A page still ahead
        // of the newest unlocked chapter shows its background again when PlayerPrefs holds 0 for
        // Section_0 plus chaper, which is also the default for a key never set. Example: with
        // chaper 4, newest unlocked chapter 3 and the key absent, GetInt returns 0, so StageBg
        // comes back on after the first pass hid it.
        if (IsShowNewChaper && chaper != 1)
        {
                if (gameObject.activeSelf && FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked() < chaper)
                {
                bool IsDown = false;

                int IsOpenAll = PlayerPrefs.GetInt("Section_0" + chaper, 0);
                if (IsOpenAll == 0)
                    IsDown = true;
                if (IsDown)
                {
                    StageBg.gameObject.SetActive(true);
                }
                else
                {
                    StageBg.gameObject.SetActive(false);
                }
                }

        }

        // Chapters beyond MaxChapterNum hide everything again and show a lock message. A won stage
        // 200205 picks text key mp30; otherwise the key is mp25.
        if (chaper > FrameWork.Singleton<StageManager>.Instance.MaxChapterNum)
        {
            
            StageBg.gameObject.SetActive(false);
            for (int i = 0; i < msc.Length; i++)
            {
                if (msc[i] != null)
                    msc[i].gameObject.SetActive(false);
            }

            if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(200205))
            {
                ChpterLock.text = Localization.Instance.GetText("mp30");
            }
            else
            {
                
                    ChpterLock.text = Localization.Instance.GetText("mp25");
                
            }
        }
        
        // Runs last so the tutorial and download widgets reflect the state set above.
        RefashUI();
    }

    void OnDisable() {
        EventDispatcher.UnRegEvent("StageMSChangeCtrl_Clicked", Clicked);
        EventDispatcher.UnRegEvent("StageMSChangeCtrl_RefashUI", _RefashUI);
        EventDispatcher.UnRegEvent("StageMSChangeCtrl_RefashRaycast",RefashRaycast);
        // Removed from this page's own chapter; the current chapter may already be the next page's.
        ChapterItem item;
        // If chaper has no ChapterItem entry, no download handler is removed.
        if (FrameWork.Singleton<StageManager>.Instance.ChapterItemDic.TryGetValue(chaper, out item))
        {
            item.UnRegistrationDownLoad(Downloading);
            item.UnRegistrationDownLoadComplete(DownloadEnd);
            item.UnRegistrationDownLoadFail(DownLoadFaill);
            item.UnRegistrationDownLoadNormal(DownLoadNormal);
        }
        
    }

    object[] RefashRaycast(bool hasCallback,object[] options)
    {
        MSClicked msClicked = (MSClicked)options[0];
        for (int i = 0; i < msc.Length; i++)
        {
            if (msc[i] == null)
                continue;
            if (msClicked.gameObject.name == msc[i].gameObject.name)
            {
            }
        }

        return null;
    }
    void Start()
    {
        // The download button asks StageManager to start a chapter download.
        DownLoad.onClick.AddListener(DownLadOnClick);
        for (int i = 0; i < bg.Length; i++)
        {
            // Sprites are matched by name, for example UI_xuanguanBG3 and Last_ChapterBG03 for
            // chaper 3. List.Find returns null when no name matches, which leaves the image
            // without a sprite.
            bg[i].sprite = sp.Find(p => p.name=="UI_xuanguanBG"+chaper);
        }

        Unlockimage.sprite = Unlocksp.Find(p => p.name == "Last_ChapterBG0"+chaper);
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame in addition to the Downloading callback. A progress of exactly 0
        // hides the percentage; otherwise the fraction is shown as a whole percent. For example,
        // 0.456 × 100 = 45.6, which F0 formats as 46%.
        if (FrameWork.Singleton<StageManager>.Instance.GetChapterDownLoad() != null)
        {
            DownLodingSlider.value = FrameWork.Singleton<StageManager>.Instance.GetChapterDownLoad().TotalProgress;
            if (FrameWork.Singleton<StageManager>.Instance.GetChapterDownLoad().TotalProgress == 0)
            {
                CurrentDownLodingNum.gameObject.SetActive(false);
            }
            else
            {
                CurrentDownLodingNum.gameObject.SetActive(true);
                CurrentDownLodingNum.text =string.Format("{0}%",(FrameWork.Singleton<StageManager>.Instance.GetChapterDownLoad().TotalProgress*100).ToString("F0"));
            }
            
        }

    }

    /// <summary>
    /// Clears IsClicked on every non-null mode button and redraws each one, so no button stays
    /// marked as clicked.
    /// </summary>
    object[] Clicked(bool hasCallback,object[] options)
    {
        for (int i = 0; i < msc.Length; i++)
        {
            if (msc[i] == null)
                continue;
            msc[i].IsClicked = false;
            msc[i].RefashUI();
        }

        return null;
    }
    object[] _RefashUI(bool hasCallback, object[] options)
    {
        RefashUI();
        return null;
    }

    /// <summary>
    /// Recomputes IsShowNewChaper. On the active page of the newest unlocked chapter, with hot
    /// update on, it shows jiaoxue and records that through Changedata, but only while
    /// SurvivalModePage.IsFirstEnter is true. The flag is then cleared, so later refreshes skip the
    /// tutorial until something sets the flag again.
    /// </summary>
    public void RefashUI() {
        IsShowNewChaper = FrameWork.Singleton<StageManager>.Instance.CheckNewChapterUnLocked(2);
        
        if (IsShowNewChaper && chaper != 1)
        {
            if (FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked() == chaper)
            {
                if (gameObject.activeSelf)
                {
                    if (CommonConstants.isHotUpdata)
                    {
                        if (jiaoxue != null && SurvivalModePage.IsFirstEnter)
                        {
                            jiaoxue.SetActive(true);
                            Changedata();
                        }

                        SurvivalModePage.IsFirstEnter = false;
                        //正式包
                        LoadHeatRenewal();
                    }

                }
            }
            
        }
        // No chapter download object yet counts as not downloading.
        var chapterDownLoad = FrameWork.Singleton<StageManager>.Instance.GetChapterDownLoad();
        if (chapterDownLoad == null || chapterDownLoad.isDownloading == false)
        {
            DownText.SetActive(true);
            DownLoding.SetActive(false);
        }
        else
        {
            DownText.SetActive(false);
            DownLoding.SetActive(true);
        }

    }

    /// <summary>
    /// Writes the player's module-status record of type 101 through module_state. A missing record
    /// is created with Int_1 to Int_5 at 0 and Int_6 at 1. An existing record is sent back
    /// unchanged except that Int_6 is raised by one; for example, Int6 of 2 is sent as 3. All
    /// values go as strings, and the completion callback does nothing.
    /// </summary>
    public void Changedata()
    {
        T_PlayerMouduleStatus t_PlayerMouduleStatus =
            DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, "player_id",
                FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, "type", 101); //引导当前步数

        if (t_PlayerMouduleStatus == null)
        {
            Dictionary<string, string> dataDic = new Dictionary<string, string>();
            dataDic.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id+"");
            dataDic.Add("type", "101");
            dataDic.Add("Int_1", "0");
            dataDic.Add("Int_2", "0");
            dataDic.Add("Int_3", "0");
            dataDic.Add("Int_4", "0");
            dataDic.Add("Int_5", "0");
            dataDic.Add("Int_6", "1"); 
            module_state.Instance.UpdateModule_State(dataDic, date =>
            {

            });
        }
        else
        {
            Dictionary<string, string> dataDic = new Dictionary<string, string>();
            dataDic.Add("pid",  FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id+"");
            dataDic.Add("type", "101");
            dataDic.Add("Int_1", t_PlayerMouduleStatus.Int1+"");
            dataDic.Add("Int_2", t_PlayerMouduleStatus.Int2+"");
            dataDic.Add("Int_3", t_PlayerMouduleStatus.Int3+"");
            dataDic.Add("Int_4", t_PlayerMouduleStatus.Int4+"");
            dataDic.Add("Int_5", t_PlayerMouduleStatus.Int5+"");
            dataDic.Add("Int_6", (t_PlayerMouduleStatus.Int6+1)+"");
            
            module_state.Instance.UpdateModule_State(dataDic, date =>
            {

            });
        }
        
    }


    /// <summary>
    /// Hides jiaoxue; does nothing when jiaoxue was never assigned.
    /// </summary>
    public void Close()
    {
        if (jiaoxue == null)
            return;
        jiaoxue.SetActive(false);
    }

    public void LoadHeatRenewal() {
        
        string downloadAssetName = "Section" + chaper;
    }

    /// <summary>
    /// Hides the downloading panel and stores 1 in PlayerPrefs under Section plus chaper.
    /// </summary>
    void OnAllComplete()
    {
        DownLoding.SetActive(false);
        PlayerPrefs.SetInt("Section" + chaper, 1);
    }

    void OnComplete(string obj)
    {
        curProgress++;
    }
    void OnProgress(string obj)
    {
        progressData = obj;
    }


    public void Clicklibao()
    {
        EventDispatcher.SendEvent("PackagePopPage_OpenInfo");
    }

    void DownLadOnClick()
    {
        // OnClickDownloadEnd is handed to StageManager as the callback that swaps the download
        // text for the downloading panel.
        FrameWork.Singleton<StageManager>.Instance.StartChapterForID(OnClickDownloadEnd);
    }

    void OnClickDownloadEnd()
    {
        DownText.SetActive(false);
        DownLoding.SetActive(true);
    }
    
    /// <summary>
    /// Progress callback registered in OnEnable; uses the same percentage formula as Update but
    /// does not hide the text at 0.
    /// </summary>
    private void Downloading(string obj)
    {
        if (FrameWork.Singleton<StageManager>.Instance.GetChapterDownLoad()!=null)
        {
            DownLodingSlider.value = FrameWork.Singleton<StageManager>.Instance.GetChapterDownLoad().TotalProgress;
            CurrentDownLodingNum.text = string.Format("{0}%",(FrameWork.Singleton<StageManager>.Instance.GetChapterDownLoad().TotalProgress*100).ToString("F0"));
        }
    }

    private void DownloadEnd(string obj)
    {
        // Null options make SurvivalModeSetActive show the unlocked look with the download button
        // hidden.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_UiUnLock, null);

    }
    
}
