/*
 * Shows a daily target-range level and starts its battle. ReafashUI first refreshes the
 * part-upgrade shortcut. It then either locks the panel while the target-range time window is not
 * complete, or fills in the level and enables entry when the level's chapter is unlocked.
 * Enterbattle checks ep, switches the game mode to TargetRange and raises the event that starts
 * the battle.
 */
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class DaliyTaskLevelInfo : WidgetBase
{
    public Text EPText;
    public Text StageName;
    public Text SrageDesc;
    public Text StageAward;

    public StageLevel stageLevel;

    public Button EnterBtn;

    public GameObject Over;
    public GameObject NoOver;

    public Material material;

    public Image _text;

    public Button GoPart;

    public Text LeveupPartNum;
    public void ReafashUI(StageLevel level)
    {
        ReafashPart();

        UpdateTime time = StageManager.Instance.GetTargetRangeTime();

        if (time != null)
        {
            // While the window is not Complete, the Over panel shows, the button is disabled and
            // given material, and the method returns before stageLevel is set, so stageLevel keeps
            // its previous value. A null time skips this lock.
            if (time.timeState != TimeState.Complete)
            {
                Over.SetActive(true);
                NoOver.SetActive(false);
                EnterBtn.interactable = false;
                EnterBtn.GetComponent<Animator>().enabled = false;
                EnterBtn.GetComponent<Image>().material = material;

                _text.enabled = false;
                return;
            }
        }

        stageLevel = level;
        EnterBtn.GetComponent<Image>().material = null;

        NoOver.SetActive(true);
        Over.SetActive(false);

        EPText.text = stageLevel.ep.ToString();

        StageName.text = Localization.Instance.GetText(DAO<Stage>.GetById(stageLevel.id).name);
        SrageDesc.text = Localization.Instance.GetText(DAO<Stage>.GetById(stageLevel.id).desc);


        // The award comes from the last unlocked level of the newest unlocked Normal chapter, not
        // from the level passed in.
        StageLevel new_level = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(StageManager.Instance.GetNewestChapterUnLocked(), ChapterType.Normal);

        StageAward.text = new_level.gold_base.ToString();

        // Entry is allowed only when the level's chapter is not beyond the newest unlocked
        // chapter. Chapter 5 with 4 unlocked disables the button.
        if (level.chapter_id > StageManager.Instance.GetNewestChapterUnLocked())
        {
            EnterBtn.interactable = false;
            EnterBtn.GetComponent<Animator>().enabled = false;

            _text.enabled = false;
        }
        else
        {
            EnterBtn.interactable = true;
            EnterBtn.GetComponent<Animator>().enabled = true;

            _text.enabled = true;
        }
    }

    public void ReafashPart()
    {
     if (WeaponPartUpgradeManager.Instance.IsHaveLevelUp>0)
        {
            GoPart.gameObject.SetActive(true);
            LeveupPartNum.text = WeaponPartUpgradeManager.Instance.IsHaveLevelUp.ToString();
        }
     else
        {
            GoPart.gameObject.SetActive(false);
        }
     int id = WeaponPartUpgradeManager.Instance.GetLeveupWeaponId();
     // Old listeners are removed so that each refresh leaves exactly one handler, bound to the id
     // read at this refresh.
     GoPart.onClick.RemoveAllListeners();
     GoPart.onClick.AddListener(() => {
         PageManager.Instance.GoPage("Weaponpartinfopage",new object[] { id,null } );
     } );
        
    }

    public void Enterbattle()
    {
        // Entry needs at least 1 ep unless IsMaxEp is set. Otherwise PopTiliPage opens instead.
        if (PushgitManager.Instance.IsMaxEp == false && UserRoleManager.Instance.userRoleInfo.srvData.ep - 1 < 0)
        {
            PageManager.Instance.PopPage(PageInfos.PopTiliPage, new object[] { });
            return;
        }

        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.TargetRange;
        EventDispatcher.SendEvent(UIEventKeyDef.SurvivalModePage_EnterBatter);
    }

}
