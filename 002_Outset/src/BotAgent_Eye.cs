/*
 * Specialises BotAgent for an enemy that always reports itself standing and has its bunker and
 * enemy search timers switched off. After its Born animation ends it moves to Idle and restarts
 * behavior tree 0. Each time the skill-cycle timer fires, the recovery timer is rearmed against
 * the local player. On death it also broadcasts SomeEnemyDead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Outset;

public class BotAgent_Eye : BotAgent
{
    bool isNotifyMove = false;
    float stageAnimStartTime = 0;
    public float delayShowJudeLineTime = 1.5f;
    public float changeStage1ToStage2HpRate = 0.5f;
    public int notifyMoveEventId = -1;
    float stageAnimDuration = 2;
    protected override void Awake()
    {
        _groupId = GROUP_ID.Enemy;
        base.Awake();
    }

    public override void OnAniOver()
    {
        // Only the end of the Born animation does anything here: Idle, then behavior tree 0 if
        // that key exists.
        if(_stateMech.CurrentState == AI_STATE.Born)
        {
            _stateMech.SetNextState(AI_STATE.Idle);
            if(_btGroups.ContainsKey(0))
            {
                _curBt = _btGroups[0];
                Assert.Be(_curBt != null, "the bot not have one ai behavior tree");
                Restart();
            }
        }
    }

    public override void SetTarget(Pawn controller)
    {
        // Only stores the target and does nothing else.
        _target = controller;
    }

    public override bool CanSeekAttackBunker()
    {
        return true;
    }

    /// <summary>
    /// The registry removal here repeats base.OnDie's own Contains check harmlessly. SomeEnemyDead
    /// is sent only after all base teardown has run.
    /// </summary>
    public override void OnDie(bool isSuicide = false)
    {
        if (Pawn.AlivedPawns.Contains(_acOwner))
        {
            Pawn.AlivedPawns.Remove(_acOwner);
        }
        base.OnDie(isSuicide);
        EventDispatcher.SendEvent("SomeEnemyDead", this);
    }

    protected override void InitEventTimers()
    {
        base.InitEventTimers();
        if (_botAIConfig != null)
        {
			// Switches off bunker and enemy search, then resets, reschedules and restarts the
			// skill cycle with OnCycleUseSkill attached to its expiry.
			_evtTimers[(int)EventType.SeekAttackBunker].Enable(false);
			_evtTimers[(int)EventType.SeekEnemy].Enable(false);
			_evtTimers[(int)EventType.CycleUseSkill].Reset();
			_evtTimers[(int)EventType.CycleUseSkill].ScheduleAfterDelay(0, _botAIConfig.fCycleUseSkillInterval, true);
			_evtTimers[(int)EventType.CycleUseSkill].Enable();
			_evtTimers[(int)EventType.CycleUseSkill].Restart();
            _evtTimers[(int)EventType.CycleUseSkill].onTimeOver += OnCycleUseSkill;
        }
    }


    public override bool IsStand()
    {
        return true;
    }

    void OnCycleUseSkill()
    {
        // Each skill cycle resets the recovery timer, schedules it with 10 as its interval
        // argument, and sets the local player as its target.
        _evtTimers[(int)EventType.RecoveryHP].Reset();
        _evtTimers[(int)EventType.RecoveryHP].ScheduleAfterDelay(0, 10, true);
        _evtTimers[(int)EventType.RecoveryHP].Enable();
        _evtTimers[(int)EventType.RecoveryHP].Restart();
        _evtTimers[(int)EventType.RecoveryHP].Target = ActorManager.Instance.LocalPlayer;
    }
}
