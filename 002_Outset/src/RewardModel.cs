/*
 * Runs the reward-mode panel: it picks a random unlocked stage as the reward level, keeps it in
 * PlayerPrefs under RewardModelLevel, shows its details and reward, and starts the battle.
 * ClickReward is the entry point; it reuses a saved level id or, when none is saved, broadcasts
 * RewardModel_RefreshRewardLevel, which RefreshRewardLevel handles by picking and saving one.
 * RefreshUI then draws the panel and reads ps, so Init must have run first. EnterGameIng checks
 * energy and sets the sub-level; when energy was full it also starts the recovery timer from
 * network time, then sends the battle event.
 */
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Outset;
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
public class RewardModel : WidgetBase {
    public Text StageDesc;
    public Text StageText;
    public Text StageName;
    public Text Ep;
    List<StageLevel> _stageLevelList = new List<StageLevel>();
    StageSelect Select;
    StageLevel Level;
    Stage stage;
    public GameObject LeftBtn;
    public GameObject RightBtn;
    public Text CurStage;
    public Text MaxStage;
    int _currentLevel;
    GameObject GreenCube;
    GameObject go;
    public StageAniCtrl Sac;
    List<GameObject> obj = new List<GameObject>();
    PlayerModuleStatus ps;
    int _playTimes;
    int Interval;
    List<StageLevel> NoLuckStageLevel = new List<StageLevel>();
    public MSClicked Msc;
    public Button StartBtn;
    bool IsGetNetTimeOver;
    public Text reawardtext;
    public Text ReawordPower;
    public Text CurPower;
    public Image _Mask;
    public Image _Icon;
    public int ID;
    public bool IsNeedId;
    public Image JsBg;
    public Text _EpNum;
    public Button DownLoad;
    public Slider DownLodingSlider;
    public Text CurrentDownLodingNum;
    public Button GoPart;
    public Text LeveupPartNum;
    public Image[] epicon;
    public override void Init(params object[] options)
    {
        // _playTimes is the cap read from the BountyModeEnergy static value, and ps.int1 is
        // compared with it as the count used so far; at or above the cap Interval is 0, otherwise
        // it is the levelcd of RewardLevel int1+1, e.g. int1 = 2 reads RewardLevel 3.
        _playTimes = (int)Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.BountyModeEnergy);
        ps = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus((int)ModuleType.RewardMode);
        if (ps.int1 >= _playTimes)
        {
            Interval = 0;
        }
        else
        {
             Interval = (int)DAO<RewardLevel>.GetById(ps.int1 + 1).levelcd;

        }
    }
    private void Update()
    {
        // Pressing Space deletes the saved reward level, so the next ClickReward chooses a new
        // one.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            UnityEngine.PlayerPrefs.DeleteKey("RewardModelLevel");
            
        }
    }
    void OnEnable()
    {
        EventDispatcher.RegEvent("RewardModel_RefreshRewardLevel", new EventDispatcher.OnEvent(RefreshRewardLevel));
        EventDispatcher.RegEvent("RewardModel_ClickReward", new EventDispatcher.OnEvent(ClickReward));
    }
    void OnDisable()
    {
        // Puts GreenCube back under the first child of go's second child before the panel hides.
        if (GreenCube != null)
        {
            if (go != null)
            {
                GreenCube.transform.SetParent(go.transform.GetChild(1).GetChild(0));
            }

        }
        EventDispatcher.UnRegEvent("RewardModel_ClickReward", new EventDispatcher.OnEvent(ClickReward));
        
    }

    public void SetGreen()
    {
        if (GreenCube == null)
        {

            return;
        }
    }
    public void ReafashPart()
    {
        // IsHaveLevelUp is used as a count: above zero, the shortcut button shows with that
        // number.
        if (Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUp > 0)
        {
            GoPart.gameObject.SetActive(true);
            LeveupPartNum.text = Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUp.ToString();
        }
        else
        {
            GoPart.gameObject.SetActive(false);
        }
        int id = Singleton<WeaponPartUpgradeManager>.Instance.GetLeveupWeaponId();
        // Old listeners are removed first so repeated refreshes don't stack GoPage calls; the
        // lambda keeps the weapon id read at refresh time.
        GoPart.onClick.RemoveAllListeners();
        GoPart.onClick.AddListener(() =>
        {
            Singleton<PageManager>.Instance.GoPage("Weaponpartinfopage", id);
        });
    }
    public void RefreshUI()
    {
        ReafashPart();
        // Chapters past the newest unlocked one are masked with question marks and cannot be
        // started.
        if (Sac.chaper>Singleton<StageManager>.Instance.GetNewestChapterUnLocked())
        {
            StageDesc.text ="?????";
            StageText.text="?????";
            StageName.text = "?????";
            CurStage.text = "?????";
            MaxStage.text ="?????";
            StartBtn.interactable = false;
            reawardtext.text = "????";
            JsBg.gameObject.SetActive(false);
            
            _EpNum.text = string.Empty;
        }
        else
        {
            StageText.text = Localization.Instance.GetText(stage.desc);
            StageName.text = Localization.Instance.GetText(stage.name);
            Ep.text = string.Format(Localization.Instance.GetText("mp14")+":");
            
            StartBtn.interactable = true;
            // Recommended power and gold base come from the last unlocked normal stage of the
            // newest unlocked chapter, not from the chosen reward stage.
            StageLevel dstage = Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(Singleton<StageManager>.Instance.GetNewestChapterUnLocked(), ChapterType.Normal);
            float fire = dstage.fire;
            if (ReawordPower != null)
            {
                ReawordPower.text = fire.ToString();
            }
            // Compares the primary weapon's power with that stage's fire value: red when lower,
            // green otherwise; without weapon data it shows 0 and the color is left unchanged.
            WeaponData userdata = Singleton<StorageManager>.Instance.GetWeaponData(Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
            if (userdata == null)
            {
                CurPower.text = "0";
             }
            else
            {
                CurPower.text = userdata.power.Value.ToString();
                if (userdata.power.Value < fire)
                {
                    CurPower.color=Color.red;

                }
                else
                {
                    CurPower.color = Color.green;
                }
            }
            // Reward is gold_base times the clearing factor of RewardLevel int1+1, truncated to
            // int; e.g. gold_base 150 and clearing 1.5 give 225.
            float dd = dstage.gold_base;
            float aa = DAO<RewardLevel>.GetById(ps.int1 + 1).clearing;
            reawardtext.text = ((int)(dd * aa)).ToString();
           
            // Enables the first Level.ep energy icons; e.g. ep 2 with five icons enables two.
            for (int i = 0; i < epicon.Length; i++)
            {
                if (i < Level.ep)
                {
                    epicon[i].enabled=true;
                    
                }
                else
                {
                    epicon[i].enabled = false;
                }
            }
            _EpNum.text = " " + Level.ep;
            if (JsBg != null)
            {
                // The JsBg badge shows only for stage numbers above 10.
                if (stage.no > 10)
                {
                    JsBg.gameObject.SetActive(true);
                }
                else
                {
                    JsBg.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Handler for RewardModel_RefreshRewardLevel: reads the previously saved id, picks a random
    /// entry from all unlocked stages, and re-rolls at most three times while the pick equals that
    /// id, keeping the third re-roll unchecked.
    /// </summary>
    public object[] RefreshRewardLevel(bool hasCallback, object[] options)
    {
            Int32 id = UnityEngine.PlayerPrefs.GetInt("RewardModelLevel", 0);
            if (id != 0)
            {
                Level = DAO<StageLevel>.GetById(id);
            }
            // The key is removed here and written again with the new pick at the end.
            UnityEngine.PlayerPrefs.DeleteKey("RewardModelLevel");
            NoLuckStageLevel = Singleton<StageManager>.Instance.GetAllNoLockStage();
            Level = NoLuckStageLevel[UnityEngine.Random.Range(0, NoLuckStageLevel.Count - 1)];

            int a = 0;

            while (true)
            {
                a++;
                if (Level.id == id)
                {
                    Level = NoLuckStageLevel[UnityEngine.Random.Range(0, NoLuckStageLevel.Count - 1)];
                    if (a == 3)
                    {
                        break;
                    }
                }
                else
                {

                    break;
                }

            }
            // The pick's stage number and chapter go into Select, so GetStageWithStageSelect
            // returns the matching Stage.
            Select.lIndex = Level.stage_no;
            Select.cIndex = Level.chapter_id;
            stage = Singleton<StageManager>.Instance.GetStageWithStageSelect(Select);
            // Saved so later ClickReward calls reuse this level until the key is deleted.
            UnityEngine.PlayerPrefs.SetInt("RewardModelLevel", Level.id);
            return null;
    }
   
    public void RefreshDate()
    {
    }

    object[] ClickReward(bool hasCallback, object[] options)
    {
        // A single option is taken as the StageSelect to show; any other count keeps the previous
        // Select.
        if (options.Length == 1)
        {
            Select = (StageSelect)options[0];
            _currentLevel = Select.lIndex;

        }

        Int32 id = UnityEngine.PlayerPrefs.GetInt("RewardModelLevel", 0);
        // No level is saved yet, so one is chosen through the RewardModel_RefreshRewardLevel
        // handler.
        if (id == 0)
        {
            EventDispatcher.SendEvent("RewardModel_RefreshRewardLevel", new object[] { });
        }
        else
        {
            Level = DAO<StageLevel>.GetById(id);
            Select.lIndex = Level.stage_no;
            Select.cIndex = Level.chapter_id;
            // Stage is looked up by the StageLevel id itself.
            stage = DAO<Stage>.GetById(id);
        }
        // With IsNeedId set, the inspector-set ID replaces both Level and stage, while Select
        // keeps its current indices.
        if (IsNeedId)
        {
            Level = DAO<StageLevel>.GetById(ID);
            stage = DAO<Stage>.GetById(ID);
        }

        RefreshUI();

        return null;
    }

    /// <summary>
    /// Moves Select one level up and reruns ClickReward through the event; ClickReward replaces
    /// lIndex with the saved level's stage_no whenever a level id is saved.
    /// </summary>
    public void ClickAdd()
    {
        Select.lIndex = Select.lIndex + 1;
        
        EventDispatcher.SendEvent("RewardModel_ClickReward", new object[] {Select});
    }
    public void ClickSub()
    {
        Select.lIndex = Select.lIndex - 1;

        EventDispatcher.SendEvent("RewardModel_ClickReward", new object[] { Select });
    }
    public void EnterGameIng()
    {
        // When PushgitManager's IsMaxEp flag is set, the energy check is skipped; otherwise having
        // no energy (ep - 1 below 0) calls NoHaveEp and stops.
        if (!Singleton<PushgitManager>.Instance.IsMaxEp)
        {
            if (Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep - 1 < 0)
            {
                if (!Singleton<PushgitManager>.Instance.IsMaxEp)
                {
                    Singleton<PushgitManager>.Instance.NoHaveEp();
                }
                else
                {
                    Singleton<PageManager>.Instance.PopPage("PopTiliPage");
                }
               
                return;
            }
        }
        int chaper = Select.cIndex;
        int level = Select.lIndex;
         LevelType levelType = Select.lType;
         ChapterType chapterType = Select.cType;
        Log.D("[SelectLevelPage]StageId: Chapter:{0}, Level:{1}, LevelType:{2}, Diffculty:{3}", chaper, level, levelType, chapterType);


        // The reward StageLevel id becomes the battle's sub-level; global buffs are cleared and
        // the survival page is marked as entered from the UI.
        Singleton<SectionManager>.Instance.SetSubLevelId(Level.id);
        Singleton<PVEGameManager>.Instance.ClearGlobalBuff();
        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIBack;

        // Only when energy is at its maximum and IsGetNetTime is set is network time fetched to
        // start the energy timer.
        if (Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep == Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp() && Singleton<UserRoleManager>.Instance.IsGetNetTime)
        {
            NetTimeService.Instance.GetNetTime((time) =>
            {
                // Turns the returned time string into seconds since the Unix epoch and writes it
                // as Int_1 of the EP module state, with the other ints at 0.
                System.DateTime Ax = new System.DateTime(1970, 1, 1, 0, 0, 0);
                double dd;
                TimeSpan s = (System.DateTime.Parse(time) - Ax);
                dd = s.TotalSeconds;


                Dictionary<string, string> writeModuleLogArgs = new Dictionary<string, string>();
                writeModuleLogArgs.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                writeModuleLogArgs.Add("type", ((int)ModuleType.EP).ToString());
                writeModuleLogArgs.Add("Int_1", dd + "");
                writeModuleLogArgs.Add("Int_2", 0 + "");
                writeModuleLogArgs.Add("Int_3", 0 + "");
                writeModuleLogArgs.Add("Int_4", 0 + "");
                writeModuleLogArgs.Add("Int_5", 0 + "");
                writeModuleLogArgs.Add("Int_6", 0 + "");
                module_state.Instance.UpdateModule_State(writeModuleLogArgs, (date) =>
                {
                }, null, null);
                Singleton<UserRoleManager>.Instance.currnettime =dd;
                // willtime is that moment plus EnergyRecoveryTime scaled by the VIP card's
                // energyPromote and truncated to int; e.g. 300 × 0.8 sets it 240 seconds later.
                Singleton<UserRoleManager>.Instance.willtime =  dd + (int)(Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyRecoveryTime)
                    * Singleton<FrameWork.Commercialization.VipController>.Instance.currentCard.energyPromote);
                Singleton<UserRoleManager>.Instance.IsStartEpTime = true;

            });
        }
        // Sent whether or not the network-time callback has run yet.
        EventDispatcher.SendEvent(UIEventKeyDef.SurvivalModePage_EnterBatter, new object[] { GlobalMiscData.GameMode.RewardMode });
    }
}
