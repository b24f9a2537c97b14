/*
 * A stationary enemy boss that can seek attack bunkers. When its Born animation ends it becomes
 * vulnerable, goes Idle and starts behavior tree 0. It turns the health-low timer into a repeating
 * cycle: every fCycleUseSkillInterval seconds, OnCycleUseSkill re-arms the target-detect-me timer
 * aimed at the local player. On death it leaves the shared alive list, broadcasts "SomeEnemyDead"
 * and kills the pawns still alive.
 */
using UnityEngine;
using Outset;

public class AIBoss_ZombieEye : BossAgent {
    private bool isNotifyMove;
    private ESatgeAnimState curStageAnimState;
    private float stageAnimStartTime;

    public float delayShowJudeLineTime = 1.5f;
    public float changeStage1ToStage2HpRate = 0.5f;
    public int notifyMoveEventId = -1;
    private float stageAnimDuration = 2.0f;

    public enum ESatgeAnimState {
        ESatgeAnimState_Start = 0,
        ESatgeAnimState_Update = 1,
        ESatgeAnimState_End = 2,
    }

    /// <summary>
    /// The group is set before base.Awake runs, so anything base.Awake reads from _groupId already
    /// sees Enemy.
    /// </summary>
    protected override void Awake() {
        _groupId = GROUP_ID.Enemy;
        base.Awake();
    }

    public override void SetTarget(Pawn controller) {
        _target = controller;
    }

    public override void OnAniOver() {
        if (_stateMech.CurrentState == AI_STATE.Born) {
            _acOwner.SetInvincible(false);
            _stateMech.SetNextState(AI_STATE.Idle);

            // The ContainsKey check keeps a boss with no tree under key 0 from throwing; it then
            // stays Idle with no behavior tree restarted.
            if (_btGroups.ContainsKey(0)) {
                _curBt = _btGroups[0];
                Assert.Be(_curBt != null, "the bot not have one ai behavior tree");
                Restart();
            }
        }
        else if(_stateMech.CurrentState == AI_STATE.BrokenLimb) {
            // After a limb break finishes, invincibility is cleared only if it is currently on.
            if (_acOwner.IsInvincible)
                _acOwner.SetInvincible(false);
        }
    }

    public override bool CanSeekAttackBunker() {
        return true;
    }

    public override void OnDie(bool isSuicide = false) {
        // The boss leaves AlivedPawns before base.OnDie and MakeAllBotsDie run, so the drain loop
        // does not reach it.
        if (Pawn.AlivedPawns.Contains(_acOwner))
            Pawn.AlivedPawns.Remove(_acOwner);
        base.OnDie(isSuicide);
        EventDispatcher.SendEvent("SomeEnemyDead", this);
        MakeAllBotsDie();
    }

    protected override void InitEventTimers() {
        base.InitEventTimers();
        // Without an AI config the base timers are left as they are. The += adds one more
        // OnCycleUseSkill handler on each call, so this should run once per agent.
        if (_botAIConfig != null) {
            _evtTimers[(int)TIMER_LIST.TC_TARGET_BEHIND].Enable(false);
            _evtTimers[(int)TIMER_LIST.TC_BE_DETECTED_BY_ENEMY].Enable(false);

            _evtTimers[(int)TIMER_LIST.TC_HEALTH_LOW].Reset();
            // Zero initial delay, then a repeating period of fCycleUseSkillInterval seconds, e.g.
            // 8 gives ticks at 8, 16, 24 seconds.
            _evtTimers[(int)TIMER_LIST.TC_HEALTH_LOW].ScheduleAfterDelay(0f, _botAIConfig.fCycleUseSkillInterval, true);
            _evtTimers[(int)TIMER_LIST.TC_HEALTH_LOW].Enable(true);
            _evtTimers[(int)TIMER_LIST.TC_HEALTH_LOW].Restart();
            _evtTimers[(int)TIMER_LIST.TC_HEALTH_LOW].onTimeOver += OnCycleUseSkill;
        }
    }

    private void OnCycleUseSkill() {
        // Each cycle restarts the detect timer from scratch as a repeating 10 second timer, with
        // the local player as its target.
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
