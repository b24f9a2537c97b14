/*
 * Links itself to the ActionController on the same object, builds the state machine, and passes
 * firing and skill calls to the PVEWeaponManager, doing nothing when that manager or its current
 * weapon is missing. ActionController.Awake and this Awake each fill in the other's link if it is
 * empty, so both end up linked whichever runs first. EnterState runs OnTaskEnter first and then,
 * for Born, may schedule OnAniOver. Born must come after Awake because it uses the state machine.
 * Most members here are empty virtual hooks whose base version does nothing or returns a fixed
 * value.
 */
using System;
using AsHFSM2;
using Outset;
using UnityEngine;

/// <summary>
/// The brain of a unit: it sits beside the ActionController, owns the state machine, the weapon
/// manager and the current target, and receives the unit's hits, deaths and animation events.
/// Bots (AIBehaviorAgent) and the player (AIPlayerBase) refine it.
/// </summary>
public class AIAgent : HObject
{
    // Timer slots of the bots; each is an index into _evtTimers (HAIEventFlag numbering).
    public enum EventType
    {
        /// <summary>
        /// Each value is the matching HAIEventFlag number, so casting it to int gives the same slot
        /// as the flag. The names differ from the flags: SeekEnemy uses PlayerAttack's slot.
        /// </summary>
        CycleUseSkill = (int)HAIEventFlag.CycleUseSkill,
        SeekAttackBunker = (int)HAIEventFlag.CycleAssault,
        SeekEnemy = (int)HAIEventFlag.PlayerAttack,
        RecoveryHP = (int)HAIEventFlag.InHealth1,
    }

    public enum BotEventType
    {
        /// <summary>
        /// Reuses the EventType numbers, so a BotEventType cast to EventType names the same timer
        /// slot.
        /// </summary>
        CycleUseSkill = (int)EventType.CycleUseSkill,
        SeekAttackBunker = (int)EventType.SeekAttackBunker,
    }

    public enum TIMER_LIST
    {
        TC_TARGET_BEHIND = (int)HAIEventFlag.AvoidShooting,
        TC_BE_DETECTED_BY_ENEMY = (int)HAIEventFlag.AvoidGrenade,
        /// <summary>
        /// Same number as EventType.RecoveryHP, because both come from HAIEventFlag.InHealth1.
        /// </summary>
        TC_HEALTH_LOW = (int)HAIEventFlag.InHealth1,
        TC_TARGET_DETECT_ME = (int)HAIEventFlag.InHealth2,
        TC_TEAMMATE_DIE = (int)HAIEventFlag.InHealth3,
    }

    /// <summary>
    /// Read by IsLocalPlayer, IsClientPlayer and IsLansquenet; every other group counts as neither
    /// player nor friendly force.
    /// </summary>
    public GROUP_ID _groupId = GROUP_ID.Enemy;
    public int Side;
    public bool IsExecutioner;
    public bool _hasDeadAni;
    public bool _hasHeadshotAni;
    public bool _hasHurtAni;
    public bool _isHurt;
    public bool _onSkill;
    public float _leastTime;
    public float _hurtTime;
    public SndEffect _sndEffect;
    public GameObject BleedEffect;
    [NonSerialized]
    public bool FoundBullet;

    [NonSerialized]
    public Transform cachedTr;
    [NonSerialized]
    public ActionController _acOwner;
    [NonSerialized]
    public PVEWeaponManager _weaponManager;
    [NonSerialized]
    public Pawn _target;
    [NonSerialized]
    public Pawn _dietarget;

    protected StateMachine _stateMech;

    public ActionController AcOwner
    {
        get { return _acOwner; }
    }

    public StateMachine StateMech
    {
        get { return _stateMech; }
    }

    public Pawn Target
    {
        get { return _target; }
    }

    public Pawn DieTarget
    {
        get { return _dietarget; }
    }

    /// <summary>
    /// Null when no ActionController was found in Awake.
    /// </summary>
    public AniAgent AniAgent
    {
        get { return _acOwner != null ? _acOwner._aniAgent : null; }
    }

    public bool IsLocalPlayer
    {
        get { return _groupId == GROUP_ID.LocalPlayer; }
    }

    public bool IsClientPlayer
    {
        get { return IsLocalPlayer; }
    }

    public bool IsLansquenet
    {
        get { return _groupId == GROUP_ID.FriendlyForces; }
    }

    /// <summary>
    /// False when there is no weapon manager or no current weapon.
    /// </summary>
    public bool IsFiring
    {
        get
        {
            HWeapon weapon = _weaponManager != null ? _weaponManager.CurrentWeapon() : null;
            return weapon != null && weapon.IsFiring;
        }
    }

    /// <summary>
    /// The base unit never reports a bunker, so AIPlayerBase's left and right bunker moves do
    /// nothing unless a subclass overrides this.
    /// </summary>
    public virtual Bunker CurrentBunker
    {
        get { return null; }
    }

    protected override void Awake()
    {
        base.Awake();
        cachedTr = transform;
        _acOwner = GetComponent<ActionController>();
        if (_acOwner != null && _acOwner._aiAgent == null)
        {
            _acOwner._aiAgent = this;
        }
        // A manager set in the inspector is kept. Otherwise the first PVEWeaponManager in the
        // children is used.
        if (_weaponManager == null)
        {
            _weaponManager = GetComponentInChildren<PVEWeaponManager>();
        }
        if (_sndEffect == null)
        {
            _sndEffect = GetComponent<SndEffect>();
        }
        // Created last, with EnterState and OnTaskQuit as its callbacks.
        _stateMech = new StateMachine(EnterState, OnTaskQuit);
    }

    // A unit born with an animation ends its Born state when the clip is over.
    private void EnterState(AI_STATE state)
    {
        OnTaskEnter(state);
        // Example: a BornAnimTime of 1.5 calls OnAniOver 1.5 s after Born is entered. With no
        // config or a zero time, no timer is set.
        if (state == AI_STATE.Born && _acOwner != null && _acOwner.ConfigData != null && _acOwner.ConfigData.BornAnimTime > 0f)
        {
            // Invoke finds the method by its name string, so renaming OnAniOver would silently
            // stop this call.
            Invoke("OnAniOver", _acOwner.ConfigData.BornAnimTime);
        }
    }

    protected virtual void OnDestroy()
    {
    }

    // Called by the owner's Spawn: the unit enters the battle.
    public void Born()
    {
        OnBorn();
    }

    protected virtual void OnBorn()
    {
        // Unlocks the state machine so that later SetNextState calls can change the unit's state.
        _stateMech.LockState = false;
    }

    protected virtual void OnTaskEnter(AI_STATE state)
    {
    }

    protected virtual void OnTaskQuit(AI_STATE state)
    {
    }

    // Only a unit with a strike bar configured can be stricken.
    public virtual bool CanStrick()
    {
        // Example: a strike bar with Max 0 returns false, and so does a unit with no
        // ActionController.
        return _acOwner != null && _acOwner._strickPoint.Max > 0;
    }

    public virtual void EnterHurtState(Action Callback = null)
    {
        // The base version runs the callback at once without entering any hurt state.
        if (Callback != null)
        {
            Callback();
        }
    }

    public virtual void Flip(bool flip)
    {
    }

    public virtual int GetRandomSkillID()
    {
        return 0;
    }

    public virtual void OnAniOver()
    {
    }

    public virtual void OnBotEvent(BotEvent @event)
    {
    }

    public virtual void OnDie(bool isSuicide = false)
    {
    }

    // Damage is applied by the subclasses; a hit that leaves the owner dead ends the unit here.
    public virtual void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0f, bool needLockBlood = false)
    {
        // No damage is applied here; this only checks whether the owner is already dead and, if
        // so, ends the unit through OnDie.
        if (_acOwner != null && !_acOwner.IsAlived)
        {
            OnDie(false);
        }
    }

    public virtual void OnPlayerEvent(AIPlayerBase player, PlayerEvent @event)
    {
    }

    public virtual void OnReloadStart(HWeapon weapon)
    {
    }

    public virtual void OnReloadOver(HWeapon weapon)
    {
    }

    public virtual void OnBoltStart(HWeapon weapon)
    {
    }

    public virtual void collectEnergy(Pawn attack, float damage)
    {
    }

    public virtual void OnWayPointTrigger(WayPointTriggerType type, WayPoint point, params object[] options)
    {
    }

    public virtual float UseSkillByType(SkillType skillType, GameObject target)
    {
        // Returns 0 when there is no weapon manager; otherwise it returns the manager's value for
        // the skill type.
        return _weaponManager != null ? _weaponManager.UseSkillByType((int)skillType, target) : 0f;
    }

    public bool CanUseSkillByType(SkillType skillType)
    {
        return _weaponManager != null && _weaponManager.CanUseSkillByType((int)skillType);
    }

    public virtual bool IsStand()
    {
        return true;
    }

    public virtual void EnterBreaking()
    {
    }

    public virtual void ExitBreaking()
    {
    }

    public virtual void OnNotifyTakeOff(VehicleType vhType)
    {
    }

    public virtual void OnTakeOffFinish()
    {
    }

    public virtual void StartFire()
    {
        // Does nothing without a manager or a current weapon, the same as StopFire.
        if (_weaponManager != null && _weaponManager.CurrentWeapon() != null)
        {
            _weaponManager.CurrentWeapon().StartFire();
        }
    }

    public void StopFire()
    {
        if (_weaponManager != null && _weaponManager.CurrentWeapon() != null)
        {
            _weaponManager.CurrentWeapon().StopFire();
        }
    }

    public virtual void RiotAttckHead(Action Attckcallback, Action succ = null, float time = 0f)
    {
    }

    public virtual void StartFloat(Action Attckcallback, Action succ = null)
    {
    }

    public virtual void StartGrab(Action Attckcallback, Action succ = null)
    {
    }

    // Stops the unit's own thinking; bots stop their behaviour tree and nav agent.
    public virtual void DisableAI()
    {
    }

    // Puts the unit at the bunker's cover position at once.
    public void Teleport(Bunker bunker)
    {
        // The bunker must not be null. The unit takes the bunker's rotation as well as its cover
        // position, with no walk.
        cachedTr.position = bunker.GetCoverPosition();
        cachedTr.rotation = bunker.transform.rotation;
    }
}
