/*
 * Drives the HUD kill and headshot feedback. ShowComboInfo is the entry point, and it acts only in
 * SinglePVE or RewardMode. It calls ShowKill, which counts the kill, records the victim in
 * MultipleComboList, shows the kill count, and picks a headshot label and sprite from the streak
 * counts. ShowKill also reports double and triple headshot streaks to TaskManager and sets OnTime.
 * Update hides those widgets about one second after OnTime is set, and while isComboShow is true
 * it drains Assess_Score into comboProgress. ClearCountKill resets the kill counter between
 * streaks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Outset;
using System.Collections.Generic;
using DG.Tweening;

[Serializable]
public class ComboManager : MonoBehaviour
{
    public Sprite[] ShootHeadIcons;
    public Sprite[] ShootIcons;
    public Sprite[] ShootIcons2;
    public Sprite[] comboSigns;
    //combo相关 
    public Image comboNum;
    public GameObject comboNumAniManager;
    public Image comboNum2;
    public Image comboSign;
    public ProgressBar comboProgress;

    //爆头
    public Text comboHeadNum;
    public Text leftComboBG;
    public Image rightComboBG;
    public Image HRrightCombo;

    public Text killNum;

    public Sprite HeadShot;
    public Sprite OnHeadShot;
    public Sprite doubleKill;
    public Sprite tripleKill;

    private int currHeadCombo;
    private bool isComboShow;
    private float comboHTime;
    private float attenuator;
    private int RankLevel;

    /// <summary>
    /// Assess_Score at or above this value fills comboProgress; with the default 8, a score of 4
    /// shows half a bar. ShowComboHitIcon also uses it to reset comboHTime.
    /// </summary>
    public float Constant_Duration = 8f;//8秒换算

    private float Times;
    private bool OnTime;
    private int Kill;
    public int RankLv { get { return RankLevel; } }
    public int CountKill { get { return _countkill; } }
    /// <summary>
    /// Goes up by one on every ShowKill call and returns to zero only in ClearCountKill.
    /// </summary>
    private int _countkill=0;

    private bool isMultipleCombo;
    /// <summary>
    /// Gets one TaskEventData per ShowKill. ClearCountKill empties it only when _countkill is 2 or
    /// more, so a single kill's entry stays in the list.
    /// </summary>
    private List<TaskEventData> MultipleComboList = new List<TaskEventData>();//记录最近几杀

    // Use this for initialization
    void Awake()
    {
        // RankLevel starts at 1 and is read through RankLv.
        RankLevel = 1;
        HideAll();
    }

    /// <summary>
    /// Resets the headshot streak and hides comboSign. Unlike HideAll, it leaves killNum as it is.
    /// </summary>
    public void ClearComboInfo()
    {
        currHeadCombo = 0;
        HRrightCombo.gameObject.SetActive(false);
        comboHeadNum.gameObject.SetActive(false);
        rightComboBG.gameObject.SetActive(false);
        leftComboBG.gameObject.SetActive(false);

        comboSign.gameObject.SetActive(false);
        comboProgress.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only data.KillCount, data.HeadShot, data.OnHeadShot and victim reach the display; in any
    /// other game mode the call does nothing.
    /// </summary>
    public void ShowComboInfo(int comboLevel, float score, bool headshoot, Vector3 hitPoint, BattleDataManager data,Pawn victim)
    {
       
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE
            || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
        {
            ShowKill(data.KillCount, data.HeadShot, data.OnHeadShot, victim);
        }
    }
    public void ClearCountKill()
    {
        // Both branches clear the list, so it empties for any count of 2 or more. At 0 or 1 the
        // entries stay while the counter is still zeroed below.
        if (_countkill == 2) {
            for (int i = 0; i < MultipleComboList.Count; i++) {  
            }
            MultipleComboList.Clear();     
        }
        else if(_countkill >= 3)
        {
            for (int i = 0; i < MultipleComboList.Count; i++) { 
            }
            MultipleComboList.Clear();      
        }
         isMultipleCombo = true; ;
        _countkill = 0;
    }
    /// <summary>
    /// 连杀显示
    /// </summary>
    /// <param name="killCount"></param>
    /// <param name="headshoot"></param>
    private void ShowKill(int killCount, int headshoot, int OnheadShot,Pawn victim)
    {
        // Counted before any display work, so every call adds one, even when killCount is 0.
        _countkill += 1 ;
       
        TaskEventData task = new TaskEventData();
        task.victim = victim;
        
        // A kill count of zero or less hides the number and its background.
        if (killCount > 0)
        {
            killNum.gameObject.SetActive(true);
            leftComboBG.gameObject.SetActive(true);
            killNum.text = killCount.ToString();
        }
        else
        {
            killNum.gameObject.SetActive(false);
            leftComboBG.gameObject.SetActive(false);
        }
        MultipleComboList.Add(task);
       
        // Only a value of exactly 1 gives the single-headshot label. These checks are separate
        // ifs, so later ones overwrite the text and sprite. For example, headshoot 2 with
        // OnheadShot 3 ends on tripleKill and fires both OnComboHeadShoot and OnTribleHeadShoot.
        if (headshoot > 0 && headshoot < 2)
        {
            
            comboHeadNum.gameObject.SetActive(true);
            HRrightCombo.gameObject.SetActive(true);
            comboHeadNum.text = "爆头";
            HRrightCombo.sprite = HeadShot;

        }
        if (headshoot >= 2)
        {
            
            comboHeadNum.gameObject.SetActive(true);

            HRrightCombo.gameObject.SetActive(true);
            comboHeadNum.text = "连爆";
            HRrightCombo.sprite = OnHeadShot;
            FrameWork.Singleton<TaskManager>.Instance.OnComboHeadShoot(task);
        }
        // Only the values 2 and 3 change the label here; any other value keeps what the headshoot
        // checks set.
        if (OnheadShot == 2)
        {
            
            comboHeadNum.gameObject.SetActive(true);
            HRrightCombo.gameObject.SetActive(true);
            comboHeadNum.text = "双杀爆头";
            HRrightCombo.sprite = doubleKill;
            FrameWork.Singleton<TaskManager>.Instance.OnDoubleHeadShoot(task);

        }
        if (OnheadShot == 3)
        {
            
            comboHeadNum.gameObject.SetActive(true);

            HRrightCombo.gameObject.SetActive(true);
            comboHeadNum.text = "多杀爆头";
            HRrightCombo.sprite = tripleKill;
            FrameWork.Singleton<TaskManager>.Instance.OnTribleHeadShoot(task);
        }

        // Starts the one-second hide timer in Update. Times is not reset here, so a second kill
        // 0.8 s after the first is hidden 0.2 s later.
        OnTime = true;
    }

    private void ShowComboHitIcon(bool headshoot, int comboLevel)
    {
        if (headshoot)
        {
            comboHTime = Constant_Duration;
            currHeadCombo += 1;
            Sprite icon;
            // Clamps the sprite index. With 4 icons, streak 3 uses index 2, streak 4 uses index 3,
            // and streak 7 also uses index 3.
            int index = currHeadCombo < ShootHeadIcons.Length ? (currHeadCombo - 1) : (ShootHeadIcons.Length - 1);
            icon = ShootHeadIcons[index];
            if (currHeadCombo > 1)
            {
                comboHeadNum.text = currHeadCombo.ToString();
                comboHeadNum.gameObject.SetActive(true);
                comboHeadNum.color = new Color(225f / 255f, 216f / 255f, 208f / 255f, 225f);

            }
            rightComboBG.gameObject.SetActive(true);
            rightComboBG.color = new Color(0, 0, 0);
            // Above 4 headshots the number turns red; above 9 the right background turns red as
            // well.
            if (currHeadCombo > 4)
            {
                comboHeadNum.gameObject.SetActive(false);
                comboHeadNum.gameObject.SetActive(true);
                HRrightCombo.gameObject.SetActive(true);
                comboHeadNum.color = new Color(255, 0, 0);
                if (currHeadCombo > 9)
                {
                    rightComboBG.color = new Color(255, 0, 0);
                }
            }
        }
        else
        {
            // comboLevel must be between 1 and comboSigns.Length, or the index is out of range.
            comboSign.sprite = comboSigns[comboLevel - 1];
        }
    }

    public void HideAll()

    {
        comboProgress.gameObject.SetActive(false);
      
        comboHeadNum.gameObject.SetActive(false);
        HRrightCombo.gameObject.SetActive(false);
        rightComboBG.gameObject.SetActive(false);
        leftComboBG.gameObject.SetActive(false);
        killNum.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (isComboShow)
        {
            if (PVEGameManager.Instance.DataManager.Assess_Score > 0)
            {               
                    // The bar drains only while the local player exists and is not in the Move
                    // state, so it freezes while the player moves.
                    if (ActorManager.Instance.LocalPlayer != null && ActorManager.Instance.LocalPlayer.AIAgent.StateMech._state != AI_STATE.Move)
                    {
                        if (PVEGameManager.Instance.DataManager.Assess_Score >= Constant_Duration)
                        { comboProgress.SetProgress(1); }
                        else
                        {
                            comboProgress.SetProgress(PVEGameManager.Instance.DataManager.Assess_Score / Constant_Duration);
                        }
                        // Drains by Time.deltaTime * attenuator per frame; once the score reaches
                        // 0 or below, the bar is set to 0.
                        PVEGameManager.Instance.DataManager.Assess_Score -= Time.deltaTime * attenuator;
                       
                        }
            }
            else
            {
                comboProgress.SetProgress(0);
            }

        }
        //控制显示时间

        if (OnTime)
        {
            Times += Time.deltaTime;

            // After one second it hides the kill and headshot widgets, but rightComboBG stays
            // visible.
            if (Times >= 1)
            {             
               
                comboHeadNum.gameObject.SetActive(false);
                HRrightCombo.gameObject.SetActive(false);
                leftComboBG.gameObject.SetActive(false);
                killNum.gameObject.SetActive(false);
                OnTime = false;
                Times = 0;             

            }
        }

    }
}
