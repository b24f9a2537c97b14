/*
 * Boss agent for a stationary boss that picks skills by weight and loses one skill type once its
 * head limb breaks. Invincibility is lifted when the Born animation ends, and behavior tree 0 then
 * starts. InitEventTimers sets up a repeating timer, and each time it fires it starts another
 * repeating timer aimed at the local player. OnTaskEnter maps AI states to animations, and
 * BrokenLimb marks the break that GetRandomSkillID uses to leave out skills of type 3. On death
 * the boss leaves the alive list, sends the SomeEnemyDead event and calls MakeAllBotsDie.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using Outset;
public class AIBoss_Worm : BossAgent
{
    public float delayShowJudeLineTime = 1.5f;
    public float changeStage1ToStage2HpRate = 0.5f;
    private float stageAnimDuration = 2f;  //stage动画的播放时间
    private bool isNotifyMove = false;
    public int notifyMoveEventId = -1;
    private ESatgeAnimState curStageAnimState = ESatgeAnimState.ESatgeAnimState_Start;
    private float stageAnimStartTime;


    protected override void Awake()
    {
        // The group is set before base.Awake so that it is already in place while the base setup
        // runs.
        this._groupId = Outset.GROUP_ID.Enemy;
        base.Awake();
    }

    /// <summary>
    /// Only stores the target; the base SetTarget is not called.
    /// </summary>
    public override void SetTarget(Pawn controller)
    {
        _target = controller;
    }

    public override void OnAniOver()
    {
        if (_stateMech.CurrentState == AI_STATE.Born)
        {
            _acOwner.SetInvincible(false, 100);
            _stateMech.SetNextState(AI_STATE.Idle);
            if (_btGroups.ContainsKey(0))
            {
                _curBt = _btGroups[0];
                Assert.Be(_curBt != null, "the bot not have one ai behavior tree");
                Restart();
            }
        }
        else if (_stateMech.CurrentState == AI_STATE.BrokenLimb)
        {
            // Any invincibility still on when the BrokenLimb animation ends is cleared.
            if (_acOwner.IsInvincible)
            {
                _acOwner.SetInvincible(false, 100);
            }
        }
    }

    public override bool CanSeekAttackBunker()
    {
        return true;
    }

    public override void OnDie(bool isSuicide = false)
    {
        // The boss is removed from Pawn.AlivedPawns before base.OnDie runs and before the other
        // bots are killed.
        if (Pawn.AlivedPawns.Contains(_acOwner))
        {
            Pawn.AlivedPawns.Remove(_acOwner);
        }
        base.OnDie(isSuicide);
        EventDispatcher.SendEvent("SomeEnemyDead", this);
        MakeAllBotsDie();
    }

    protected AIAttackPosition currAttackPoint;
    public AIAttackPosition CurrBossAttackPoint
    {
        get
        {
            return currAttackPoint;
        }
        // Writes the point into whichever tree is active when it is set, so a later tree swap
        // doesn't carry it over. The value must be non-null whenever BossAttackPos exists, since
        // its gameObject is read.
        set
        {
            currAttackPoint = value;
            SharedGameObject attackPos = _curBt.GetVariable("BossAttackPos") as SharedGameObject;
            if (attackPos != null)
            {
                attackPos.Value = this.currAttackPoint.gameObject;
            }
            else
            {
                Debug.LogError("meleeAttackPos be null");
            }
        }
    }

    protected override void InitEventTimers()
    {
        //Set Bot Timers
        base.InitEventTimers();
        if (_botAIConfig != null)
        {
            // Timers 14 and 12 are off for this boss, and timer 13 repeats every
            // fCycleUseSkillInterval seconds.
            _evtTimers[14].Enable(false);
            _evtTimers[12].Enable(false);
            _evtTimers[13].Reset();
            _evtTimers[13].ScheduleAfterDelay(0, _botAIConfig.fCycleUseSkillInterval, scheduleForever: true);
            _evtTimers[13].Enable(true);
            _evtTimers[13].Restart();

            // Each time timer 13 runs out, OnCycleUseSkill restarts timer 17.
            _evtTimers[13].onTimeOver += OnCycleUseSkill;
        }
    }

    void OnCycleUseSkill()
    {
        // Timer 17 is reset and rescheduled on every call, so its 10-second repeat starts again
        // from zero, and it is aimed at the local player.
        _evtTimers[17].Reset();
        _evtTimers[17].ScheduleAfterDelay(0, 10, scheduleForever: true);
        _evtTimers[17].Enable(true);
        _evtTimers[17].Restart();
        _evtTimers[17].Target = ActorManager.Instance.LocalPlayer;
    }



    public override bool IsStand()
    {
        return true;
    }


    private bool hasBroken = false;

    public AIBoss_Worm()
        : base()
    {
    }

    public bool HasBroken
    {
        get
        {
            return hasBroken;
        }
        set
        {
            hasBroken = value;
        }
    }

    protected override void OnTaskEnter(AI_STATE state)
    {
        switch (state)
        {
            // Idle picks one of two idle animations with even odds. States not handled in this
            // switch get no animation, and the base OnTaskEnter isn't called.
            case AI_STATE.Idle://站姿
                float random = UnityEngine.Random.RandomRange(0.0f, 1.0f);
                if (random < 0.5)
                {
                    AniAgent.CrossFade("Base.Idle.Default");
                }
                else
                {
                    AniAgent.CrossFade("Base.Idle.Idle01");
                }

                break;
            case AI_STATE.Hiding:
                AniAgent.CrossFade("Base.Idle.Default");
                break;
            case AI_STATE.Move:
                AniAgent.CrossFade("Base.Move.Default");
                break;
            case AI_STATE.BrokenLimb:
                AniAgent.CrossFade("Base.Hurt.Limb");
                // The hurt state is entered only when the boss has a hurt animation and isn't
                // already playing one.
                if (_hasHurtAni && !_isPlayingHurtAnim)
                {
                    EnterHurtState();
                }
                break;
            case AI_STATE.Detecting:
            case AI_STATE.Aim:
                // Detecting and Aim only turn the boss to face its target; with no target, nothing
                // happens.
                if (_target != null)
                {
                    cachedTr.LookAt(_target.transform.position);
                }
                break;
            case AI_STATE.Roar:
                botSndEffect.playCreazySound();
                AniAgent.CrossFade("Base.Roar.Default");
                break;
            case AI_STATE.EnterBreaking:
                AniAgent.CrossFade("Base.Breaking.Enter");
                break;
            case AI_STATE.ExitBreaking:
                AniAgent.CrossFade("Base.Breaking.Exit");
                break;
            case AI_STATE.Firing:
                AniAgent.CrossFade("Base.Attack.Default");
                break;
            case AI_STATE.Dive:
                AniAgent.CrossFade("Base.Dive.Default");
                PlayBornEffect();
                break;
            case AI_STATE.Dead:
                AniAgent.CrossFade("Base.Dead.Default");
                break;
            case AI_STATE.CameOut:
                AniAgent.CrossFade("Base.Born.Default");
                PlayBornEffect();
                break;
        }
    }

    public void BrokenLimb()
    {
        if (!HasBroken)
        {
            // The head node is found by a fixed bone path, so the model must keep this hierarchy
            // or hurtTrans is null.
            Transform hurtTrans = transform.Find("Dummy001/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bone001/Bone002/Bone003/Bone004/Bone005/Bone006/Bone007/Bone008/Bone009/Bone010/head_node02");
            HitTriggerAgent hta = hurtTrans.GetComponent<HitTriggerAgent>();
            // HasBroken is set before OnBroken runs, so the break happens only once and
            // GetRandomSkillID excludes type 3 skills from then on.
            HasBroken = true;
            hta.OnBroken(hurtTrans.position);
        }
    }

    public override int GetRandomSkillID()
    {
        // CanUseSkill is rebuilt on every call from the skills the weapon manager allows at that
        // moment.
        CanUseSkill.Clear();
        for (int i = 0; i < AcOwner.ConfigData.skills.Count; i++)
        {
            int skillId = AcOwner.ConfigData.skills[i].skillId;
            int her = AcOwner.ConfigData.skills[i].skillType;
            if (_weaponManager.CanUseSkillById(skillId))
            {
                if (her == 3 && hasBroken)
                {
                    continue;
                }
                CanUseSkill.Add(AcOwner.ConfigData.skills[i]);
            }
        }

        int totalIndex = 0;
        for (int index = 0; index < CanUseSkill.Count; index++)
        {
            totalIndex += CanUseSkill[index].SkillWeight;
        }

        // Weighted pick: with weights 2, 3 and 5 the total is 10, and a roll of 4 passes 2, falls
        // under 5 and returns the second skill. With no usable skills or all weights 0,
        // Random.Range(0, 0) returns 0, no skill matches and -1 comes back.
        int rand = UnityEngine.Random.Range(0, totalIndex);
        int curWeight = 0;
        for (int i = 0; i < CanUseSkill.Count; i++)
        {
            curWeight += CanUseSkill[i].SkillWeight;
            if (rand < curWeight)
            {
                return CanUseSkill[i].skillId;
            }
        }
        return -1;
    }

    public enum ESatgeAnimState
    {
        ESatgeAnimState_Start,
        ESatgeAnimState_Update,
        ESatgeAnimState_End
    }
}
