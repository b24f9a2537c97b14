/*
 * Pause overlay for an in-battle level. Show opens it only while a battle is processing, freezes
 * time, pauses the game outside PVP and fills in the task and stage text; Hide and OnClickContinue
 * restore time and close it. PauseBtn restarts the current stage through StageStartService when
 * energy (ep) is above a floor that depends on the mode, and otherwise shows PopTiliObj. OnEnable
 * hides the control button effects and OnDisable reopens them, so the overlay's active state
 * drives them.
 */
using UnityEngine;
using System.Collections;
using Outset;

using System.Collections.Generic;
using LitJson;
using System;
using FrameWork.Commercialization;

public class PausePage : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable only for challenge or PVP games; in other modes it keeps whatever value it
    /// held before.
    /// </summary>
    private SysShowInGameTask _currentTask;
    /// <summary>
    /// Taken from GlobalMiscData each time Show runs.
    /// </summary>
    private float _sensitivity;
    public UnityEngine.UI.Text TaskInfo;
    public UnityEngine.UI.Text StageInfo;
    public GameObject Settingpage;
    public GameObject PopTiliObj;

    void OnEnable()
    {
        // Runs on every activation, including the one Show makes.
        Adunion4Unity.Instance.ShowFullScreenAd("11");
        if (GlobalMiscData.Instance.isChallengeGame())
        {
            _currentTask = (SysShowInGameTask)FrameWork.Singleton<SystemTaskManager>.Instance.CurrentChallengeTask;
        }
        else if (GlobalMiscData.Instance.isPVPGame())
        {
            _currentTask = (SysShowInGameTask)FrameWork.Singleton<SystemTaskManager>.Instance.CurrentPVPTask;
        }
        PVEUIManager.Instance.control.HideBtEffect();
    }
    void OnDisable()
    {
        PVEUIManager.Instance.control.OpenBtEffect();
    }

    public void OnClickAbort()
    {
        // Game end is reported before the level selection page opens.
        TaskManager.NotifyGameEnd(null);
        int stageId = SectionManager.Instance.CurLevelId;
        PVEUIManager.Instance.GoSelectLevelPage();
    }

    public void OnClickContinue()
    {
        GameRoot.Instance.ResumeGame();
        Hide();
        // Show turns the top menu on, so it is turned off again here.
        FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(false);

    }

    public void Hide()
    {

        // While isInBt is set, time resumes slowed to a tenth instead of full speed.
        if (BtManager.Instance.isInBt)
        {
            
            Time.timeScale = 0.1f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
        Debug.Log("GameObject" + gameObject);
        // Unity's overloaded null check keeps a destroyed component from being deactivated.
        if (transform != null)
        {
            gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        Debug.Log("PausePage(Show)");
        // When no battle is processing, the call returns without activating or pausing anything.
        if (PVELevelManager.Instance.IsBattleProcessing == true && transform != null)
        {
            gameObject.SetActive(true);
            if (!GlobalMiscData.Instance.isPVPGame())
            {
                GameRoot.Instance.PauseGame();
            }
            _sensitivity = GlobalMiscData.Instance.Sensitivity;
            var chapterId = SectionManager.Instance.CurChapterId;
            var levelIndex = SectionManager.Instance.CurLevelIndex;
            var stageId = SectionManager.Instance.CurStage;



            // Freezes scaled time in every mode, including PVP, where PauseGame is skipped.
            Time.timeScale = 0.0f;
            // Reads the last entry of _levelResult, so indicator.lenght must be at least 1 when
            // the overlay opens.
            TaskInfo.text = Localization.Instance.GetText(PVEUIManager.Instance.indicator._levelResult[PVEUIManager.Instance.indicator.lenght - 1].desc);
            StageInfo.text = Localization.Instance.GetText(DAO<Stage>.GetById(SectionManager.Instance.CurLevelId).desc);
            FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(true);
        }
    }

    public void PauseBtn()
    {
        Debug.Log("PausePage(PauseBtn)");
        FrameWork.Singleton<HudManager>.Instance.PopWaitView();
        int temp = 0;
        // temp is the energy floor, and ep must be above it: one point is enough in most modes,
        // but BlackList needs at least two.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
        {
            temp = 1;
        }
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep > temp)
        {
            TaskManager.NotifyGameEnd(null);
            int stageId = SectionManager.Instance.CurLevelId;
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("id", stageId + string.Empty);
            UserRoleInfo userInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
            args.Add("pid", userInfo.srvData.id.ToString());
            // Only BlackList games send a mode value of 2 with the stage start request.
            if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
            {
                args.Add("mode", 2.ToString());
            }
            // A recovery timer is started from server time only when energy is exactly at its
            // maximum and net time is available.
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp() && FrameWork.Singleton<UserRoleManager>.Instance.IsGetNetTime == true)
            {
                NetTimeService.Instance.GetNetTime(delegate(string time)
                {
                    System.DateTime unixEpoch = new System.DateTime(1970, 1, 1);
                    // The difference is taken in seconds since the Unix epoch, so a time one day
                    // after the epoch gives 86400.
                    double millis = (DateTime.Parse(time) - unixEpoch).TotalSeconds;

                    Dictionary<string, string> tempDic = new Dictionary<string, string>();
                    tempDic.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                    tempDic.Add("type", "301");
                    tempDic.Add("Int_1", millis.ToString());
                    tempDic.Add("Int_2", "0");
                    tempDic.Add("Int_3", "0");
                    tempDic.Add("Int_4", "0");
                    tempDic.Add("Int_5", "0");
                    tempDic.Add("Int_6", "0");
                    module_state.Instance.UpdateModule_State(tempDic, (JsonData date) => { return; }, null, null);
                    FrameWork.Singleton<UserRoleManager>.Instance.currnettime = millis;
                    // The next recovery moment is the current time plus the recovery time scaled
                    // by the VIP card's energyPromote, truncated to an int; 300 times 1.5 adds
                    // 450.
                    FrameWork.Singleton<UserRoleManager>.Instance.willtime = millis + (int)(FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyRecoveryTime) * VipController.Instance.currentCard.energyPromote);
                    FrameWork.Singleton<UserRoleManager>.Instance.IsStartEpTime = true;
                }, null);


            }
            // The success callback marks the game over, stops the music and loads the stage's
            // scene; both failure callbacks do nothing.
            StageStartService.Instance.stageStart(args, (JsonData data) =>
            {
                SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIBack;

                FrameWork.Singleton<TaskManager>.Instance.GameOverChecked = true;
                FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
                StageLevel stageLevelTemp = DAO<StageLevel>.GetById(stageId);
                // If no StageLevel matches stageId, no scene is loaded.
                if (stageLevelTemp != null)
                {

                    // Every branch below loads the same scene_name, so the chapter checks do not
                    // change the destination.
                    if (StageManager.Instance.IsNewChapterUnLocked() && !StageManager.Instance.IsNewestChapterStoryStartShowed() && GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
                    {
                        int chapterId = StageManager.Instance.GetNewestChapterUnLocked();
                        if (StageManager.Instance.GetFirstStageLevelIdOfChapter(chapterId) == stageId && chapterId < 3)
                        {
                            FrameWork.Singleton<PageManager>.Instance.GoScene(stageLevelTemp.scene_name);
                        }
                        else
                        {
                            FrameWork.Singleton<PageManager>.Instance.GoScene(stageLevelTemp.scene_name);
                        }
                    }
                    else
                    {
                        FrameWork.Singleton<PageManager>.Instance.GoScene(stageLevelTemp.scene_name);
                    }

                }

            }, (code) => { }, (code) => { });
        }
        else
        {
            // When energy is too low, the wait view opened above is hidden and PopTiliObj is shown
            // instead of starting the stage.
            FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
            PopTiliObj.SetActive(true);
        }
    }

    public void SetingClick()
    {
        Settingpage.gameObject.SetActive(true);
        // Invoke counts scaled time, so timeScale must be nonzero for changetime to fire; it runs
        // 0.5 s later and freezes time again.
        Time.timeScale = 1f;
        Invoke("changetime", 0.5f);


    }
    public void changetime()
    {
        Time.timeScale = 0f;
    }
    /// <summary>
    /// WaitForSeconds also uses scaled time, so the ad call comes only after 2 s of running game
    /// time.
    /// </summary>
    public IEnumerator ShowDelay()
    {
        yield return new WaitForSeconds(2f);
        Adunion4Unity.Instance.ShowFullScreenAd("11");
    }
}
