/*
 * Boss agent with three behavior-tree phases. Start looks up the two player bunkers by their
 * configured names, and the route named in the boss's database row. Each Update while alive,
 * Update_Phase watches health. Below p2HPRate, and later below p3HPRate, it drives PlayStageShow
 * frame by frame, which turns the boss toward the local player and holds for a configured time.
 * Only when that returns true does it call ChangeBehavior, which stops the old tree and starts the
 * next with its shared variables filled in. In phase 2, every few grenades set the tree's
 * IsThrowPoison flag, and reaching the end of the path kills the local player.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;

public class AIBoss_Killer : BotAgent
{
    public float throwGrenadeTime = 10f;
    public int useGrenadeCycle = 3; //使用投毒弹的次数,比如1轮会使用3次
    public float p2HPRate = 0.5f;
    public float p3HPRate = 0.1f;
    public float indicatorTime = 10f;
    /// <summary>
    /// Indexed by the phase being left: stageShowInfos[0] times the show into phase 2, and
    /// stageShowInfos[1] the show into phase 3.
    /// </summary>
    public StageShowInfo[] stageShowInfos;
    public string playerBunkerName01;
    public string playerBunkerName02;
    public string spawnPositionName01;
    public string spawnPositionName02;
    public int countThrowGrenadeTimes;
    public float pauseTime = 5.0f;
    private GameObject playerBunker01;
    private GameObject playerBunker02;
    private GameObject routeObject;



    /// <summary>
    /// The values match the _btGroups keys used by the Change2 methods.
    /// </summary>
    private enum BehaviorType
    {
        Phase1 = 0,
        Phase2 = 1,
        Phase3 = 2,
    }

    private BehaviorType _currentBehaviorType;

    

    #region Methods

    protected override void OnBorn()
    {
        base.OnBorn();
        _evtTimers[14].ScheduleAfterDelay(0, _botAIConfig.fSeekAttackBunkerInterval, scheduleForever: true);
        _currentBehaviorType = BehaviorType.Phase1;
    }

    #endregion


    #region UnityMethod

    void Start()
    {
        // Both bunker names must be non-null, since Trim is called on them. A blank name leaves
        // that bunker null without logging an error.
        if (!playerBunkerName01.Trim().Equals(string.Empty))
        {
            playerBunker01 = GameObject.Find(playerBunkerName01);
            if (playerBunker01 == null)
            {
                Debug.LogError("player bunker0 not config!");
            }
        }

        if (!playerBunkerName02.Trim().Equals(string.Empty))
        {
            playerBunker02 = GameObject.Find(playerBunkerName02);
            if (playerBunker02 == null)
            {
                Debug.LogError("player bunker0 not config!");
            }
        }

        // The route name comes from the BotBase row whose id is this boss's configured dbid.
        Outset.BotBase currentBotBase = Outset.DAO<Outset.BotBase>.GetById(_acOwner.ConfigData.dbid);

        routeObject = GameObject.Find(currentBotBase.szRoute);

        if (routeObject==null)
        {
            Debug.LogError(string.Format("route : {0} not config!", currentBotBase.szRoute));
        }
    }

    protected override void Update()
    {
        base.Update();

        if (_acOwner.IsAlived)
        {
            Update_Phase();
        }
    }

    /// <summary>
    /// check the phase
    /// </summary>
    void Update_Phase()
    {
        // Phase 1 can only go to phase 2, and phase 2 only to phase 3; phase 3 has no further
        // check.
        if (_currentBehaviorType == BehaviorType.Phase1)
        {
            if (_acOwner._hitPoint.PercentsValue < p2HPRate)
            {
                // PlayStageShow advances one step per frame and returns true only at its last
                // step, so the change happens several frames after health drops below the rate.
                if (this.PlayStageShow())
                {
                    ChangeBehavior(BehaviorType.Phase2);
                }
            }
        }
        else if (_currentBehaviorType == BehaviorType.Phase2)
        {
            if (_acOwner._hitPoint.PercentsValue < p3HPRate)
            {
                if (this.PlayStageShow())
                {
                    ChangeBehavior(BehaviorType.Phase3);
                }
            }
        }
    }

    #endregion

    #region CustomMethod

    private enum PlayShowState
    {
        None,
        RotateTowards,
        PlayAnim,
        Update,
        StopAnim
    }

    /// <summary>
    /// Current step of the stage show; None means no show is running.
    /// </summary>
    private PlayShowState playShowState;

    private Quaternion rotation;

    /// <summary>
    /// In degrees. The turn counts as done once it is within this angle, and each call turns at
    /// most maxLookAtRotationDelta.
    /// </summary>
    private float rotationEpsilon = 0.5f;

    private float maxLookAtRotationDelta = 5f;

    private float showStageStartTime;

    private float showDuration;

    /// <summary>
    /// Each step records its start time so that PlayAnim and Update can measure how long they have
    /// lasted.
    /// </summary>
    private void SwitchNextPlayShowState(PlayShowState nextState, float nextDuration)
    {
        playShowState = nextState;
        showDuration = nextDuration;
        showStageStartTime = Time.time;
    }

    /// <summary>
    /// Turns a fixed number of degrees per call, not per second. From 90 degrees off at 5 per call,
    /// 18 calls bring the angle to zero and the 19th returns true.
    /// </summary>
    private bool UpdateRotateTowards()
    {
        if (Quaternion.Angle(cachedTr.rotation, rotation) < rotationEpsilon)
        {
            return true;
        }

        cachedTr.rotation = Quaternion.RotateTowards(cachedTr.rotation, rotation, maxLookAtRotationDelta);

        return false;
    }

    //播放stage
    private bool PlayStageShow()
    {

        switch (playShowState)
        {
            case PlayShowState.None:
                // The running tree is stopped for the whole show; ChangeBehavior later disables it
                // again and starts the next phase's tree.
                _curBt.DisableBehavior(true);
                _curBt.enabled = false;
                // The target facing is fixed once, toward where the local player stands when the
                // show starts, and it includes any height difference.
                rotation = Quaternion.LookRotation(Outset.ActorManager.Instance.LocalPlayer.cachedTr.position - cachedTr.position);
                SwitchNextPlayShowState(PlayShowState.RotateTowards, 0);
                break;
            case PlayShowState.RotateTowards:
                if (UpdateRotateTowards())
                {
                    SwitchNextPlayShowState(PlayShowState.PlayAnim, 0);
                }
                break;
            case PlayShowState.PlayAnim:
                // PlayAnim has a zero duration, so it moves on at the first call after any time
                // has passed.
                if ((Time.time - showStageStartTime) > showDuration)
                {
                    SwitchNextPlayShowState(PlayShowState.Update, stageShowInfos[(int)_currentBehaviorType].stageShowDuration);
                }
                break;
            case PlayShowState.Update:
                if ((Time.time - showStageStartTime) > showDuration)
                {
                    SwitchNextPlayShowState(PlayShowState.StopAnim, 0);
                    
                }
                break;
            case PlayShowState.StopAnim:
                // Resetting to None lets the next phase change run the show again; the nav mesh is
                // turned back on before the show reports done.
                playShowState = PlayShowState.None;
                _botMoveAgent.EnableNavMesh();
                return true;
        }
        
        return false;
    }

    private int throwGrenadeCount = 0;
    private SharedBool _isThrowPoison;
    public override float UseSkillByType(SkillType skillType, GameObject target)
    {
        if (_currentBehaviorType == BehaviorType.Phase2 && skillType == SkillType.Grenade)
        {
            throwGrenadeCount++;
            // This reads as (throwGrenadeCount / 2) % useGrenadeCycle. With useGrenadeCycle 3,
            // counts 6, 12 and 18 set the flag, since 6 / 2 = 3 and 3 % 3 = 0. A zero
            // useGrenadeCycle throws DivideByZeroException at the second grenade.
            if (throwGrenadeCount % 2 == 0 && throwGrenadeCount / 2 % useGrenadeCycle == 0)
            {
                if (_isThrowPoison != null)
                {
                    // The flag is only ever set to true here; nothing in this class clears it.
                    _isThrowPoison.Value = true;
                }
            }
        }

        return base.UseSkillByType(skillType, target);
    }

    private bool Change2Phase1()
    {
        // Phases 1 and 2 both run timer 13 as a one-shot after throwGrenadeTime with timer 12 off;
        // phase 3 turns both off.
        _evtTimers[13].Enable(true);
        _evtTimers[13].ScheduleAfterDelay(0, throwGrenadeTime, scheduleForever: false);
        _evtTimers[12].Enable(false);
        BehaviorTree newBt = this._btGroups[(int)BehaviorType.Phase1];
        newBt.enabled = true;
        // The bunker variables are written after the restart. They must exist on the tree, since
        // the cast result is dereferenced.
        BehaviorManager.instance.RestartBehavior(newBt);
        (newBt.GetVariable("PlayerBunker1") as SharedGameObject).Value = playerBunker01;
        (newBt.GetVariable("PlayerBunker2") as SharedGameObject).Value = playerBunker02;
        _currentBehaviorType = BehaviorType.Phase1;
        _curBt = newBt;
        // Every Change2 method returns false, so ChangeBehavior yields true only when the phase
        // was already current.
        return false;
    }

    private bool Change2Phase2()
    {
        _evtTimers[13].Enable(true);
        _evtTimers[13].ScheduleAfterDelay(0, throwGrenadeTime, scheduleForever: false);
        _evtTimers[12].Enable(false);
        BehaviorTree newBt = this._btGroups[(int)BehaviorType.Phase2];
        newBt.enabled = true;
        BehaviorManager.instance.RestartBehavior(newBt);
        // Cached so that UseSkillByType can raise the flag. If the tree lacks the variable, the
        // field stays null and grenades leave the flag untouched.
        _isThrowPoison = (newBt.GetVariable("IsThrowPoison") as SharedBool);
        if (_isThrowPoison == null)
        {
            Debug.LogError("there is no IsThrowPoison config in behavior 2");
        }
        (newBt.GetVariable("PlayerBunker1") as SharedGameObject).Value = playerBunker01;
        (newBt.GetVariable("PlayerBunker2") as SharedGameObject).Value = playerBunker02;
        _currentBehaviorType = BehaviorType.Phase2;
        _curBt = newBt;
        return false;
    }

    private bool Change2Phase3()
    {
        _evtTimers[13].Enable(false);
        _evtTimers[12].Enable(false);
        BehaviorTree newBt = this._btGroups[(int)BehaviorType.Phase3];
        newBt.enabled = true;
        BehaviorManager.instance.RestartBehavior(newBt);
        (newBt.GetVariable("Route") as SharedGameObject).Value = routeObject;
        _currentBehaviorType = BehaviorType.Phase3;
        _curBt = newBt;
        return false;
    }

    private bool ChangeBehavior(BehaviorType behaviorType)
    {
        if (_currentBehaviorType == behaviorType)
        {
            return true;
        }
        if (!_acOwner.IsAlived)
        {
            return false;
        }

        // The old tree is stopped and disabled, and OnChangeBehavior runs, before the new phase's
        // tree is chosen.
        _curBt.DisableBehavior(true);
        _curBt.enabled = false;

        this.OnChangeBehavior();

        if (behaviorType == BehaviorType.Phase1)
        {
            return Change2Phase1();
        }
        else if (behaviorType == BehaviorType.Phase2)
        {
            return Change2Phase2();
        }
        else if (behaviorType == BehaviorType.Phase3)
        {
            return Change2Phase3();
        }

        return false;
    }

    #endregion

    #region Override

    public override void OnPathMoveEnd()
    {
        Boom();
    }

    private void Boom()
    {
        // Level-end checking is turned off only while the local player is killed. It is then set
        // to true rather than back to its earlier value.
        TaskManager.enableCheckLevelEnd = false;
        Outset.ActorManager.Instance.LocalPlayer.killSelf();
        TaskManager.enableCheckLevelEnd = true;
    }

    #endregion
}
