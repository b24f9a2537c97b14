/*
 * Boss health panel that adds a ten-segment break gauge, made of children named Break0, Break1 and
 * so on under a BreakGround child. UpdateBreakProgress spreads a fraction from 0 to 1 across the
 * segments. SetBreakTime starts a break; after a two-second coroutine, Update counts elapsed time
 * and redraws the gauge through ReBreakProgress until it refills. Init must run first, because it
 * instantiates the panel and fills bosspanl and the segment array that the other methods use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;
/// <summary>
/// BOSS UI管理器
/// </summary>
public class BossBattleInforUIAgent : UIAgent
{
    private ProgressBar _breakProgressBar;
    public GameObject panelbreakPrefab;

    /// <summary>
    /// Last fraction drawn, kept so ShowProgressBar can redraw it when the bar is reactivated.
    /// </summary>
    private float _breakprogress = 0;

    Transform breakGround;
    private ProgressBar[] _breakprogressArray;
    /// <summary>
    /// BossBreakTime counts up from 0 during a break, ShowTimeText counts down from the total for
    /// display, and BossBreakTimeTotal is the length SetBreakTime sets.
    /// </summary>
    private float BossBreakTime;
    private float BossBreakTimeTotal;
    private float ShowTimeText;
    private bool IsBreakTime;
    private BossPanel bosspanl;   
    void Start()
    {
    }
    /// <summary>
    /// 帧更新
    /// </summary>
    public override void Update()
    {
        // Example: with a 5 s total and 2.5 s elapsed, ReBreakProgress computes segment 5, so
        // segments 0–4 show full.
        if (IsBreakTime)
        {          
            ShowTimeText -= Time.deltaTime;
            BossBreakTime += Time.deltaTime;
            bosspanl.BreakTimeText.text = ShowTimeText.ToString("0.0");
            ReBreakProgress(BossBreakTime);
        }   
    }

    /// <summary>
    /// 初始化Boss指示器
    /// </summary>
    public override void Init(Pawn owner)
    {
        this._owner = owner;        
        InitBossIndicae();
    }
    /// <summary>
    /// 初始化Boss指示器
    /// </summary>
    private void InitBossIndicae()
    {
        // Only the first call builds the panel; later calls keep the existing instance.
        if (_panelRT == null)
        {
            //处理资源加入Pool管理
            GameObject go = (GameObject)GameObject.Instantiate(panelPrefab);
            _name = go.GetComponent<UserNameAndTitle>();
            _botPanel = go.GetComponent<BotPanel>();
            bosspanl = go.GetComponent<BossPanel>();
            go.transform.SetParent(_canvasTransform, false);
            go.transform.localScale = new Vector3(1, 1, 1);
            _panelRT = go.GetComponent<RectTransform>();
            _panelRT.SetAsFirstSibling();
            TryToGetProgressBar(go);
            TryTobreakGetProgressBar(go);
            HidePanel();
        }
    }

    /// <summary>
    /// Empty here, so the call at the end of InitBossIndicae hides nothing.
    /// </summary>
    public override void HidePanel(bool hideAll = false)
    {
    }

    /// <summary>
    /// Nothing is shown for a dead owner or when HideHP is set.
    /// </summary>
    public override void ShowPanel()
    {
        if (!_owner.IsAlived)
        {
            return;
        }
        if (HideHP)
        {
            return;
        }
        ShowProgressBar();
        if (_botPanel != null)
            _botPanel.ShowPanel();
    }

    protected override void ShowProgressBar()
    {
        base.ShowProgressBar();
        if (_breakProgressBar != null && !_breakProgressBar.gameObject.activeSelf)
        {
            _breakProgressBar.gameObject.SetActive(true);
            UpdateBreakProgress(_breakprogress);
        }
    }

    /// <summary>
    /// Clamps to at most 1, fills whole segments, then sets the partial one; indices up to 9 are
    /// written, so at least ten segments are needed. Example: p = 0.37 gives num = 3, so segments
    /// 0–2 are full, 3–9 are cleared, segment 3 gets about 0.7, and segments 4–9 turn their
    /// animation on. At p = 1 all ten segments are full and the partial step is skipped.
    /// </summary>
    public override void UpdateBreakProgress(float p)
    {
        if (p > 1)
            p = 1;
        _breakprogress = p;
        int num = (int)Math.Floor(_breakprogress * 10);
        for (int i = 0; i < num; i++)
        {
            _breakprogressArray[i].SetProgress(1);
            _breakprogressArray[i]._progressAnimation.gameObject.SetActive(false);
        }
        if (num < 10)
        {
            for (int i = 0; i < num + 1; i++)
            {                
                _breakprogressArray[i]._progressTransform.GetComponent<Image>().color = new Color32(225, 216, 208, 255);
            }
            for (int i = 9; i > num - 1; i--)
            {
                _breakprogressArray[i].SetProgress(0);
                if (i < 9)
                {
                    _breakprogressArray[i + 1]._progressAnimation.gameObject.SetActive(true);
                }
            }
            // At exactly 0 the loop above switched on the animations of segments 1–9 only, so
            // segment 0's is switched on here.
            if (_breakprogress <= 0)
            {
                _breakprogressArray[0]._progressAnimation.gameObject.SetActive(true);
            }
            _breakprogressArray[num].SetProgress(_breakprogress * 10 - (float)Math.Floor(_breakprogress * 10));
        }
    }

    protected void TryTobreakGetProgressBar(GameObject go)
    {                   
            breakGround = go.transform.Find("BreakGround");
            // Sized by child count but filled by name, so a slot stays null when no child is named
            // Break plus that index.
            _breakprogressArray = new ProgressBar[breakGround.childCount];
            for (int i = 0; i < breakGround.childCount; i++)
            {
                if (breakGround.Find("Break" + i.ToString()) != null)
                {
                    _breakprogressArray[i] = breakGround.Find("Break" + i.ToString()).GetComponent<ProgressBar>();
                    if (_breakprogressArray[i] != null)
                    {
                        _breakprogressArray[i].IsNeedAnimation = true;
                        _breakprogressArray[i].SetProgress(1);
                    }
                }
            }
    }

    /// <summary>
    /// Strike type 0 hides the whole break gauge; every type is still passed to the bottom panel.
    /// </summary>
    public override void GetBossProperty(int BossStrikeTypeID)
    {
        if (BossStrikeTypeID == 0)
        {
            breakGround.gameObject.SetActive(false);
        }
        _botPanel.SetBossProperty(BossStrikeTypeID);
    }

    /// <summary>
    /// The bottom panel shows the text the base class builds; HP itself is returned unchanged.
    /// </summary>
    public override float BossHPText(float HP)
    {
        _botPanel.HpText(base.BossHPText(HP));
        return HP;
    }
    public void ReBreakProgress(float recover)
    {
        bosspanl.BreakShieldLight.SetActive(false);
        IsBreakTime = true;
        // Returns before dividing by a zero total, after IsBreakTime has already been set.
        if(BossBreakTimeTotal<=0)
        {
            return;
        }
            bosspanl.BreakTimeText.gameObject.SetActive(true);
        // recover / total * 10 picks the segment; each step below runs only while that segment is
        // active in the hierarchy.
        int num = (int)Math.Floor(recover / BossBreakTimeTotal * 10);
        if (num < 10)
        {
            for (int i = 0; i < num; i++)
            {
                if (_breakprogressArray[num].gameObject.activeInHierarchy)
                {
                    _breakprogressArray[i].SetProgress(1);
                    
                }
                _breakprogressArray[i]._progressAnimation.gameObject.SetActive(false);
            }
            for (int i = 0; i < num + 1; i++)
            {
                if (_breakprogressArray[num].gameObject.activeInHierarchy)
                {
                    _breakprogressArray[i]._progressTransform.GetComponent<Image>().color = new Color32(225, 216, 208, 255);
                }
            }
            for (int i = 9; i > num - 1; i--)
            {
                if (_breakprogressArray[num].gameObject.activeInHierarchy)
                {
                    _breakprogressArray[i].SetProgress(0);

                }
            }
            if (_breakprogressArray[num].gameObject.activeInHierarchy)
            {
                _breakprogressArray[num].SetProgress(recover / BossBreakTimeTotal * 10 - (float)Math.Floor(recover / BossBreakTimeTotal * 10));

            }
        }
        else if (num>=10)
        {
            // Once the gauge is full, Loricae is shown, the timer is hidden, and the break ends
            // with elapsed time reset to 0.
            bosspanl.Loricae.SetActive(true);
            for (int i = 0; i < 10 ; i++)
            {
                _breakprogressArray[i]._progressTransform.GetComponent<Image>().color = new Color32(225, 216, 208, 255);

            }
            bosspanl.BreakTimeText.gameObject.SetActive(false);
            BossBreakTime = 0;
            IsBreakTime = false;
        }
    }

    /// <summary>
    /// Light and particles start at once, and the coroutine sets IsBreakTime two seconds later.
    /// BossBreakTime is not reset here; it returns to 0 only when a break completes.
    /// </summary>
    public bool SetBreakTime(bool IsBreak, float time)
    {
        bosspanl.BreakShieldLight.SetActive(true);
        bosspanl.Particle.Play();
        StartCoroutine(playAni(IsBreak));
        ShowTimeText = BossBreakTimeTotal = time;
        return IsBreak;
    }

    IEnumerator playAni(bool IsBreak)
    {
       yield return new WaitForSeconds(2);
        IsBreakTime = IsBreak;
        bosspanl.Loricae.SetActive(false);
    }
}
