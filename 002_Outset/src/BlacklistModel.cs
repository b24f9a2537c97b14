/*
 * Shows one level of a chapter's blacklist stage list and lets the player step through the levels
 * and enter one. Init decides whether the mode is unlocked and, only when it is, seeds the
 * selected level ID in PlayerPrefs under BlackListLevelID. RefushUI reads that key back, fills the
 * texts, arrow buttons and EP images, and refreshes the part-upgrade shortcut. ClickLeft and
 * ClickRight write a neighbouring level's ID to the same key before calling RefushUI, so the
 * selection carried between calls is the stored key, not the num field. EnterBlacklist checks ep
 * and weapon power before opening the battle page.
 */
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FrameWork;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class BlacklistModel : WidgetBase
{
    /// <summary>
    /// Init sets this from whether the stage whose id is held in StaticValue 24 has been won. When
    /// it is false, Init returns before any level is selected.
    /// </summary>
    public bool IsUnLock;

    bool IsClickBlack;
    public Text CurLevel;    
    public Text MaxLevel;

    public Text StageName;
    public Text StageDesc;
    public Text AwardText;
    public Text CurPower;
    public Text NeedPower;

    public Button LeftBtn;
    public Button RightBtn;

    public MSClicked msc;

    /// <summary>
    /// The level currently shown. EnterBlacklist reads it, so RefushUI must have run first.
    /// </summary>
    StageLevel _Level;
    List<StageLevel> list;
   
    /// <summary>
    /// Zero-based index into list of the shown level. RefushUI sets it to stage_no - 1, so stage 4
    /// gives 3.
    /// </summary>
    int num;

    public Button GoPart;

    public Text LeveupPartNum;

    bool IsFirst = true;

    public void Init(params object[] options)
    {
        if (StageManager.Instance.IsStageLevelWin((int)DAO<StaticValue>.GetById(24).value))
        {
            IsUnLock = true;
           
        }
        else
        {
            IsUnLock = false;
        }

        // A missing key reads as 0, so a fresh install counts as first time for both flags.
        int value = PlayerPrefs.GetInt("FirstBlackList", 0);

        if (value == 0)
        {
            IsFirst = true;
        }
        else
        {
            IsFirst = false;
        }

        int ifvalue = PlayerPrefs.GetInt("FirstClickBlackList", 0);
        if (ifvalue == 0)
        {
            IsClickBlack = false;


        }
        else
        {
            IsClickBlack = true;
        }

        if (IsUnLock == false)
        {
            return;
            

        }

        int id = 0;

        // The first element of the event's result is taken as the chapter id.
        id = (int)EventDispatcher.SendEvent(UIEventKeyDef.SurvivalModePage_ReturnChapterid)[0];
        StageLevel strage = StageManager.Instance.GetLastBlackListStage(id);
        if (strage != null)
        {
            // Selects the last blacklist stage that StageManager returns for the chapter.
            PlayerPrefs.SetInt("BlackListLevelID", strage.id);
        }
        else if(id > 0)
        {
            // With no such stage, the id is built from the chapter: chapter 3 gives 200000 + 300 +
            // 1 = 200301. A chapter id of 0 or less leaves the stored ID as it was.
            PlayerPrefs.SetInt("BlackListLevelID", 200000 + id * 100 + 1);
        }

        RefashJD();
    }

    public void ReafashPart()
    {
        if (WeaponPartUpgradeManager.Instance.IsHaveLevelUp>0)
        {
            GoPart.gameObject.SetActive(true);
            LeveupPartNum.text = WeaponPartUpgradeManager.Instance.IsHaveLevelUp.ToString ();
        }
        else
        {
            GoPart.gameObject.SetActive(false);
        }
        int id = WeaponPartUpgradeManager.Instance.GetLeveupWeaponId();
        // Listeners are cleared first so that repeated refreshes don't stack handlers. The lambda
        // captures the id current at this refresh.
        GoPart.onClick.RemoveAllListeners();
        GoPart.onClick.AddListener(() => {
            PageManager.Instance.GoPage("Weaponpartinfopage", new object[] { id, null });
        } );
        

    }
    public void RefushUI()
    {
        int id=0;

        id = (int)EventDispatcher.SendEvent(UIEventKeyDef.SurvivalModePage_ReturnChapterid)[0];


        list = StageManager.Instance.GetAllBlackListNum(id);

        MaxLevel.text = list.Count.ToString();


        int ID = PlayerPrefs.GetInt("BlackListLevelID", 0);

        // A stored ID takes priority. Otherwise the level at index num is stored and shown, which
        // is index 0 until a click changes it.
        if (ID!=0)
        {
            _Level = list.Find(p => p.id == ID);
            num = _Level.stage_no - 1;
        }
        else
        {
            PlayerPrefs.SetInt("BlackListLevelID", list[num].id);
            _Level = list[num];
            num = _Level.stage_no - 1;
        }

        CurLevel.text = _Level.stage_no.ToString();
        StageName.text= Localization.Instance.GetText(DAO<Stage>.GetById(_Level.id).name);
        StageDesc.text = Localization.Instance.GetText(DAO<Stage>.GetById(_Level.id).desc);
        if (StageManager.Instance.IsBlackStageWin(_Level.id))
        {
            // A level already won pays a tenth of gold_base, truncated: 255 shows 25.
            AwardText.text =((int)(_Level.gold_base *0.1f)).ToString();
        }
        else {
            AwardText.text = _Level.gold_base.ToString();
        }
      

        WeaponData data = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (data != null)
        {
            // The primary weapon's power is compared with the level's fire requirement, and short
            // power turns the text red and shows the icon. With no weapon data, the colour and the
            // icon keep their last state.
            if (data.power.Value < _Level.fire)
            {
                NeedPower.color = Color.red;
                _Icon.gameObject.SetActive(true);
            }
            else
            {
                NeedPower.color = Color.green;
                _Icon.gameObject.SetActive(false);
            }
        }

        NeedPower.text = _Level.fire.ToString();

        // Right is offered only once the shown level is won and it is not the last one, so the
        // player cannot step past an unbeaten level.
        if (StageManager.Instance.IsStageLevelWin(_Level.id) || StageManager.Instance.IsBlackStageWin(_Level.id))
        {
            if (list.Count != _Level.stage_no)
            {
                RightBtn.gameObject.SetActive(true);
            }
            else
            {
                RightBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            RightBtn.gameObject.SetActive(false);
        }

        if (_Level.stage_no>1)
        {
            LeftBtn.gameObject.SetActive(true);
        }
        else
        {
            LeftBtn.gameObject.SetActive(false);
        }

        // The first ep images are enabled and the rest hidden: ep 2 with 5 images enables indices
        // 0 and 1.
        for (int i = 0; i < EP.Length; i++)
        {
            if (i< _Level.ep)
            {
                EP[i].enabled = true;
                
            }
            else
            {
                EP[i].enabled = false;
            }
        }
        _EpNum.text =" "+ _Level.ep;
        RefashJD();
        ReafashPart();

    }

    public Image[] EP;
    public Transform[] JD;
    public void RefashJD()
    {
    }

    public Image _Icon;

    public Text _EpNum;

    // Use this for initialization
    void Start()
    {
       
    }


    // Update is called once per frame
    void Update()
    {

        // Pressing Space clears both first-time keys, so the next Init reads them as 0 again.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PlayerPrefs.DeleteKey("FirstClickBlackList");
            PlayerPrefs.DeleteKey("FirstBlackList");
        }

    }

    public Button DownLoad;
    public Slider DownLodingSlider;
    public Text CurrentDownLodingNum;


    public void EnterBlacklist()
    {
        // Entry costs 2 ep unless IsMaxEp is set. With fewer than 2, NoHaveEp is called and no
        // page opens.
        if (PushgitManager.Instance.IsMaxEp==false && UserRoleManager.Instance.userRoleInfo.srvData.ep - 2 < 0)
        {
            if (PushgitManager.Instance.IsMaxEp == false)
            {

                PushgitManager.Instance.NoHaveEp();
            }
            else
            {
                PageManager.Instance.PopPage(PageInfos.PopTiliPage, new object[] { });
            }
            return;
        }


        WeaponData data = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        // Too little weapon power opens PowerNotEnoughPopPage with 2 and the level instead of the
        // battle.
        if (data.power.Value < _Level.fire)
        {
            PageManager.Instance.PopPage(PageInfos.PowerNotEnoughPopPage, new object[] { 2, _Level });
            return;
        }
        // winTime is reset before the battle page opens with the level.
        PushgitManager.Instance.winTime = 0;
        PageManager.Instance.GoPage(PageInfos.EnterBlackList,new object[] { _Level });
        EventDispatcher.SendEvent(UIEventKeyDef.ShowLevelEP);
    }

    public void ClickLeft()
    {

        // num stays at 0 on the first level. RefushUI then re-derives num from the stored ID, so
        // the two stay in step.
        num--;
        if (num <= 0)
        {
            num = 0;
        }
        PlayerPrefs.SetInt("BlackListLevelID", list[num].id);

        RefushUI();

    }

    public void ClickRight()
    {
        num++;
        // num is clamped to the last index so that list[num] stays in range.
        if (num >= list.Count - 1)
        {
            num = list.Count - 1;
        }

        PlayerPrefs.SetInt("BlackListLevelID", list[num].id);
        RefushUI();
    }

    private void OnDisable()
    {
        // Hides the power warning icon when the widget is disabled. RefushUI shows it again if
        // power is still short.
        _Icon.gameObject.SetActive(false);
    }
}
