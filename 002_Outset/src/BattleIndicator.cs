/*
 * Drives the in-battle HUD: the burst gauge and bullet pips, hit and kill flashes, floating damage
 * numbers, kill-type icons, the fire cooldown ring, team member relays and the staged task panel.
 * Kill icons run through the ShootHeadTextShow coroutine, which raises phase flags that Update
 * acts on each frame, so the coroutine and Update share IconDeleteTime, t and those flags. Every
 * timer in Update uses unscaled time, so these effects keep running after TaskShow and
 * ShowTrialWeapon set Time.timeScale to 0. Task progress is handled by ShowTaskLabel. The public
 * completion flags and SetExcuteNUm feed it, and it advances lenght and redraws itself
 * recursively.
 */
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 战斗内HUD动态效果的设置
/// 普通的击杀显示
/// </summary>
public class BattleIndicator : MonoBehaviour
{
    public GameObject btshow;
    public GameObject btmask;
    public Text btvalue;
    public GameObject[] btvlueshow;
    public GameObject[] btbullet;
    public Image Btprogress;


    /// <summary>
    /// Execution count for type 28 tasks, set by SetExcuteNUm and compared against the task's
    /// param1.
    /// </summary>
    private int executenum;

    

    /// <summary>
    /// Animator trigger names; ShowHitDamage picks one at random for each damage number.
    /// </summary>
    private string[] damageNum_anis = new string[3] {"up", "left", "right"};
    //任务界面的任务文字和任务进度值的绑定
    public Label TaskLabel;
    public Text TaskNumCount;

    public DamageFromIndicator damageFromIndicator;
    public PlayerBeHitShow playerBeHitShow;
    public HealthIndicator healthIndicator;

    private AudioSource fullenergy;

    public Text timmer;

    public GameObject damageNum;
    public GameObject teamKill;

    /// <summary>
    /// ShowHitDamage adds each spawned number here so DamgaeNumClear and ClearTmpText can reach it
    /// before its timed despawn.
    /// </summary>
    private List<GameObject> _tempList = new List<GameObject>();

    /// <summary>
    /// Team member units keyed by instance id; the relay methods ignore ids with no entry.
    /// </summary>
    private Dictionary<int, TeamUnit> teamUnits = new Dictionary<int, TeamUnit>();

    public Color[] damageColors;
    private string headScore;
    private string commoScore;

    public Image shootcd;
    /// <summary>
    /// _shootcd holds the full fire delay and _shootCdTimer the time left; Update divides them to
    /// get the ring's fill.
    /// </summary>
    private float _shootcd;
    private float _shootCdTimer;

    private AIPlayerBase player;

    /// <summary>
    /// Completion checks in ShowTaskLabel only run while this is false; an advance sets it to true
    /// so the next task is first shown without being checked, and every pass that reaches the end
    /// clears it again.
    /// </summary>
    private bool IsInitTask = true;//初始化

    public Label[] NewTaskLable;
    public Text[] NewTaskNumCount;
    public Image[] TaskBG;
    public GameObject[] Taskobj;

    /// <summary>
    /// Completion signals read by ShowTaskLabel for task types 1, 13, 30 and 21 in that order; all
    /// are cleared at the end of ShowTaskLabel, so a flag must be set right before the call that
    /// should act on it.
    /// </summary>
    public bool IsKillAll;
    public bool IsKilltarget;
    public bool IsTimeOver;
    public bool IsMbRun;

    public GameObject[] hsnum;
    private bool ishsshow = false;
    private string str;
    public Text ShootText;
    public ProgressBar FrendPro;

    public Sprite HeadShootIcon;
    public Sprite ChestKillIcon;
    public Sprite LimbaKillIcon;
    private Sprite sp;
    public Image ShootImage;
    //hit和kill特效
    public CanvasGroup KillImage;
    private bool IsKillImage = false;

    public CanvasGroup HitImage;
    private bool IsHitImage = false;
    public Image HitFDY;
    /// <summary>
    /// TextShowTime and WaitShowTime count down in Update; Start keeps their starting values in a
    /// and b.
    /// </summary>
    public float TextShowTime = 0.1f;
    public float WaitShowTime = 2f;
    public float IconShowTime = 5f;
    public string HeadShoot = "HeadShoot";
    public string Continuity = "ContinuityKill";
    public string ChestKill = "ChestKill";
    public string LimbaKill = "LimbaKill";
    /// <summary>
    /// Also serves as the live countdown of the kill icon sequence, which the coroutine and Update
    /// overwrite; iconHoldTime keeps the inspector value so it can be restored.
    /// </summary>
    public float IconDeleteTime = 1f;

    public GameObject TaskShowUIObj;//任务内弹出
    public GameObject TaskShowUIBubble;
    public Image TaskShowUI;
    public Label TaskShowText;
    public Label TaskTargetText;
    public Label TaskStageName;
    public bool isShowedTargetTask = false;

    public GameObject WeaponBuble;//试用武器弹出
    public GameObject EnterMask;
    public Image WeaponIcon;
    public Text WeaponName;

    public GameObject DaliyTask;
    public Text HitNum;

    private bool IsStartIE;
    private bool IsStartShowTime;
    private float iconHoldTime;
    private float a;
    private float b;
    private float t;
    private bool IsStartDelete;
    public bool IsLeveltype;
    /// <summary>
    /// Task rows of the current level in phase order, rebuilt on every ShowTaskLabel call.
    /// </summary>
    public List<LevelResult> _levelResult = new List<LevelResult>();
    private bool canhide = true;
    /// <summary>
    /// One-based position of the current task within _levelResult; each completed task increments
    /// it.
    /// </summary>
    public int lenght = 1;

    /// <summary>
    /// Seconds the kill and hit flashes stay visible, reset to 0.15 after each fade.
    /// </summary>
    private float killtime = 0.15f;//hit和kill的特效停留时间
    private float hittime = 0.15f;

    public void SetFrendPro(float f)
    {
        FrendPro.SetProgress(f);
    }

    public void ShowBtBullet(int k)
    {
        // Activates the first k entries and hides the rest. For example k = 2 with five pips shows
        // pips 0 and 1. A k of 0 or less hides all of them, and a k past the end shows all of
        // them.
        for (int i = 0; i < btbullet.Length; i++)
        {
            btbullet[i].gameObject.SetActive(false);
            if (i < k)
            {
                btbullet[i].gameObject.SetActive(true);
            }
        }
    }
    //血条上那一层黑色遮罩
    public void ShBtmask(bool isshow)
    {
        btmask.gameObject.SetActive(isshow);
    }
    //血条值的清空
    public void BtVulaZero()
    {
        btvlueshow[0].gameObject.SetActive(false);
        btvlueshow[1].gameObject.SetActive(false);
        btvlueshow[2].gameObject.SetActive(false);
    }
    //显示不同的bt值
    public void ShowBtVNUM(int num)
    {
        // Clearing all three first leaves at most one visible; 0 and any value outside 1 to 3
        // leave them all hidden.
        BtVulaZero();
        switch (num)
        {
            case 0:
                break;
            case 1:
                btvlueshow[0].gameObject.SetActive(true);
                break;
            case 2:
                btvlueshow[1].gameObject.SetActive(true);
                break;
            case 3:
                btvlueshow[2].gameObject.SetActive(true);
                break;
        }
    }
    //显示狩猎爆发进度
    public void ShowBtValue(float a, float b, Color color)
    {
        // Fill is the ratio a / b, so 30 of 100 gives 0.3; the number shown comes from BtManager's
        // current value, not from a.
        Btprogress.fillAmount = a / b;
        Btprogress.color = color;
        btvalue.text = BtManager.Instance.CurbtValue.ToString();
    }

    //隐藏所有狩猎爆发的条的显示
    public void HideShowBTshow(bool show)
    {
        btshow.gameObject.SetActive(show);
    }

    //杀死敌人，触发特效
    public void KillEnemy()
    {
        if (KillImage != null)
        {
            // Switching an already active flash off and on again makes Unity run its disable and
            // enable callbacks, so whatever enabling drives starts over instead of continuing.
            if (KillImage.gameObject.activeSelf)
            {
                KillImage.gameObject.SetActive(false);
            }
            KillImage.gameObject.SetActive(true);
            // The special hit effect is hidden whenever the kill flash shows, and Update keeps it
            // hidden while the kill flash stays active.
            HitFDY.gameObject.SetActive(false);
        }
    }

    //命中敌人，触发特效
    public void HitEnemy()
    {
        if (HitImage != null)
        {
            if (HitImage.gameObject.activeSelf)
            {
                HitImage.gameObject.SetActive(false);
            }
            HitImage.gameObject.SetActive(true);
        }
    }

    //命中敌人后放技能，特殊的命中效果
    public void HitEnemyFDY()
    {
        if (HitFDY != null)
        {
            if (HitFDY.gameObject.activeSelf)
            {
                HitFDY.gameObject.SetActive(false);
            }
            HitFDY.gameObject.SetActive(true);
        }
    }

    //显示爆头击杀信息
    public void ShowHeadShootNum(int num)
    {
        // Coroutines cannot start on an inactive GameObject, so an inactive HUD skips the display.
        if (!gameObject.activeSelf)
        {
            return;
        }
        str = Localization.Instance.GetText(HeadShoot);
        sp = HeadShootIcon;
        // Stopping first restarts the sequence for a new kill; the string form is needed because
        // the coroutine is started by name.
        StopCoroutine("ShootHeadTextShow");
        // canhide is false when a headshot display was already marked as shown and true otherwise;
        // ishsshow is then set so later calls see it.
        if (ishsshow == true)
        {
            canhide = false;
        }
        else
        {
            canhide = true;
        }
        ishsshow = true;
        StartCoroutine("ShootHeadTextShow");
    }

    //通用显示定时器,具体算法都直接写在这里面了
    IEnumerator ShootHeadTextShow()
    {
        // Restoring IconDeleteTime from iconHoldTime discards any countdown left by an interrupted
        // run, so each sequence holds for the full time.
        IsStartShowTime = false;
        IconDeleteTime = iconHoldTime;
        ShootImage.sprite = sp;
        var i = 0f;
        //显示图片
        while (true)
        {
            // t starts equal to IconDeleteTime, so with a nonzero hold time the ratio is 1. The
            // icon then appears at full alpha and the loop ends on its first pass.
            t = IconDeleteTime;
            i = t / IconDeleteTime;
            ShootImage.gameObject.GetComponent<CanvasGroup>().alpha = i;
            if (i >= 1)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        //缓存图片保持
        IsStartShowTime = true;
        // Update decrements IconDeleteTime while IsStartShowTime is set; the value is saved first
        // and restored afterwards so the fade can divide by the full time.
        var showTime = IconDeleteTime;
        yield return new UnityEngine.WaitUntil(() => (IconDeleteTime <= 0));
        IconDeleteTime = showTime;
        IsStartShowTime = false;
        //缓存后开始渐出
        IsStartDelete = true;
        // Update lowers t and sets the alpha to t / IconDeleteTime. With a hold time of 1, the
        // icon stays at full alpha for 1 second and then fades to 0 over another second of
        // unscaled time.
        yield return new UnityEngine.WaitUntil(() => (t <= 0));
        IsStartDelete = false;
        t = 0;

    }

    private void Update()
    {
        // This runs every frame with no flag check, and KillImage is read here before the null
        // checks below, so it must be assigned.
        if(KillImage.gameObject.activeSelf)
        {
            HitFDY.gameObject.SetActive(false);
        }

        // Once its flag is set, each flash stays for 0.15 seconds of unscaled time, then drops to
        // alpha 0 in one step, and its timer resets for the next flash.
        if (IsKillImage)
        {
            if (KillImage != null)//击杀特效关闭
            {
                killtime = killtime - Time.unscaledDeltaTime;
                if (killtime <= 0)
                {
                    killtime = 0.15f;
                    IsKillImage = false;
                    KillImage.alpha = 0;
                }
            }
        }

        if (IsHitImage)
        {
            if (HitImage != null)//Hit特效关闭
            {
                hittime = hittime - Time.unscaledDeltaTime;
                if (hittime <= 0)
                {
                    hittime = 0.15f;
                    IsHitImage = false;
                    HitImage.alpha = 0;
                }
            }
        }

        //显示图片渐出
        if (IsStartDelete)
        {
            // Alpha falls from 1 to 0 as t runs down from IconDeleteTime.
            t = t - Time.unscaledDeltaTime;
            ShootImage.gameObject.GetComponent<CanvasGroup>().alpha = t / IconDeleteTime;
        }
        //缓存图片保持
        if (IsStartShowTime)
        {

            IconDeleteTime = IconDeleteTime - Time.unscaledDeltaTime;

        }

        if (IsStartIE)
        {
            TextShowTime = TextShowTime - Time.unscaledDeltaTime;
        }

        if (IsStartShowTime)
        {
            WaitShowTime = WaitShowTime - Time.unscaledDeltaTime;
        }

        // The cooldown ring shows while time remains and the main weapon holds at least one round.
        // For a FireDelay of 0.5, the fill 0.2 seconds later is 0.3 / 0.5 = 0.6. With no ammo the
        // timer is zeroed, so reloading does not bring the ring back.
        if (_shootCdTimer > 0 && player._weaponManager.MasterWeapon.CurrAmmo >= 1)
        {
            shootcd.gameObject.SetActive(true);
            _shootCdTimer -= Time.unscaledDeltaTime;
            shootcd.fillAmount = _shootCdTimer/_shootcd;
        }
        else
        {
            _shootCdTimer = 0;
            shootcd.gameObject.SetActive(false);
        }


        // Until both result pages exist the method stops here; once either page is showing, the
        // kill icon sequence is halted and its hold time restored.
        if(PVEUIManager.Instance.losePage == null || PVEUIManager.Instance.winPage == null)
        {
            return;
        }

        if (PVEUIManager.Instance.losePage.gameObject.activeSelf || PVEUIManager.Instance.winPage.gameObject.activeSelf)
        {
            StopCoroutine("ShootHeadTextShow");
            IsStartShowTime = false;
            IconDeleteTime = iconHoldTime;
        }
    }

    //显示胸部击杀
    public void ShowChestKill()
    {
        if(!gameObject.activeSelf)
        {
            return;
        }
        str = Localization.Instance.GetText(ChestKill);
        sp = ChestKillIcon;
        StopCoroutine("ShootHeadTextShow");
        StartCoroutine("ShootHeadTextShow");
    }

    //显示肢体击杀
    public void ShowLimbaKill()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        str = Localization.Instance.GetText(LimbaKill);
        sp = LimbaKillIcon;
        StopCoroutine("ShootHeadTextShow");
        StartCoroutine("ShootHeadTextShow");
    }

    public void PlayerShootCDShow()
    {
        // Sets the timer to the weapon's full fire delay so the ring starts full; Update then runs
        // it down.
        _shootcd = player._weaponManager.MasterWeapon.FireDelay;
        _shootCdTimer = _shootcd;
        Invoke("ShowPlug", 0.5f);
    }

    private void PlugEnd()
    {
        PVEUIManager.Instance.control.OtherStaOpenScope();
    }

    private void Awake()
    {
        // Score templates with a {0} slot for the points value.
        commoScore = Localization.Instance.GetText("pub002") + " +{0}";
        headScore = Localization.Instance.GetText("pub003") + " +{0}";
        // Keeps the inspector hold time, since IconDeleteTime itself is used as a live countdown.
        iconHoldTime = IconDeleteTime;
        fullenergy = GetComponent<AudioSource>();
        fullenergy.enabled = false;

        // Update reads the weapon manager through this cast, so the local player's agent is
        // expected to be an AIPlayerBase.
        player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
    }

    private void Start()
    {
        a = TextShowTime;
        b = WaitShowTime;
        FrendPro.SetProgress(1);
    }

    public void DamgaeNumClear()
    {
        foreach (GameObject obj in _tempList)
        {
            // Only objects still in the pool's spawned set are despawned, which skips ones the 1.5
            // second timer already returned.
            if (PoolUtils.GetPool(EPoolType.Default)._spawned.Contains(obj.transform))
            {
                PoolUtils.Despawn(obj, 0f, EPoolType.Default);
            }
        }
    }

    private void OnDestroy()
    {
        _tempList.Clear();
    }

    public void Init()
    {
        IsInitTask = true;
    }

    public void OnTeamMemBeKill(int instanceId)
    {
        TeamUnit tempUnit = null;
        bool res = teamUnits.TryGetValue(instanceId, out tempUnit);
        if (res == true)
        {
            tempUnit.OnKill();
        }
    }

    public void OnPlayerHpChange(float curHp, int totalHp, int deltaHp)
    {
        healthIndicator.OnPlayerHpChange(curHp, totalHp, deltaHp);
    }

    public void OnTeamMemHpChange(int instanceId, float newPercent)
    {
        TeamUnit tempUnit = null;
        bool res = teamUnits.TryGetValue(instanceId, out tempUnit);
        if (res == true)
        {
            tempUnit.SetHpPercent(newPercent);
        }
    }

    public void OnPlayerBeHit(Pawn ac, ActionController player)
    {
        // A skill type of 4 or 5 plays its hit effect; any other type returns from the method, so
        // skills listed after it are not checked.
        for (int i = 0; i < ac.ConfigData.skills.Count; i++)
        {

            int skillType = ac.ConfigData.skills[i].skillType;
            switch (skillType)
            {
                case 4://升龙扫中敌人
                    playerBeHitShow.clawHit();
                    break;
                case 5://升龙扫中敌人
                    playerBeHitShow.JetHit();
                    break;
                default:
                    return;
            }
        }
    }

    public void ClearTmpText()
    {
        // Only deactivates; the objects stay in _tempList and remain scheduled for despawn.
        for (int i = 0; i < _tempList.Count; i++)
        {
            _tempList[i].SetActive(false);
        }
    }

    public void ShowHitDamage(int damage, Vector3 position, BodyType type = BodyType.Chest, bool isCrit = false)
    {
        if(!gameObject.activeSelf)
        {
            return;
        }

        // Maps the world position to viewport coordinates on the main camera and back to a world
        // point on the UI camera, so the number sits over the hit on the HUD.
        GameObject obj = PoolUtils.Spawn(damageNum, EPoolType.Default);
        Vector3 tempPos = PVECameraController.Instance.Core.WorldToViewportPoint(position);
        obj.transform.position = PVECameraController.Instance.UICamera.ViewportToWorldPoint(tempPos);
        obj.transform.SetParent(transform);
        Animator ani = obj.GetComponentInChildren<Animator>();
        // Random.Range with integer arguments excludes the upper bound, so this picks index 0, 1
        // or 2.
        ani.SetTrigger(damageNum_anis[Random.Range(0, 3)]);
        Text text = obj.GetComponentInChildren<Text>();
        // Crits are scaled to 1.5; other hits are reset to 1 because pooled objects keep the scale
        // from their last use.
        if (isCrit)
        {
            text.rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else
        {
            text.rectTransform.localScale = Vector3.one;
        }
        text.text = damage.ToString();
        // Head hits use colour 0, chest hits colour 1, and every other body part colour 2.
        switch (type)
        {
            case (BodyType.Head):
                text.color = damageColors[0];
                break;
            case (BodyType.Chest):
                text.color = damageColors[1];
                break;
            default:
                text.color = damageColors[2];
                break;
        }
        
        obj.transform.localScale = Vector3.one;
        
        _tempList.Add(obj);
        // Each number returns to the pool 1.5 seconds after it spawns.
        PoolUtils.Despawn(obj, 1.5f, EPoolType.Default);
    }

    public void OnTeamKill(int id, string tag)
    {
        TeamUnit tempUnit = null;
        bool res = teamUnits.TryGetValue(id, out tempUnit);
        if (res == true)
        {
            tempUnit.Kill(tag);
        }
    }

    public void OnKillTarget(Pawn victim)
    {
    }

    public void HideAll()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        healthIndicator.HideAll();
        playerBeHitShow.HideAll();
    }

    public void ShowBossWarning()
    {
    }


    //显示UI的任务Label
    public void ShowTaskLabel()
    {
        // The list is rebuilt from the first row of each phase 0 to 3, in phase order and without
        // missing phases, so its indexes follow phase order whatever order the table returns.
        _levelResult = DAO<LevelResult>.GetInfosWithCondition("LevelResult", "level_id", FrameWork.Singleton<SectionManager>.Instance.CurLevelId);

        var lvStar = _levelResult.Find(p => p.task_phase == 0);
        var principal = _levelResult.Find(p => p.task_phase == 1);
        var inspector = _levelResult.Find(p => p.task_phase == 2);
        var checker = _levelResult.Find(p => p.task_phase == 3);
        _levelResult.Clear();
        if (lvStar != null)
        {
            _levelResult.Add(lvStar);
        }
        if (principal != null)
        {
            _levelResult.Add(principal);
        }
        if (inspector != null)
        {
            _levelResult.Add(inspector);
        }
        if (checker != null)
        {
            _levelResult.Add(checker);
        }

        // Runs once, for the current task at index lenght - 1. For example, with lenght 2 it
        // handles the row at index 1. If only one row exists, all tasks are done: the current slot
        // is hidden and the last finished task is shown.
        for (int i = lenght-1; i < lenght; i++)
        {
            if (_levelResult.Count < lenght)
            {
                Taskobj[0].SetActive(false);
                ShowOKTask();
                return;
            }

            // A type 29 task shows a grade from GetStringByParam; any call made after it was first
            // shown advances straight to the next task.
            if (_levelResult[i].type != 29)
            { 
                TaskLabel.Text = string.Format(Localization.Instance.GetText(_levelResult[i].desc), _levelResult[i].param1);
            }
            else
            {
                if (IsInitTask == false)
                {
                    // Every advance follows the same steps: clear the consumed flag, mark the next
                    // task as initial, increment lenght and redraw. The recursive call shows the
                    // next task without running completion checks.
                    IsInitTask = true;
                    lenght++;
                    ShowTaskLabel();
                    return;
                }
                else
                {
                    TaskLabel.Text = string.Format(Localization.Instance.GetText(_levelResult[i].desc), GetStringByParam(_levelResult[i].param1));
                }
            }
            //收集的任务获取玩家当前收集的进度值
            if (_levelResult[i].type == 5)
            {
                // Collection progress comes from the first task of the current stage, and reaching
                // param1 on a non-initial call advances. On the initial display the count shows 0,
                // and it also shows 0 once whenever IsLeveltype is set.
                int num = 0;
                num = TaskManager.CurrentStageTaskList[0].CompleteCount;
                if (IsInitTask == false && num == _levelResult[i].param1)
                {
                    IsInitTask = true;
                    lenght++;
                    ShowTaskLabel();
                    return;
                }
                if (IsInitTask)
                {
                    num = 0;
                }
                if (IsLeveltype)
                {
                    num = 0;
                    IsLeveltype = false;
                }

                TaskNumCount.text = num.ToString() + "/" + _levelResult[i].param1.ToString();
            }

            //执行任务显示
            if (_levelResult[i].type == 28)
            {
                // Advances only when executenum equals param1 exactly.
                if (IsInitTask == false && executenum == _levelResult[i].param1)
                {
                    IsInitTask = true;
                    lenght++;
                    ShowTaskLabel();
                    return;
                }

                TaskNumCount.text = executenum.ToString() + "/" + _levelResult[i].param1.ToString();
            }

            //类型1 1代表完成清杀任务，所以进行完成清剿任务判断
            if (_levelResult[i].type == 1&&IsInitTask == false && IsKillAll)
            {
                IsKillAll = false;
                IsInitTask = true;
                lenght++;
                ShowTaskLabel();
                return;
            }
            //类型2 21代表在限定的时间内完成任务，所以进行限定时间内完成的任务的判断
            if (_levelResult[i].type == 21 && IsInitTask == false && IsTimeOver)
            {
                IsTimeOver = false;
                IsInitTask = true;
                lenght++;
                ShowTaskLabel();
                return;
            }
            //类型3 30代表完成绕石头任务，所以进行完成绕石头任务的判断
            if (_levelResult[i].type == 30 && IsInitTask == false && IsMbRun)
            {
                IsMbRun = false;
                IsInitTask = true;
                lenght++;
                ShowTaskLabel();
                return;
            }
            //类型4 13代表完成击杀boss任务，所以进行完成击杀boss任务的判断
            if (_levelResult[i].type == 13 && IsInitTask == false && IsKilltarget)
            {
                IsKilltarget = false;
                IsInitTask = true;
                lenght++;
                ShowTaskLabel();
                return;
            }

        }

        // This point is reached when the current task is not yet complete. The last finished task
        // is redrawn, and IsInitTask and all completion flags are cleared, so a flag set before a
        // call on a different task type is dropped.
        ShowOKTask();
        IsInitTask = false;
        IsKilltarget = false;
        IsMbRun = false;
        IsTimeOver = false;
        IsKillAll = false;
    }

    private void OnEnable()
    {
        // Assigning null first drops every earlier subscriber, so repeated enables leave exactly
        // one handler attached.
        FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.DaliyTaskModelHitEnemy = null;
        FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.DaliyTaskModelHitEnemy += DaliyTaskModelHitEnemy;
        // The hit counter panel is shown only in TargetRange mode.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
        {
            DaliyTask.SetActive(true);
        }
        else
        {
            DaliyTask.SetActive(false);
        }
    }

    private void DaliyTaskModelHitEnemy(int value)
    {
        KillEnemy();
        HitNum.text = value.ToString();
    }


    //显示成功完成的任务
    private void ShowOKTask()
    {
        // Starts at the task before the current one and breaks after one pass, so only the most
        // recently finished task is shown, and with lenght 1 nothing runs. A type 29 task
        // activates the slot but keeps its previous text.
        for (int i = lenght - 2; i >= 0; i--)
        {
            Taskobj[1].SetActive(true);

            if (_levelResult[i].type != 29)
            { 
                NewTaskLable[1].Text = string.Format(Localization.Instance.GetText(_levelResult[i].desc), _levelResult[i].param1);
            }
            break;
        }

    }
    //获取效率值的评级
    public void SetExcuteNUm(int num)
    {
        // Stores the value that type 28 tasks compare against and redraws at once, so completion
        // is checked straight away.
        executenum = num;
        ShowTaskLabel();
    }

    //根据不同的评级，显示不同的文本
    public string GetStringByParam(int _param)
    {
        // Grades 1 to 5 map to B, A, S, SS and SSS, so 3 gives S; any other value returns an empty
        // string.
        string str = string.Empty;

        switch (_param)
        {
            case 1:
                str = "B";
                break;
            case 2:
                str = "A";
                break;
            case 3:
                str = "S";
                break;
            case 4:
                str = "SS";
                break;
            case 5:
                str = "SSS";
                break;
        }
        return str;
    }
    public void RefreshTask()
    {
    }

    IEnumerator PushBloodUnenable(GameObject pushblood)
    {
        // WaitForSeconds uses scaled time, so this wait does not advance while Time.timeScale is
        // 0.
        yield return new WaitForSeconds(1.4f);
        pushblood.SetActive(false);
    }

    //游戏内任务内相关代码
    public void TaskShow()
    {
        // The entry mask animates in unscaled time, so it keeps playing after TimeStop pauses the
        // game.
        PVEUIManager.Instance.entermask.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(true);
        TaskShowUIObj.gameObject.SetActive(true);
        Stage stageinfo = DAO<Stage>.GetById(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
        TaskShowUI.overrideSprite = FrameWork.Singleton<StageManager>.Instance.GetStageMapWithIconName(stageinfo.icon);
        // The bubble appears only when a map sprite was found for the stage icon.
        if (TaskShowUI.overrideSprite != null)
        {
            TaskShowUIBubble.gameObject.SetActive(true);
        }
        else
        {
            TaskShowUIBubble.gameObject.SetActive(false);
        }
        TaskShowText.Text = Localization.Instance.GetText(stageinfo.desc);
        // This fills _levelResult before index 0 is read below, so the level needs at least one
        // task row.
        ShowTaskLabel();

        TaskTargetText.Text = Localization.Instance.GetText(_levelResult[0].desc);
        TaskStageName.Text = Localization.Instance.GetText(stageinfo.name);
        Image image = PVEUIManager.Instance.entermask.GetComponent<Image>();
        StartCoroutine(TimeStop(image));
    }
    IEnumerator TimeStop(Image image)
    {
        // Waits until the entry mask stops blocking raycasts, then pauses the game; CloseTaskShow
        // sets the time scale back to 1.
        yield return new UnityEngine.WaitUntil(() => (image.raycastTarget == false));
        Time.timeScale = 0;
    }

    public void ShowTrialWeapon()
    {
        
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon != null)
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata != null)
            {
                // The popup appears only for a trial weapon the player does not already own, and
                // showing it pauses the game; with no trial weapon record, nothing changes.
                if(FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.id) == null)
                {
                    WeaponBuble.SetActive(true);
                    EnterMask.SetActive(false);
                    Time.timeScale = 0;
                    WeaponIcon.sprite = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.id).icon + "UINew", true, true);
                    WeaponName.text = Localization.Instance.GetText(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.name);
                }
                else
                {
                    WeaponBuble.SetActive(false);
                }
                
            }
            else
            {
                WeaponBuble.SetActive(false);
            }
        }
    }

    public void CloseTaskShow()
    {
        FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(false);
        WeaponBuble.SetActive(false);
        TaskShowUIObj.gameObject.SetActive(false);
        // Restores normal time and the normal animator update mode, undoing the pause from
        // TaskShow and ShowTrialWeapon.
        Time.timeScale = 1;
        PVEUIManager.Instance.entermask.GetComponent<Animator>().updateMode = AnimatorUpdateMode.Normal;
        PVEUIManager.Instance.HideAttackControl(false);
        PVEUIManager.Instance.crosshairMng.gameObject.SetActive(true);
    }
}
