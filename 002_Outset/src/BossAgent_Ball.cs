/*
 * A boss agent built directly on AIBehaviorAgent, with its own hurt handling, a reaction to unit
 * deaths, and a cyclic skill timer. RegEvent and UnRegEvent hook OnUnitSpawn and OnUnitDie to the
 * event dispatcher, and OnUnitDie re-arms the teammate-die timer. A hurt pauses the behavior tree
 * for _hurtAnimDuration seconds through a Unity Invoke. On death it cancels any pending recovery,
 * leaves AlivedPawns and sends "SomeEnemyDead". When it has more than one skill, it also kills the
 * pawns still alive.
 */
using UnityEngine;
using Outset;
using System.Collections.Generic;

public class BossAgent_Ball : AIBehaviorAgent {
    private bool isNotifyMove;
    private ESatgeAnimState curStageAnimState;
    private float stageAnimStartTime;

    public float delayShowJudeLineTime = 1.5f;
    public float changeStage1ToStage2HpRate = 0.5f;
    public int notifyMoveEventId = -1;
    private float stageAnimDuration = 2.0f;

    #region _Anim_Control_

    protected bool _isPlayingHurtAnim;
    public float _hurtAnimDuration = 2.0f;

    #endregion

    protected override void Awake() {
        // The group is set before base.Awake runs, so base setup already sees Enemy.
        _groupId = GROUP_ID.Enemy;
        base.Awake();
    }

    public enum ESatgeAnimState {
        ESatgeAnimState_Start = 0,
        ESatgeAnimState_Update = 1,
        ESatgeAnimState_End = 2,
    }

    /// <summary>
    /// Neither RegEvent nor UnRegEvent is called in this class. They pass the same method groups,
    /// so the caller pairs them to detach the handlers.
    /// </summary>
    public void RegEvent() {
        EventDispatcher.RegEvent("OnUnitSpawn", OnUnitSpawn);
        EventDispatcher.RegEvent("OnUnitDie", OnUnitDie);
    }

    protected override void OnBorn() {
        // Only enemy-group units join AlivedPawns, which OnDie later leaves and may drain.
        if (_groupId == GROUP_ID.Enemy) {
            Pawn.AlivedPawns.Add(_acOwner);
        }
        base.OnBorn();

        string str = Localization.Instance.GetText(_acOwner.ConfigData.name);
        _acOwner.SelfUIAgent.SetBotName(str, _acOwner.ConfigData.level, _acOwner.ConfigData.titleColor);
        _acOwner.SelfUIAgent.SetBotIcon(_acOwner.ConfigData.headIcon);
    }

    public void UnRegEvent() {
        EventDispatcher.UnRegEvent("OnUnitSpawn", OnUnitSpawn);
        EventDispatcher.UnRegEvent("OnUnitDie", OnUnitDie);
    }

    public override void SetTarget(Pawn controller) {
        _target = controller;
    }

    protected override void InitWeapons() {
        // Skills are added after the base weapon setup. Unlike BossAgent, this does not pick a
        // current skill type.
        base.InitWeapons();

        if (_acOwner.ConfigData.skills != null) {
            List<EquipSkill> skill = new List<EquipSkill>(_acOwner.ConfigData.skills);
            _weaponManager.InitBotSkill(skill, _acOwner.ConfigData.skillPower);
        }
    }

    public override bool CanSeekAttackBunker() {
        return true;
    }

    public object[] OnUnitDie(bool callBack, object[] options) {
        // The options are ignored. Each unit death restarts the teammate-die timer as a repeating
        // 10 second timer with zero delay and no target.
        _evtTimers[(int)TIMER_LIST.TC_TEAMMATE_DIE].Reset();
        _evtTimers[(int)TIMER_LIST.TC_TEAMMATE_DIE].ScheduleAfterDelay(0f, 10f, true);
        _evtTimers[(int)TIMER_LIST.TC_TEAMMATE_DIE].Enable(true);
        _evtTimers[(int)TIMER_LIST.TC_TEAMMATE_DIE].Restart();
        _evtTimers[(int)TIMER_LIST.TC_TEAMMATE_DIE].Target = null;

        return null;
    }

    /// <summary>
    /// This is a no-op handler that returns null, like OnUnitDie.
    /// </summary>
    public object[] OnUnitSpawn(bool callBack, object[] options) {
        return null;
    }

    public override void OnDie(bool isSuicide = false) {
        // The pending recovery is cancelled first, so LeaveHurtState cannot switch the behavior
        // tree back on after death.
        CancelInvoke("LeaveHurtState");
        _isPlayingHurtAnim = false;
        base.OnDie(isSuicide);

        if (Pawn.AlivedPawns.Contains(_acOwner))
            Pawn.AlivedPawns.Remove(_acOwner);
        EventDispatcher.SendEvent("SomeEnemyDead", this);
        // The others are killed only with more than one skill, e.g. a boss with one skill dies
        // alone. Removal from the list comes first, so the boss is not in the drain.
        if (_weaponManager.SkillList.Count > 1) {
            MakeAllBotsDie();
        }
    }

    private void MakeAllBotsDie() {
        // Spawning stops, then the list is drained from the front. The loop ends only when each
        // killSelf removes that pawn from AlivedPawns.
        TaskLevel.Instance.StopSpawnEnemy();

        List<Pawn> botList = Pawn.AlivedPawns;
        while (botList.Count > 0)
            botList[0].killSelf();
    }

    public void EnterHurtState() {
        // The guard keeps repeated hits from restarting the animation or queuing more
        // LeaveHurtState calls.
        if(!_isPlayingHurtAnim) {
            // The tree is paused and its component disabled. LeaveHurtState restores it only if it
            // is still disabled.
            if(_curBt != null && _curBt.enabled) {
                _curBt.DisableBehavior(true);
                _curBt.enabled = false;
            }
            _isPlayingHurtAnim = true;

            AniAgent.CrossFade("Base.Hurt.Default");
            Invoke("LeaveHurtState", _hurtAnimDuration);
        }
    }

    public void LeaveHurtState() {
        if(_curBt != null && _curBt.enabled == false) {
            _curBt.enabled = true;
            _curBt.EnableBehavior();
        }
        _isPlayingHurtAnim = false;
        // The idle crossfade replays only in Idle or Hiding and not during a skill, so move, fire
        // and skill animations are not overridden.
        switch (_stateMech.CurrentState) {
            case AI_STATE.Idle:
            case AI_STATE.Hiding: {
                if (!_onSkill)
                    AniAgent.CrossFade("Base.Idle.Default");
            }
                break;
        }
    }

    protected override void InitEventTimers() {
        base.InitEventTimers();
       
        // Same cycle as the other bosses: the health-low timer fires every fCycleUseSkillInterval
        // seconds and calls OnCycleUseSkill. Each call to this method adds one more handler.
        if (_botAIConfig != null) {
            _evtTimers[(int)TIMER_LIST.TC_TARGET_BEHIND].Enable(false);
            _evtTimers[(int)TIMER_LIST.TC_BE_DETECTED_BY_ENEMY].Enable(false);

            _evtTimers[(int)TIMER_LIST.TC_HEALTH_LOW].Reset();
            _evtTimers[(int)TIMER_LIST.TC_HEALTH_LOW].ScheduleAfterDelay(0f, _botAIConfig.fCycleUseSkillInterval, true);
            _evtTimers[(int)TIMER_LIST.TC_HEALTH_LOW].Enable(true);
            _evtTimers[(int)TIMER_LIST.TC_HEALTH_LOW].Restart();
            _evtTimers[(int)TIMER_LIST.TC_HEALTH_LOW].onTimeOver += OnCycleUseSkill;
        }
    }

    protected override void OnTaskEnter(AI_STATE state) {
        switch (state) {
            case AI_STATE.Idle:
            case AI_STATE.Hiding:
                AniAgent.CrossFade("Base.Idle.Default");
                break;
            case AI_STATE.Move:
                AniAgent.CrossFade("Base.Move.Default");
                // A step sound plays each time the Move state is entered.
                botSndEffect.PlayStep();
                break;

            case AI_STATE.Detecting:
                break;

            case AI_STATE.Aim:
                if (_target != null) {
                    transform.LookAt(_target.transform.position);
                }
                break;

            case AI_STATE.Firing:
                AniAgent.CrossFade("Base.Attack.Default");
                break;
            default:
                break;
        }
    }

    private void OnCycleUseSkill() {
        // Each cycle restarts the detect timer as a repeating 10 second timer aimed at the local
        // player.
        _evtTimers[(int)TIMER_LIST.TC_TARGET_DETECT_ME].Reset();
        _evtTimers[(int)TIMER_LIST.TC_TARGET_DETECT_ME].ScheduleAfterDelay(0f, 10f, true);
        _evtTimers[(int)TIMER_LIST.TC_TARGET_DETECT_ME].Enable(true);
        _evtTimers[(int)TIMER_LIST.TC_TARGET_DETECT_ME].Restart();
        _evtTimers[(int)TIMER_LIST.TC_TARGET_DETECT_ME].Target = ActorManager.Instance.LocalPlayer;
    }

    public override bool IsStand() {
        return true;
    }
}
