/*
 * The base boss agent joins the enemy group with the Boss flag, moves at its configured speed, and
 * builds its weapon and skills from the actor config. OnTaskEnter maps each AI state to an
 * animation crossfade. A hurt sequence switches the AI off, and a Unity Invoke of LeaveHurtState
 * after _hurtAnimDuration seconds switches it back on. Breaking is only recorded in BossEvent,
 * which CheckBossEventIsTrigger compares against. The boss joins the shared Pawn.AlivedPawns list
 * when born; on death it leaves the list, kills every pawn still in it and hides its boss panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;


public class BossAgent : AIBehaviorAgent {
    /// <summary>
    /// This is the last boss event raised. EnterBreaking sets it and CheckBossEventIsTrigger reads
    /// it; nothing here clears it.
    /// </summary>
    private HAIEventFlag_Boss mBossEvent;
    protected bool _isPlayingHurtAnim;
    /// <summary>
    /// This is the delay in seconds before LeaveHurtState runs.
    /// </summary>
    protected float _hurtAnimDuration = 1.8f;

    public HAIEventFlag_Boss BossEvent {
        get { return mBossEvent; }
        set { mBossEvent = value; }
    }

    protected override void Awake() {
        _groupId = GROUP_ID.Enemy;
        base.Awake();

        // Set after base.Awake, so it replaces any flags the base assigned.
        flags = new HFlagType[] { HFlagType.Boss };
    }

    public override void InitBot() {
        base.InitBot();

        ActorData data = _acOwner.ConfigData;
        _aiHelper = new HAIConfigHelper();
        _aiHelper.aiConfig = _botAIConfig;
        _botMoveAgent.SetMoveSpeed((float)data.speed);
    }

    protected override void InitWeapons() {
        // A first weapon id of 0 means no main weapon. Hit percent is truncated to int, e.g. 75.9
        // becomes 75.
        if (_acOwner.ConfigData.botWeaponIds[0] != 0) {
            _weaponManager.CreateWeapon(_acOwner.ConfigData.botWeaponIds[0]);
            _weaponManager.MasterWeapon.SetBotWeaponParam(_acOwner.ConfigData.weaponDamage, (int)_acOwner.ConfigData.aiHitPercent);
        }

        if (_acOwner.ConfigData.skills != null) {
            List<EquipSkill> skill = new List<EquipSkill>(_acOwner.ConfigData.skills);
            _weaponManager.InitBotSkill(skill, _acOwner.ConfigData.skillPower);
        }

        // The current skill type defaults to the first skill's type and is left unchanged when
        // there are no skills.
        if (_weaponManager.SkillList.Count > 0)
            _curSkillType = _weaponManager.SkillList[0]._skillType;
    }

    protected override void OnBorn() {
        // Only enemy-group bosses join AlivedPawns, the list that OnDie and MakeAllBotsDie drain.
        if (_groupId == GROUP_ID.Enemy) {
            Pawn.AlivedPawns.Add(_acOwner);
        }
        base.OnBorn();

        string str = Localization.Instance.GetText(_acOwner.ConfigData.name);
        _acOwner.SelfUIAgent.SetBotName(str, _acOwner.ConfigData.level, _acOwner.ConfigData.titleColor);
        _acOwner.SelfUIAgent.SetBotIcon(_acOwner.ConfigData.headIcon);
        _acOwner.SelfUIAgent.GetBossProperty(_acOwner.ConfigData.strick.sType);

        setHidingPostureWhenMoveEnd = false;
    }

    public override void OnDie(bool isSuicide = false) {
        // The boss is removed before MakeAllBotsDie runs, so it is not among the pawns killed.
        if (Pawn.AlivedPawns.Contains(_acOwner))
            Pawn.AlivedPawns.Remove(_acOwner);

        base.OnDie(isSuicide);
        MakeAllBotsDie();

        if (botSndEffect != null)
            botSndEffect.PlayDeadSound();

        // The as-cast yields null for any other UI agent type, so the panel is hidden only for a
        // BossUIAgent.
        BossUIAgent bossMblUI = AcOwner.SelfUIAgent as BossUIAgent;
        if (bossMblUI != null)
            bossMblUI.HidePanel(true);
    }

    public override void SetTarget(Pawn controller) {
        _target = controller;
    }

    protected override void OnTaskEnter(AI_STATE state) {
        switch (state) {
            case AI_STATE.Idle:
                AniAgent.CrossFade("Base.Idle.Default");
                break;

            case AI_STATE.Hiding:
                AniAgent.CrossFade("Base.Idle.Default");
                break;

            case AI_STATE.Move:
                AniAgent.CrossFade("Base.Move.Default");
                break;

            case AI_STATE.Detecting:
                break;

            case AI_STATE.Aim:
                if (_target != null) {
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

            case AI_STATE.BrokenLimb:

                AniAgent.CrossFade("Base.Hurt.Limb");

                // When a hurt animation exists and is not already playing, EnterHurtState
                // crossfades to Base.Hurt.Default right after the limb crossfade and pauses the
                // AI.
                if (_hasHurtAni && !_isPlayingHurtAnim) {
                    EnterHurtState();
                }
                break;
            case AI_STATE.Firing:
                AniAgent.CrossFade("Base.Attack.Default");
                break;

            case AI_STATE.Dead:
                AniAgent.CrossFade("Base.Dead.Default");
                break;

            default:
                break;
        }
    }

    public override void EnterBreaking() {
        // A repeat while already in EnterBreaking is ignored. Otherwise only the flag is set; no
        // state change happens here.
        if (StateMech.CurrentState == AI_STATE.EnterBreaking)
            return;
        mBossEvent = HAIEventFlag_Boss.Breaking;
    }

    public override void ExitBreaking() {
        // The state switch is passed false as its second argument, and the strick value is
        // recovered afterwards.
        StateMech.SetNextState(AI_STATE.ExitBreaking, false);
        AcOwner.RecoverStrick();
    }

    public void EnterHurtState() {
        // Both hurt methods return early once Dead, so a LeaveHurtState that fires after death
        // does not switch the AI back on.
        if (_stateMech.CurrentState == AI_STATE.Dead)
            return;
        DisableAI();
        _isPlayingHurtAnim = true;

        AniAgent.CrossFade("Base.Hurt.Default");
        // Invoke looks the method up by its string name, so renaming LeaveHurtState silently stops
        // the recovery.
        Invoke("LeaveHurtState", _hurtAnimDuration);
    }

    public void LeaveHurtState() {
        if (_stateMech.CurrentState == AI_STATE.Dead)
            return;
        EnableAI();
        _isPlayingHurtAnim = false;
        AniAgent.CrossFade("Base.Idle.Default");
    }

    protected virtual void MakeAllBotsDie() {
        // Spawning stops first, so no new pawn joins the list while it is drained. The loop always
        // takes index 0 and ends only when each killSelf removes that pawn from AlivedPawns.
        TaskLevel.Instance.StopSpawnEnemy();

        List<Pawn> botList = Pawn.AlivedPawns;
        while (botList.Count > 0)
            botList[0].killSelf();
    }

    protected virtual void MakeOtherBotsDie() {
        TaskLevel.Instance.StopSpawnEnemy();

        List<Pawn> botList = Pawn.AlivedPawns;
        // This loops over a copy with the boss taken out, so the boss survives and the loop ends
        // after one pass over the others.
        List<Pawn> temp = new List<Pawn>(botList);
        temp.Remove(_acOwner);
        while (temp.Count > 0) {
            temp[0].killSelf();
            temp.RemoveAt(0);
        }
    }

    public virtual bool CheckBossEventIsTrigger(HAIEventFlag_Boss flag) {
        // It returns true only for an exact match, e.g. after EnterBreaking, Breaking gives true.
        // The flag is not reset by this check.
        if (BossEvent == flag)
            return true;
        return false;
    }
}
