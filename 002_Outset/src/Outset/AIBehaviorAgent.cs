/*
 * Controls one computer-driven enemy. It runs a Behavior Designer tree, keeps its weapon aimed at
 * a target, reacts to player actions through per-flag event timers, takes damage and dies, and
 * reserves attack positions from its spawn point. Awake collects components and switches off every
 * BehaviorTree on the object. OnBorn sets up weapons, UI and timers, then either restarts the
 * group-0 tree at once or plays a born animation; in that case OnAniOver starts the tree later.
 * OnHit either opens a timed hurt state that pauses the tree, or runs the kill path into OnDie,
 * which notifies onDied subscribers and schedules Disabled and then IsDestroy. Position
 * reservations go OnWillOccupyBunker, then OnMoveStart, then OnMoveEnd, and share _curMovBunker,
 * _curAtkBunker and _isEnterMoveStart.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using BehaviorDesigner.Runtime;

namespace Outset
{    
    
    /// <summary>
    /// An AIAgent whose decisions come from the behavior tree chosen in _btGroups. The tree calls
    /// back into the public On*, Get* and Check* methods below, and Unity and the weapon code drive
    /// the rest.
    /// </summary>
    public class AIBehaviorAgent : AIAgent
    {
        #region Events
        /// <summary>
        /// Subscriptions go straight into the private bdb delegate. It is raised with this
        /// gameObject from OnDie (on the paths without a long death animation) and from
        /// OnExcuteBoomDie.
        /// </summary>
        public event OnDiedDelegate onDied
        {
            add
            {
                bdb += value;
            }
            remove
            {
                bdb -= value;
            }
        }
        #endregion

        #region fields
        public Animator DestroyAni;
        public BotAIConfig _botAIConfig;
        public HFlagType[] flags;
        /// <summary>
        /// Chooses which SkillCanAttackTargetSkill timer UseSkillToPlayer schedules. Only the
        /// values 1, 2, 3, 4 and 8 schedule anything.
        /// </summary>
        public int _curSkillType;
        public int Force = 25;

        /// <summary>
        /// Read only by ChooseShootingPose when the pose is None and forceStand is false. If both
        /// flags are set, the crouch flag wins.
        /// </summary>
        public bool isForceCrouch;
        public bool isForceStand;
        public int time;

        [HideInInspector]
        public SpawnPoint spawnPos;
        [HideInInspector]
        public AIAttackPosition _curMovBunker ;

        [HideInInspector]
        public AIAttackPosition _curAtkBunker;

        public WeaponHoldType holdHand;

        [HideInInspector]
        public BotMoveAgent _botMoveAgent;


        [HideInInspector]
        public GestureType _gestureType;
        private int _currentPositionIndex = -1;
    	
        /// <summary>
        /// One timer per HAIEventFlag value below Max, indexed by the flag's integer value. The
        /// array is rebuilt by InitEventTimers on every OnBorn. Until then OnPlayerEvent and
        /// OnBotEvent return early, and Update skips ticking.
        /// </summary>
        public HEventTimer[] _evtTimers;

        /// <summary>
        /// These three flags are set only on the killing hit in OnHit. OnDie reads them to choose
        /// the death state.
        /// </summary>
        protected bool _headshot;
        protected bool _limbashot;
        protected bool _chestshoot;
        /// <summary>
        /// Maps each BehaviorTree component's Group number to that tree. Two trees with the same
        /// Group make Dictionary.Add throw during Awake.
        /// </summary>
        protected Dictionary<int, BehaviorTree> _btGroups;
        protected BehaviorTree _curBt;
        protected HAIConfigHelper _aiHelper;
        /// <summary>
        /// Set by a successful OnMoveStart and cleared by OnMoveEnd or OnCancelMove. While it is
        /// set, a second OnMoveStart is refused, and OnMoveEnd does nothing unless it is set.
        /// </summary>
        protected bool _isEnterMoveStart ;

        protected PVEUIManager _uiManager;
        protected AIPlayerBase _localPlayer;
        /// <summary>
        /// When true, reaching an attack position in OnMoveEnd immediately plays that position's
        /// hide pose.
        /// </summary>
        protected bool setHidingPostureWhenMoveEnd = true;
        protected BotSndEffect botSndEffect;
        protected int _randMoveIdx;
        private AIWarningValueSystem _warningValueSystem;
        private bool _warningTriger=false;

        /// <summary>
        /// State the bot was in when the current hurt reaction began. LeaveHurtState returns to it,
        /// or to Idle for states it does not restore.
        /// </summary>
        protected AI_STATE beforeHurtState;
        private bool _beHit = false;
        private bool _isMoving = false;
        /// <summary>
        /// Index into spawnPos.attackPositionSets, starting at 0. The position-search methods move
        /// it forward or backward when they return a position.
        /// </summary>
        private int currentLevel;
        /// <summary>
        /// Horizontal aim offset used while a sniper or shotgun bot is detecting. It is swept back
        /// and forth by _deltaDetectVal.
        /// </summary>
        private float _curDetectVal;
        private float _deltaDetectVal = 0.1f;
        /// <summary>
        /// Guards against running OnDie twice. OnBorn clears it and OnDie sets it, so a hit on an
        /// already dead bot finishes death only if OnDie has not run yet.
        /// </summary>
        protected bool _dieHandled = false;
        public bool BeHit
        {
            get
            {
                return _beHit;
            }
            set
            {
                _beHit = value;
            }
        }
        public int CurrentPositionIndex
        {
            get
            {
                return _currentPositionIndex;
            }
            set
            {
                _currentPositionIndex = value;
            }
        }

        public bool WarningTriger
        {
            get
            {
                return _warningTriger;
            }
            set
            {
                _warningTriger = value;
            }
        }
        /// <summary>
        /// Created and initialised on first read only, so the warning system is never built for
        /// bots that never ask for it.
        /// </summary>
        public AIWarningValueSystem WarningValueSystem
        {
            get
            {
                if (_warningValueSystem == null)
                {
                    _warningValueSystem = new AIWarningValueSystem(this);
                    _warningValueSystem.Init();
                }
                return _warningValueSystem;
            }
        }

        public BotSndEffect BSndEffect
        {
            get
            {
                return botSndEffect;
            }
        }
        #endregion

        #region delegate motheds&fields
        /// <summary>
        /// NonSerialized keeps Unity from trying to save the subscriber list with the component.
        /// </summary>
        [System.NonSerialized]
        private OnDiedDelegate bdb;
        #endregion

        /// <summary>
        /// Pawn that dealt the killing hit, stored by OnHit before OnDie reads it to decide how the
        /// death plays out.
        /// </summary>
        private Pawn _Attack;

        /// <summary>
        /// Ensures the kill bonus in collectEnergy is paid once per bot, even if later hits arrive
        /// after death.
        /// </summary>
        public bool addKillEnergy = false;

        public GameObject _bornEffect;

        public GameObject _dieEffect;


        /// <summary>
        /// Seconds until the appear sound plays. Update counts it down only while the owner is
        /// alive, and it fires once when it first reaches zero or below.
        /// </summary>
        public float _appearSndTime = 3f;


        /// <summary>
        /// Delay in seconds between OnDie and the Disabled call it schedules.
        /// </summary>
        public float _disappearTime = 3f;

        /// <summary>
        /// Scratch list rebuilt on every GetRandomSkillID call, holding only the skills the weapon
        /// manager can currently use.
        /// </summary>
        public List<EquipSkill> CanUseSkill = new List<EquipSkill>();

        protected bool _needBornAnim;

        private bool triggerResetAni = true;

        /// <summary>
        /// Duration of a hurt reaction in seconds. LeaveHurtState caps values above 2 down to 1.5.
        /// </summary>
        protected float bdd = 0.5f;

        /// <summary>
        /// True while a hurt reaction is running. ShowHurtState ignores further hits until
        /// LeaveHurtState clears it.
        /// </summary>
        protected bool bdc;

        public GameObject _ExplodeEffect;


        public bool IsHeadshot
        {
            get
            {
                return _headshot;
            }
        }

        public bool IsLimbashot
        {
            get
            {
                return _limbashot;
            }
        }

        public bool IsChestshot
        {
            get
            {
                return _chestshoot;
            }
        }

        public bool TriggerResetAni
        {
            get
            {
                return triggerResetAni;
            }
            set
            {
                triggerResetAni = value;
            }
        }

        #region Unity Methods

        /// <summary>
        /// The base setup runs first, then the component lookups, then the tree table. The trees
        /// are disabled here so none runs before OnBorn or OnAniOver selects one.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            InitAgents();
            InitBehaviorTree();
        }

        /// <summary>
        /// Runs nothing for a missing or dead owner, so timers and aiming freeze at death.
        /// </summary>
        protected virtual void Update()
        {
            if(_acOwner == null || !_acOwner.IsAlived)
            {
                return;
            }
            // The sound plays on the frame the countdown crosses zero. After that the value stays
            // at zero or below and this block is skipped.
            if (_appearSndTime > 0)
            {
                _appearSndTime -= Time.deltaTime;
                if (_appearSndTime <= 0)
                {
                    if (botSndEffect != null)
                    {
                        botSndEffect.PlayAppear();
                    }
                }
            }
            UpdateRotation();

            if (_evtTimers != null)
            {
                // Each timer is ticked with its own index, which equals the HAIEventFlag it stands
                // for.
                for (int i = 0; i < _evtTimers.Length; ++i)
                {
                    _evtTimers[i].OnTick(i);
                }
            }
        }
        /// <summary>
        /// Only the Detecting, Aim and Firing states steer the animation aim angles. In every other
        /// state the last angles are left as they are.
        /// </summary>
        protected virtual void UpdateRotation()
        {
            AI_STATE s = StateMech.CurrentState;
            switch (s)
            {
                case AI_STATE.Detecting:
                    // IsSniperGun also counts shotguns, so both weapon types sweep horizontally
                    // while detecting instead of tracking the target.
                    if (IsSniperGun())
                    {
                        UpdateDetectingValue_RandomAimX();
                    }
                    else
                    {
                        UpdateAimValue_FollowTarget();
                    }

                    break;
                case AI_STATE.Aim:
                    UpdateAimValue_FollowTarget();

                    break;
                case AI_STATE.Firing:
                    UpdateAimValue_FollowTarget();

                    break;
            }
        }

        protected void UpdateDetectingValue_RandomAimX()
        {
            float angleX = 0f, angleY = 0f;
            // The return value is ignored here; angleY stays 0 when the target is out of vision
            // or when there is no target yet.
            IsTargetInVision(_target != null ? _target.gameObject : null, ref angleX, ref angleY, true);

            AniAgent.AngleVertical = angleY;
            

            // The offset moves 0.1 per frame, not per second. From 0 it climbs to about 2.6, where
            // the step flips to -0.1, then falls to about -2.6 and flips again. The sweep
            // therefore spans roughly ±2.6 and its speed depends on frame rate.
            _curDetectVal += _deltaDetectVal;
            if (_curDetectVal > 2.5f || _curDetectVal < -2.5f)
            {
                _deltaDetectVal = -_deltaDetectVal;
            }
            AniAgent.AngleHorizontal = _curDetectVal;
        }

        /// <summary>
        /// The aim angles are written only when the target is inside the 45° cone. Otherwise they
        /// keep their previous values, and IsTargetInVision turns the bot toward the target with
        /// LookAt.
        /// </summary>
        protected void UpdateAimValue_FollowTarget()
        {
            float angleX = 0f, angleY = 0f;
            if (_target == null)
            {
                return;
            }
            if (IsTargetInVision(_target.gameObject, ref angleX, ref angleY, true))
            {
                AniAgent.AngleHorizontal = angleX;
                AniAgent.AngleVertical = angleY;
            }
        }
        #endregion

        /// <summary>
        /// Reached by name through Invoke from OnDie. Once the task manager has checked for game
        /// over, nothing further happens. Otherwise the optional destroy animator is switched on,
        /// and IsDestroy runs 13.5 s later in both cases.
        /// </summary>
        protected virtual void Disabled()
        {
            if (FrameWork.Singleton<TaskManager>.Instance.GameOverChecked)
            {
                return;
            }
            if (DestroyAni != null)
            {
                DestroyAni.enabled = true;
                Invoke("IsDestroy", 13.5f);
            }
            else
            {
                Invoke("IsDestroy", 13.5f);
            }
        }


        /// <summary>
        /// Deactivates the object rather than destroying it, and removes the owner from the shared
        /// alive list so the searches over Pawn.AlivedPawns stop seeing it.
        /// </summary>
        private void IsDestroy()
        {
            gameObject.SetActive(false);
            if(Pawn.AlivedPawns.Contains(_acOwner))
            {
                Pawn.AlivedPawns.Remove(_acOwner);
            }
        }


        /// <summary>
        /// Only the four avoid flags have a configured delay. Every other flag, and every flag when
        /// no config is assigned, gets 0, so its timer is scheduled with no reaction delay.
        /// </summary>
        private float GetReactionTime(HAIEventFlag flag)
        {
            if (_botAIConfig == null)
            {
                return 0f;
            }

            float reactionTime = 0f;
            switch (flag)
            {
                case HAIEventFlag.AvoidShooting:
                    reactionTime = _botAIConfig.fAvoidShootReactionTime;

                    break;
                case HAIEventFlag.AvoidGrenade:
                    reactionTime = _botAIConfig.fAvoidGrenadeReactionTime;

                    break;
                case HAIEventFlag.AvoidAim:
                    reactionTime = _botAIConfig.fAvoidAimingReactionTime;

                    break;
                case HAIEventFlag.AvoidRocket:
                    reactionTime = _botAIConfig.fAvoidRocketReactionTime;

                    break;
            }
            return reactionTime;
        }

        /// <summary>
        /// Both Hoplite spawn types never take a hide pose. Otherwise the animator state name is
        /// built from the bunker's pose, so Crouch becomes "Base.Hide.Crouch", and the weapon hand
        /// is updated to match. With no bunker or a None pose, the bot plays "Base.Hide.None".
        /// </summary>
        protected virtual void Hide()
        {
            if (_acOwner.Type == SPawnType.Hoplite || _acOwner.Type == SPawnType.HopliteOnlyBeHitByBomb)
            {
                return;
            }
            if (_curAtkBunker != null && _curAtkBunker.hidePoseType != EHiddenPoseType.None)
            {

                EHiddenPoseType pose = _curAtkBunker.hidePoseType;
                string stateKey = string.Format("Base.Hide.{0}", pose.ToString());

                AniAgent.CrossFade(stateKey, 0.1f, null);

                UpdateWeaponHand(CheckWeaponHandType.Hiding, _curAtkBunker.hidePoseType);
            }
            else
            {
                AniAgent.CrossFade("Base.Hide.None", 0.1f, null);
            }
        }

        #region initialize methods
        /// <summary>
        /// The weapon manager may sit on a child object, while the move and sound components must
        /// be on this object. Each lookup leaves its field null when the component is missing.
        /// </summary>
        protected virtual void InitAgents()
        {
            _weaponManager = GetComponentInChildren<PVEWeaponManager>();

            _botMoveAgent = GetComponent<BotMoveAgent>();

            botSndEffect = GetComponent<BotSndEffect>();

            _uiManager = PVEUIManager.Instance;
        }

        protected virtual void InitBehaviorTree()
        {
            _btGroups = new Dictionary<int, BehaviorTree>();
            BehaviorTree[] bts = GetComponents<BehaviorTree>();
            for (int i = 0; i < bts.Length; ++i)
            {
                _btGroups.Add(bts[i].Group, bts[i]);
                bts[i].enabled = false;
            }
        }

        /// <summary>
        /// Builds a fresh timer array on every birth, so timers and callbacks from an earlier life
        /// are dropped. The crouch timer's callback is attached here but only scheduled when the
        /// player crouches. The skill and assault cycles are scheduled at once with values of 10
        /// and 15 and the true flag.
        /// </summary>
        protected virtual void InitEventTimers()
        {
            float p = 0f;

            _evtTimers = new HEventTimer[(int)(HAIEventFlag.Max)];
            for (int i = 0; i < _evtTimers.Length; ++i)
            {
                _evtTimers[i] = new HEventTimer();
            }

            _evtTimers[(int)(HAIEventFlag.PlayerCrouching)].onTimeOver += OnTimerOver_PlayerCrouching;
            _evtTimers[(int)(HAIEventFlag.CycleUseSkill)].onTimeOver += OnTimerOver_CycleUseSkill;
            _evtTimers[(int)(HAIEventFlag.CycleUseSkill)].ScheduleAfterDelay(p, 10f, true, null);

            _evtTimers[(int)(HAIEventFlag.CycleAssault)].onTimeOver += OnTimerOver_Assault;
            _evtTimers[(int)(HAIEventFlag.CycleAssault)].ScheduleAfterDelay(p, 15f, true, null);

        }

        protected virtual void InitWeapons()
        {
        }
        #endregion

        #region events
        protected virtual void AttachEvent()
        {
        }

        protected virtual void DetachEvent()
        {
        }
        #endregion

        #region IAIAgent implementation
        public virtual void InitBot()
        {
        }

        public override void Flip( bool flip )
        {
            AniAgent.Flip( flip );
        }

        /// <summary>
        /// The effect is parented to the bot without keeping its world position, so it follows the
        /// bot. It goes back to the pool after the config's BornAnimTime.
        /// </summary>
        public void PlayBornEffect()
        {
            if(_bornEffect != null)
            {
                GameObject effect = PoolUtils.Spawn(_bornEffect, EPoolType.Effect);
                effect.transform.SetParent(cachedTr, false);
                PoolUtils.Despawn(effect, this.AcOwner.ConfigData.BornAnimTime, EPoolType.Effect);
            }
        }
        /// <summary>
        /// The effect is left in world space at the bot's position and returned to the pool after
        /// 10 s. The drop sound plays only for a bot with a death animation but no headshot
        /// animation. That branch needs botSndEffect to be present.
        /// </summary>
        public void PlayDieEffect()
        {
            if(_dieEffect != null)
            {
                if (!_hasHeadshotAni && _hasDeadAni)
                {
                    botSndEffect.PlayFloatDropClipSound();
                }
                GameObject goEffect = PoolUtils.Spawn(_dieEffect, EPoolType.Effect);
                goEffect.transform.position = cachedTr.transform.position;
                PoolUtils.Despawn(goEffect, 10.0f, EPoolType.Effect);
            }
        }


        /// <summary>
        /// Call order matters here. Weapons, the UI panel and the timers are set up before
        /// base.OnBorn, and the behavior tree or born animation is chosen after it.
        /// </summary>
        protected override void OnBorn()
        {
            _dieHandled = false;
            _uiManager = PVEUIManager.Instance;
            // The Lansquenet variant also passes the owner's _back point to the weapon manager.
            // Unlike the other branch, it expects the weapon manager to exist.
            if (IsLansquenet)
            {
                _weaponManager.Init(_acOwner, _acOwner.HoldPoints(holdHand),_acOwner._back);
            }
            else
            {
                if (_weaponManager != null)
                {
                    _weaponManager.Init(_acOwner, _acOwner.HoldPoints(holdHand));
                }
            }

            _acOwner.SelfUIAgent.CanvasTransfrom = _uiManager.GetComponent<RectTransform>();
            _acOwner.SelfUIAgent.Init(_acOwner);
            InitWeapons();
            InitEventTimers();

            if (_weaponManager != null)
            {
                _weaponManager.EnableMaster();
            }
            // The as-cast leaves _localPlayer null when the local player's agent is not an
            // AIPlayerBase.
            _localPlayer = ActorManager.Instance.LocalPlayer.AIAgent as AIPlayerBase;

            base.OnBorn();

            


            // Without a born animation, the group-0 tree starts now. With one, the bot enters the
            // Born state, and OnAniOver starts the tree when that animation finishes. If there is
            // no group-0 tree, none starts here.
            _needBornAnim = AcOwner.ConfigData._needBornAnim;
            if (!_needBornAnim)
            {
                if (_btGroups.ContainsKey(0))
                {
                    _curBt = _btGroups[0];
                    Assert.Be(_curBt != null, "the bot not have one ai behavior tree");

                    Restart();
                }
            }
            else
            {
                if(botSndEffect != null)
                {
                    botSndEffect.PlaySpawnSound();
                }
                if (_bornEffect != null)
                {
                    PlayBornEffect();
                }
                AniAgent.CrossFade("Base.Born.Default", 0.1f);
                _stateMech.SetNextState(AI_STATE.Born);
                PlayBornEffect();
            }
            // Registers the bot with the damage-direction indicator. OnDie removes it again.
            PVEUIManager.Instance.indicator.damageFromIndicator.Add(_acOwner);
        }

        /// <summary>
        /// Raises onDied directly. It is usable for deaths that finish outside OnDie's own
        /// notification paths.
        /// </summary>
        public void OnExcuteBoomDie()
        {
            if (bdb != null)
            {
                bdb(gameObject);
            }
        }

        /// <summary>
        /// Releases both reserved positions first so other bots can take them, then broadcasts
        /// OnUnitDead, rolls the drop, and chooses the death animation, notification and cleanup.
        /// </summary>
        public override void OnDie( bool isSuicide = false )
        {
            _dieHandled = true;
            if (_curAtkBunker != null)
            {
                _curAtkBunker.Clear();
            }

            if (_curMovBunker != null)
            {
                _curMovBunker.Clear();
            }

            {
                EventKeys key = EventKeys.OnUnitDead;
                EventDispatcher.SendEvent(key.ToString(), _acOwner);
            }

            // Random.Range with float bounds can return both ends. With DropRate 0.3 a roll of
            // 0.29 adds the kill drop and 0.31 does not, so about 30% of kills drop. Rates of 0
            // never drop.
            float randomValue = UnityEngine.Random.Range(0f, 1f);
            if (_acOwner.ConfigData != null && randomValue < _acOwner.ConfigData.DropRate)
            {
                FrameWork.Singleton<DropDataManager>.Instance.AddDropID(_acOwner.ConfigData.killDropId);
            }


            // The flag can only become true when a killer was recorded, a current-stage task is
            // complete, the task manager is in its final phase, and IsNeedClose_Up is set. It is
            // cleared again if the killer's master weapon fires armour-bursting or armour-piercing
            // rounds, or if the killer is itself an AIBehaviorAgent.
            bool haveTaskComplete = false;

            if (_Attack != null)
            {
                for (int i = 0; i < TaskManager.CurrentStageTaskList.Count; i++)
                {
                    if (TaskManager.CurrentStageTaskList[i].IsComplete
                        && FrameWork.Singleton<TaskManager>.Instance.TotalTaskPhase == FrameWork.Singleton<TaskManager>.Instance.CurTaskPhase
                        && FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up)
                    {
                        haveTaskComplete = true;
                    }
                }
                if (_Attack.AIAgent._weaponManager.MasterWeapon != null)
                {
                    if (_Attack.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorBursting 
                        || _Attack.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorPiercing)
                    {
                        haveTaskComplete = false;
                    }
                }
                if (_Attack.AIAgent is AIBehaviorAgent)
                {
                    haveTaskComplete = false;
                }

            }

            // When the flag is true, no hit-specific death state is set here and the state machine
            // is not locked below.
            if (!haveTaskComplete)
            {
                if (_headshot)
                {
                    _stateMech.SetNextState(AI_STATE.HeadDead);
                }
                else if (_limbashot)
                {
                    _stateMech.SetNextState(AI_STATE.LArmDead);
                }
                else if (_chestshoot)
                {
                    _stateMech.SetNextState(AI_STATE.ChestDead);
                }
            }


            // Headshot kills that have a headshot animation, and bots without any death animation,
            // notify onDied now. For the latter, the animation agent is disabled first. Bots with
            // a death animation do not raise onDied in this method; hostages there pick a squat or
            // stand death from their born stage.
            if (_headshot && _hasHeadshotAni)
            {
                if (bdb != null)
                {
                    bdb(gameObject);
                }
            }
            else if (!_hasDeadAni)
            {
                if (AniAgent)
                {
                    AniAgent.Disabled();
                }
                if (bdb != null)
                {
                    bdb(gameObject);
                }
            }
            else
            {
                if (_acOwner.Type == SPawnType.Hostage)
                {
                    if (_stateMech.HostageBornStage == AI_STATE.Hosetage_squat_idle)
                    {
                        _stateMech.SetNextState(AI_STATE.Hosetage_squat_death);
                    }
                    else
                    {
                        _stateMech.SetNextState(AI_STATE.Hosetage_stand_death);
                    }
                }
            }


            if (!haveTaskComplete)
            {
                _stateMech.LockState = true;
            }
            if (_weaponManager != null && _weaponManager.MasterWeapon != null)
            {
                _weaponManager.MasterWeapon.StopFire(false);
            }

            TaskLevel.Instance.OnAIDead(gameObject);

            PVEUIManager.Instance.indicator.damageFromIndicator.Remove(_acOwner);
            if (AcOwner.SelfUIAgent != null)
            {
                AcOwner.SelfUIAgent.dieHidePanel(true);
            }
            // Disabled is called by name after _disappearTime seconds and later schedules
            // IsDestroy, so the body stays visible for _disappearTime plus 13.5 s.
            Invoke("Disabled", _disappearTime);
        }

        /// <summary>
        /// Fully stops the current tree, unlike the hurt reaction, and hides this bot's damage
        /// indicators.
        /// </summary>
        public void StopBT()
        {
            if (_curBt != null)
            {
                _curBt.enabled = false;
                _curBt.DisableBehavior();

                if (PVEUIManager.Instance != null)
                {
                    PVEUIManager.Instance.indicator.damageFromIndicator.HideAll(AcOwner);
                }
            }
        }
        /// <summary>
        /// Runs when an animation finishes, but acts only after the Born animation or while no tree
        /// has been chosen. It ends birth invincibility, goes Idle and restarts the group-0 tree.
        /// </summary>
        public override void OnAniOver()
        {
            if (_stateMech.CurrentState == AI_STATE.Born || _curBt==null)
            {
                _acOwner.SetInvincible(false,100f);
                _stateMech.SetNextState(AI_STATE.Idle);
                if (_btGroups.ContainsKey(0))
                {
                    _curBt = _btGroups[0];
                    Assert.Be(_curBt != null, "the bot not have one ai behavior tree");

                    Restart();
                }
            }
        }

        /// <summary>
        /// Predicts the hit using the same armour and strike scaling. With damage 100 and armour
        /// 2500, 100 × 10000 / 12500 gives 80. A strike factor of 1.5 raises that to 120. The
        /// method returns true when hit points minus 120 are zero or less. The cast truncates
        /// toward zero.
        /// </summary>
        public bool checkThisDamageWillBeDie(float damage)
        {
            int realDamage = (int)(damage * 10000 / (10000 + _acOwner.ConfigData.armor));

            realDamage = GetRealDamage(realDamage);

            if (_acOwner._hitPoint.RealValue - realDamage <= 0f)
            {
                return true;
            }
            return false;
        }
        public override void OnHit( Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0f, bool needLockBlood = false)
        {
            // Hits on a dead bot do nothing except finish death once if OnDie has not run.
            if (!_acOwner.IsAlived)
            {
                if (!_dieHandled)
                {
                    OnDie();
                }
                return;
            }
            _acOwner.SelfUIAgent.ShowPanel();
            // Scales the raw damage by the body-part multiplier, so 40 damage to the head with
            // heatBeHit 2.5 becomes 100. BodyType.None and other parts keep the raw value.
            switch( type )
            {
                case BodyType.Head:
                    {
                        damage *= _acOwner.ConfigData.heatBeHit;
                    }
                    break;
                case BodyType.Limb:
                    {
                        damage *= _acOwner.ConfigData.limbBeHit;
                    }
                    break;
                case BodyType.Chest:
                    {
                        damage *= _acOwner.ConfigData.chestBeHit;
                    }
                    break;
                case BodyType.Shield:
                    {
                        damage *= _acOwner.ConfigData.shieldBeHit;
                    }
                    break;
            }

            // Truncates toward zero, so 99.9 becomes 99. The scaled float damage is still used
            // below for the 1000 thresholds and for base.OnHit.
            int trueDamage =(int)damage;


            // Car bots take no damage from the local player. Hits by other attackers still count.
            if (_acOwner.Type == SPawnType.Car)
            {
                bool isAlivePlayer = attack.AIAgent.IsLocalPlayer ;
                if (isAlivePlayer)
                {
                    trueDamage = 0;
                }
            }
            
      
            // Damage is passed as a negative amount. needLockBlood then passes a positive 1.1% of
            // max hit points, so a bot with 1000 max gets 11 back, and makes the owner invincible.
            _acOwner.TakeDamage(attack, -trueDamage);
            _acOwner.TakeStrike(attack, -addStrike, strick);

            if (needLockBlood)
            {
                int hitDamage = (int)(_acOwner._hitPoint.Max * 0.011f);
                _acOwner.TakeDamage(attack, hitDamage);
                _acOwner.SetInvincible(true, 100f);
            }

            // Floating numbers appear only for the local player's hits under 1000. The same 1000
            // threshold separates a headshot from an execute below.
            if ((attack.AIAgent != null && attack.AIAgent.IsLocalPlayer) && damage < 1000)
            {
                _uiManager.ShowDamageText( trueDamage, hitPoint, type, isCrit );
            }

            // Kill path. It records which part took the killing hit, cancels the arm layer,
            // reports the kill, and stores the attacker for OnDie.
            if (!_acOwner.IsAlived)
            {
                _headshot = type == BodyType.Head;
                _limbashot = type == BodyType.Limb;
                _chestshoot = type == BodyType.Chest;

                AniAgent.CrossFade("Layer_Arm.None", 0.1f, null);

                FrameWork.Singleton<PVEGameManager>.Instance.OnKilled( attack._aiAgent , this._acOwner, type, hitPoint);
                this._Attack = attack;
                base.OnHit(attack, (int)(damage), hitPoint, hitDir, type, hitPart, isCrit, strick, addStrike);

                // shock part.
                if (_headshot)
                {
                    // A head kill needs hitPart to be set so its HitTriggerAgent can be looked up.
                    // A breakable part is broken at its own position.
                    HitTriggerAgent htAgent = hitPart.GetComponent<HitTriggerAgent>();
                    if (htAgent && htAgent.canBroken)
                    {
                        htAgent.OnBroken(htAgent.transform.position);
                    }

                    // Below 1000 the kill scores a headshot. At 1000 or more it sends an execute
                    // task event and scores an execute instead.
                    if (damage < 1000)
                    {
                        _acOwner.SelfUIAgent.ShowShootHead();
                        FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, this._acOwner, BattlePointType.HeadShot, hitPoint);
                    }
                    else
                    {
                        TaskEventData taskData = new TaskEventData();
                        taskData.victim = this.AcOwner;
                        FrameWork.Singleton<TaskManager>.Instance.OnExecute(taskData);
                        FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, this._acOwner, BattlePointType.Execute, hitPoint);
                    }
                }
                else
                {
                    FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, this._acOwner, BattlePointType.Kill, hitPoint);
                }

                if (_headshot && _hasHeadshotAni)
                {
                    Debug.Log("Play head shoot animation");
                }
                else
                {
                    // Only bots without any death animation fall into a ragdoll. The task check
                    // matches OnDie's rule but also requires TaskLevel to have finished spawning.
                    // When it holds, no ragdoll is shown.
                    if (!_hasDeadAni)
                    {
                        bool haveTaskComplete = false;

                        for (int i = 0; i < TaskManager.CurrentStageTaskList.Count; i++)
                        {
                            if (TaskManager.CurrentStageTaskList[i].IsComplete 
                                && FrameWork.Singleton<TaskManager>.Instance.TotalTaskPhase == FrameWork.Singleton<TaskManager>.Instance.CurTaskPhase
                                && FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up && TaskLevel.Instance.IsFinishSpawn)
                            {
                                haveTaskComplete = true;
                            }
                        }
                        if (attack.AIAgent._weaponManager.MasterWeapon != null)
                        {
                            if (attack.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorBursting  || attack.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorPiercing )
                            {
                                haveTaskComplete = false;
                            }
                        }
                        if (attack.AIAgent is AIBehaviorAgent)
                        {
                            haveTaskComplete = false;
                        }

                        if (!haveTaskComplete)
                        {
                            int deadForce = _headshot ? 25 : 25;

                            if (_acOwner._ragdollAgent != null)
                            {
                                _acOwner._ragdollAgent.ShowDead(hitPart, hitDir, deadForce, hitPoint);
                            }
                        }
                    }
                }
                
                if (botSndEffect != null)
                {
                    // Heavy hits of 1000 or more on a bot with a death animation but no headshot
                    // animation play the float sound. Every other kill plays the normal death
                    // sound.
                    if (damage >= 1000 && !_hasHeadshotAni && _hasDeadAni)
                    {
                        botSndEffect.PlayFloatSound();
                    }
                    else
                    {
                        botSndEffect.PlayDeadSound();
                    }

                }
            }
            else
            {
                // Non-lethal hits pick a reaction. Only head hits use the "Head" reaction, and
                // every other body type, including None, uses "Body".
                switch (type)
                {
                    case BodyType.Head:
                        ShowHurtState("Head");
                        break;
                    case BodyType.Limb:
                        ShowHurtState("Body");
                        break;
                    case BodyType.Chest:
                        ShowHurtState("Body");
                        break;
                    case BodyType.Shield:
                        ShowHurtState("Body");
                        break;
                    default:
                        ShowHurtState("Body");
                        break;
                }
                FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, _acOwner, BattlePointType.Hit, hitPoint);

            }

            // Once the owner is stricked, a hit also enters the breaking reaction, whether or not
            // it killed.
            if (_acOwner.IsStricked)
            {
                EnterBreaking();
            }

            // Only hits from an AIPlayer feed the shot statistics, using the truncated damage
            // after the Car rule.
            if (attack._aiAgent is AIPlayer)
            {
                FrameWork.Singleton<PVEGameManager>.Instance.DataManager.OnPlayerShot( trueDamage );
            }

        }
        #region Hurt state machine
        /// <summary>
        /// At most one hurt reaction runs at a time. Further hits while bdc is set are ignored. The
        /// bot's movement is paused if it was moving or fleeing, and its tree is disabled with the
        /// true argument while the reaction plays.
        /// </summary>
        public void ShowHurtState(string part)
        {
            if (_stateMech.CurrentState != AI_STATE.Dead)
            {
                if (!bdc)
                {
                    WarningTriger = true;

                    bdc = true;

                    beforeHurtState = _stateMech.CurrentState;
                    if (beforeHurtState == AI_STATE.Move||beforeHurtState==AI_STATE.Flee)
                    {
                        _botMoveAgent.PauseMove();
                    }

                    if (_curBt != null)
                    {
                        _curBt.DisableBehavior(true);
                    }


                    AniAgent.CrossFade("Layer_Arm.None", 0.1f);
                    // Outside the Hiding state, the part picks the head or body reaction. While
                    // hiding, only a bunker pose of Crouch, Stand_L or Stand_R maps to a hurt
                    // state. Other poses set no new state, but the coroutine still runs.
                    if (part == "Head" && _stateMech.CurrentState != AI_STATE.Hiding)
                    {
                        _stateMech.SetNextState(AI_STATE.HeadBeHit);
                    }
                    else if (part == "Body" && _stateMech.CurrentState != AI_STATE.Hiding)
                    {

                        _stateMech.SetNextState(AI_STATE.BodyBeHit);
                    }
                    else if (_stateMech.CurrentState == AI_STATE.Hiding)
                    {

                        if (_curAtkBunker != null && _curAtkBunker.hidePoseType != EHiddenPoseType.None)
                        {
                            switch (_curAtkBunker.hidePoseType)
                            {
                                case EHiddenPoseType.Crouch:
                                    {
                                        _stateMech.SetNextState(AI_STATE.Crouch_BeHit);
                                        break;
                                    }
                                case EHiddenPoseType.Stand_L:
                                    {
                                        _stateMech.SetNextState(AI_STATE.Stand_L_BeHit);
                                        break;
                                    }
                                case EHiddenPoseType.Stand_R:
                                    {
                                        _stateMech.SetNextState(AI_STATE.Stand_R_BeHit);
                                        break;
                                    }
                            }
                        }
                    }

                    StopCoroutine(LeaveHurtState());
                    StartCoroutine(LeaveHurtState());
                } 
            }
        }

        /// <summary>
        /// Waits bdd seconds, capped at 1.5 when above 2. If the owner survived, it re-enables the
        /// tree and restores the earlier state. Move and Flee also resume the path. Unlisted states
        /// fall back to Idle. bdc stays set if the bot died during the wait.
        /// </summary>
        IEnumerator LeaveHurtState()
        {
            if (bdd > 2f)
            {
                bdd = 1.5f;
            }
            yield return new WaitForSeconds(bdd);
            if (_acOwner.IsAlived)
            {

                if (_curBt != null)
                {
                    _curBt.EnableBehavior();
                }

                if (beforeHurtState == AI_STATE.Move)
                {
                    _stateMech.SetNextState(AI_STATE.Move);
                    _botMoveAgent.ContinueMove(0f);
                }
                else if (beforeHurtState == AI_STATE.Flee)
                {
                    _stateMech.SetNextState(AI_STATE.Flee);
                    _botMoveAgent.ContinueMove(0f);
                }
                else if (beforeHurtState == AI_STATE.Aim)
                {
                    _stateMech.SetNextState(AI_STATE.Aim);

                }
                else if (beforeHurtState == AI_STATE.SquatWarning)
                {
                    _stateMech.SetNextState(AI_STATE.SquatWarning);

                }
                else if (beforeHurtState == AI_STATE.StandWarning)
                {
                    _stateMech.SetNextState(AI_STATE.StandWarning);

                }
                else
                {
                    _stateMech.SetNextState(AI_STATE.Idle);
                }

                bdc = false;
            }
        }

        public override void EnterHurtState(System.Action Callback = null)
        {
        }
        #endregion

        /// <summary>
        /// Maps integer damage to a death force in bands. Under 70 gives 40, 70 to 109 gives 75,
        /// 110 to 699 gives 120, and 700 or more gives 300. For example, 90 gives 75.
        /// </summary>
        private int GetDeadForce(int damage)
        {
            int deadForce = 40;
            if (damage < 70)
            {
                deadForce = 40;
            }
            else if (damage < 110)
            {
                deadForce = 75;
            }
            else if (damage < 700)
            {
                deadForce = 120;
            }
            else if(damage >= 700)
            {
                deadForce = 300;
            }
            return deadForce;
        }

        /// <summary>
        /// While stricked, damage is multiplied by the configured strike damage factor. Otherwise
        /// it is unchanged. The result is truncated to an int.
        /// </summary>
        private int GetRealDamage(int damage)
        {
            float factor = 1f;
            if (_acOwner.IsStricked)
            {
                factor = _acOwner.ConfigData.strick.sDamageFactor;
            }

            return (int)(damage * factor);
        }

        /// <summary>
        /// For a player target, the aim point depends on whether the player's weapon is aiming:
        /// point 1 when not, point 2 lowered by 0.01 when it is. Other targets are aimed 0.05 above
        /// the head, or 1 unit above the root when no head transform exists. This needs a master
        /// weapon.
        /// </summary>
        public virtual void OnStartAim()
        {
            if (_target != null)
            {
                if (_target._aiAgent is AIPlayer)
                {

                    Vector3 pos;
                    AIPlayerBase playerAi = _target._aiAgent as AIPlayerBase;
                    if (!playerAi._weaponManager.MasterWeapon.IsAiming)
                    {
                        pos = _target.GetPosByBodyPart(BodyPart.AIMING_POINT1).position;
                    }
                    else
                    {
                        pos = _target.GetPosByBodyPart(BodyPart.AIMING_POINT2).position + new Vector3(0,-0.01f,0);
                    }
                    _weaponManager.MasterWeapon.SetBotAimPoint(pos);
                    _weaponManager.MasterWeapon.SetLaserRayAimPoint(pos);
                }
                else
                {

                    Transform tarTran = _target.GetPosByBodyPart(BodyPart.HEAD);
                    Vector3 pos;
                    if (tarTran == null)
                    {
                        pos = _target.cachedTr.position + new Vector3(0, 1, 0);
                    }
                    else
                    {
                        pos = tarTran.position + new Vector3(0, 0.05f, 0);
                    }
                    _weaponManager.MasterWeapon.SetBotAimPoint(pos);
                    _weaponManager.MasterWeapon.SetLaserRayAimPoint(pos);
                }
            }


        }

        public void OnEndAim()
        {

        }

     
        /// <summary>
        /// Only AIPlayer attackers gain energy. A hit on a live bot adds 25 × damage, so 2 damage
        /// gives 50. The first hit that finds the bot dead adds 25 × damage plus 300, and 200 more
        /// while the local player holds a combo of 2 or more. The result is then clamped to
        /// totalSp.
        /// </summary>
        public override void collectEnergy(Pawn attack, float damage)
        {
            if (attack.AIAgent is AIPlayer)
            {
                if (_acOwner.IsAlived)
                {
                    attack.ConfigData.sp += (int)(25 * damage);
                }
                if (!_acOwner.IsAlived && addKillEnergy == false)
                {
                    attack.ConfigData.sp += (int)(25 * damage);
                    attack.ConfigData.sp += 300;
                    addKillEnergy = true;
                    if (FrameWork.Singleton<PVEGameManager>.Instance.IsCombo( ActorManager.Instance.LocalPlayer) && FrameWork.Singleton<PVEGameManager>.Instance.DataManager.CurrentCombo >= 2)
                    {
                        attack.ConfigData.sp += 200;
                    }
                }
                if (attack.ConfigData.sp > attack.ConfigData.totalSp)
                {
                    attack.ConfigData.sp = attack.ConfigData.totalSp;
                }
            }
        }

        /// <summary>
        /// Reserves a position for the move. A repeat call for a position this bot already reserved
        /// returns true without changes, and a position used or reserved by someone else returns
        /// false. Otherwise both current positions are released before the new one is marked as
        /// reserved by this object.
        /// </summary>
        public bool OnWillOccupyBunker(AIAttackPosition pos)
        {
            if (pos != null)
            {
                if(pos.WillUsedObj == gameObject)
                {
                    return true;
                }
                if(pos.Used || pos.WillBeUsed)
                {
                    return false;
                }

                if (_curMovBunker != null)
                {
                    _curMovBunker.Clear();
                }
                if (_curAtkBunker != null)
                {
                    _curAtkBunker.Clear();
                }

                _curMovBunker = pos;
                _curMovBunker.Clear();
                _curMovBunker.WillBeUsed = true;
                _curMovBunker.WillUsedObj = gameObject;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The weapon hand is reset even when the call is refused. Moving away from the current
        /// attack position just forgets it. Any other target must already be reserved (by
        /// OnWillOccupyBunker) and not yet used, or the move is refused. The position the bot is
        /// leaving is then released with UnUse.
        /// </summary>
        public virtual bool OnMoveStart(AIAttackPosition pos)
        {
            UpdateWeaponHand(CheckWeaponHandType.None, EHiddenPoseType.None);
            if(_isEnterMoveStart)
            {
                Log.D("OnMoveStart Not call ");
                return false;
            }
            if (_curAtkBunker == pos)
            {
                _curAtkBunker = null;
            }
            else
            {
                if (pos != null)
                {
                    if (!pos.WillBeUsed)
                    {
                        Log.D("{0} will used by {1}", pos.name, pos.WillUsedObj);

                        return false;
                    }
                    if (pos.Used)
                    {
                        Log.D("{0} used by {1}", pos.name, pos.WillUsedObj);

                        return false;
                    }
                }
                if (_curAtkBunker != null)
                {
                    _curAtkBunker.UnUse();
                    _curAtkBunker = null;
                }
            }
            _isEnterMoveStart = true;
            return true;
        }

        /// <summary>
        /// Must follow a successful OnMoveStart. The reservation and any old attack position are
        /// cleared, and the arrival position is marked as used by this owner and becomes the attack
        /// position. It takes its hide pose when setHidingPostureWhenMoveEnd is set.
        /// </summary>
        public virtual void OnMoveEnd(AIAttackPosition pos)
        {
            if(!_isEnterMoveStart)
            {
                Log.D("you should call this method now baby");
                return;
            }

            if (_curMovBunker != null)
            {
                _curMovBunker.Clear();
            }
            if (_curAtkBunker != null)
            {
                _curAtkBunker.Clear();
            }

            _curMovBunker = null;
            _curAtkBunker = pos;

            if (_curAtkBunker != null)
            {
                _curAtkBunker.Use(_acOwner);
                if(setHidingPostureWhenMoveEnd)
                {
                    Hide();
                }
            }

            _isEnterMoveStart = false;
        }

        /// <summary>
        /// Drops only the reservation. The current attack position and the move itself are left
        /// alone.
        /// </summary>
        public virtual void OnCancleWillOccupyBunker()
        {
            if (_curMovBunker == null)
            {
                return;
            }

            _curMovBunker.Clear();
            _curMovBunker = null;
        }

        /// <summary>
        /// Releases both positions, stops the move agent and reopens OnMoveStart. OnChangeBehavior
        /// routes here.
        /// </summary>
        public virtual void OnCancelMove()
        {
            if (_curAtkBunker != null)
            {
                _curAtkBunker.UnUse();
                _curAtkBunker = null;
            }

            if (_curMovBunker != null)
            {
                _curMovBunker.UnUse();
                _curMovBunker = null;
            }

            _botMoveAgent.StopMove();

            _isEnterMoveStart = false;
        }

        public virtual bool OnReachLastAttackLevel(GameObject go)
        {
            return true;
        }

        /// <summary>
        /// A shotgun bot at a posed attack position reloads with the arm-layer state named after
        /// the pose. Every other bot uses "Layer_Arm.Reload". Movement pauses until OnReloadOver
        /// resumes it.
        /// </summary>
        public override void OnReloadStart(HWeapon weapon)
        {
            if(_curAtkBunker != null && _weaponManager.MasterWeapon._type == WeaponType.Shotgun && _curAtkBunker.hidePoseType != EHiddenPoseType.None)
            {
                string stateKey = string.Format("Layer_Arm.{0}", _curAtkBunker.hidePoseType.ToString());
                AniAgent.CrossFade(stateKey, 0.1f, null);
            }
            else
            {
                AniAgent.CrossFade("Layer_Arm.Reload", 0.1f, null);
            }
            _botMoveAgent.PauseMove();
        }

        public override void OnReloadOver( HWeapon weapon )
        {
            AniAgent.CrossFade( "Layer_Arm.None", 0.1f, null );
            _botMoveAgent.ContinueMove(0f);
        }

        /// <summary>
        /// Turns player actions into timers that the tree later polls through CheckEventIsTrigger.
        /// Avoid timers start after the configured reaction delay. The paired end events reset
        /// them, such as AimingEnd and Stand.
        /// </summary>
        public override void OnPlayerEvent(AIPlayerBase player, PlayerEvent @event)
        {
            if (_evtTimers == null)
            {
                return;
            }
            if( !AcOwner.IsAlived )
            {
                return;
            }
            HEventTimer et = null;
            switch (@event)
            {
                case PlayerEvent.AimingStart:
                    et = _evtTimers[(int)(HAIEventFlag.AvoidAim)];
                    et.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.AvoidAim), 9999f);
                    break;
                case PlayerEvent.AimingEnd:
                    et = _evtTimers[(int)(HAIEventFlag.AvoidAim)];
                    et.Reset();
                    break;
                case PlayerEvent.StartShootting:
                    et = _evtTimers[(int)(HAIEventFlag.AvoidShooting)];
                    et.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.AvoidShooting), 5f);
                    break;
                case PlayerEvent.ShootingSound:
                    et = _evtTimers[(int)(HAIEventFlag.PlayerAttack)];
                    et.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.PlayerAttack), 5f);
                    break;
                case PlayerEvent.TrigerWarning:
                    et = _evtTimers[(int)(HAIEventFlag.PlayerTrigerWarning)];
                    et.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.PlayerTrigerWarning), 5f);
                    break;
                case PlayerEvent.ThrowGrenade:
                    et = _evtTimers[(int)(HAIEventFlag.AvoidGrenade)];
                    et.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.AvoidGrenade), 2f);
                    break;
                case PlayerEvent.LaunchRocket:
                    et = _evtTimers[(int)(HAIEventFlag.AvoidRocket)];
                    et.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.AvoidRocket), 2f);
                    break;
                case PlayerEvent.Stand:
                    et = _evtTimers[(int)(HAIEventFlag.PlayerCrouching)];
                    et.Reset();
                    break;
                case PlayerEvent.Crouch:
                    et = _evtTimers[(int)(HAIEventFlag.PlayerCrouching)];
                    // The crouch timer runs for the configured maximum crouch time, or 10 s
                    // without a config. When it expires, OnTimerOver_PlayerCrouching makes the bot
                    // use a skill.
                    if (_botAIConfig != null)
                    {
                        et.ScheduleAfterDelay(0, _botAIConfig.fPlayerCrouchMaxTime, true, null);
                    }
                    else
                    {
                        et.ScheduleAfterDelay(0, 10f);
                    }
                    break;
                case PlayerEvent.OrderLansquenetAttack:
                    HEventTimer et1 = _evtTimers[(int)(HAIEventFlag.OrderLansquenetSwitchSkillWeapon)];
                    HEventTimer et2 = _evtTimers[(int)(HAIEventFlag.OrderLansquenetAttack)];
                    // On the level named by GameRoot.TUTORIAL_03, the switch-skill-weapon timer
                    // gets 20 as its first argument instead of 0. The attack timer is reset in
                    // both cases.
                    if (Application.loadedLevelName == GameRoot.TUTORIAL_03)
                    {
                        et1.ScheduleAfterDelay(20f, 10f);
                    }
                    else
                    {
                        et1.ScheduleAfterDelay(0f, 10f);
                    }
                    et2.Reset();
                    break;
                case PlayerEvent.EndLansquenetAttack:
                    HEventTimer et3 = _evtTimers[(int)(HAIEventFlag.OrderLansquenetAttack)];
                    et3.ScheduleAfterDelay(0f, 9999f);
                    HEventTimer et4 = _evtTimers[(int)(HAIEventFlag.OrderLansquenetSwitchSkillWeapon)];
                    et4.Reset();
                    break;
                case PlayerEvent.LansquenetSwitchSkillWeapon:
                    HEventTimer et5 = _evtTimers[(int)(HAIEventFlag.LansquenetAvoidSkill)];
                    et5.ScheduleAfterDelay(0f, 10f);
                    break;
                // Each health level N schedules the first N attack-power timers and resets the
                // rest. InHealth2 schedules Power1 and Power2 and resets Power3, and InHealth0
                // resets all three.
                case PlayerEvent.InHealth0:
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower1)].Reset();
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower2)].Reset();
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower3)].Reset();
                    break;
                case PlayerEvent.InHealth1:
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower1)].ScheduleAfterDelay(0f, 9999f);
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower2)].Reset();
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower3)].Reset();
                    break;
                case PlayerEvent.InHealth2:
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower1)].ScheduleAfterDelay(0f, 9999f);
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower2)].ScheduleAfterDelay(0f, 9999f);
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower3)].Reset();
                    break;
                case PlayerEvent.InHealth3:
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower1)].ScheduleAfterDelay(0f, 9999f);
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower2)].ScheduleAfterDelay(0f, 9999f);
                    _evtTimers[(int)(HAIEventFlag.PlayerCanAttackTargetPower3)].ScheduleAfterDelay(0f, 9999f);
                    break;
            }
        }

        /// <summary>
        /// Events for a dead bot only hide its UI panel. StartLoadTarget schedules the LoadTarget
        /// timer with values 0 and 0.5.
        /// </summary>
        public override void OnBotEvent(BotEvent @event)
        {
            if (_evtTimers == null)
            {
                return;
            }

            if (!AcOwner.IsAlived)
            {
                AcOwner.SelfUIAgent.HidePanel(false);
                return;
            }
            switch (@event)
            {

                case BotEvent.StartLoadTarget:
                    HEventTimer et = _evtTimers[(int)(HAIEventFlag.LoadTarget)];
                    et.ScheduleAfterDelay(0f, 0.5f);
                    break;
            }
        }

        /// <summary>
        /// Weighted draw over the usable skills. With weights 3 and 1 the total is 4, and the
        /// integer Random.Range(0, 4) returns 0 to 3. Values 0 to 2 pick the first skill and 3
        /// picks the second. With no usable skill, or all weights 0, the loop finds nothing and the
        /// result is -1.
        /// </summary>
        public override int GetRandomSkillID()
        {
            CanUseSkill.Clear();
            
            for(int i=0;i<AcOwner.ConfigData.skills.Count;i++)
            {
                int skillId = AcOwner.ConfigData.skills[i].skillId;
                if(_weaponManager.CanUseSkillById(skillId))
                {
                    CanUseSkill.Add(AcOwner.ConfigData.skills[i]);                    
                }
            }

            int totalWeight = 0;
            for (int j = 0; j < CanUseSkill.Count; ++j)
            {
                    totalWeight += CanUseSkill[j].SkillWeight;
            }
            int randValue = UnityEngine.Random.Range(0, totalWeight);
            int currWeight = 0;
            for(int j=0;j<CanUseSkill.Count;j++)
            {
                currWeight += CanUseSkill[j].SkillWeight;
                if (randValue < currWeight)
                {
                    return CanUseSkill[j].skillId;
                }
            }
            return -1;
        }

        /// <summary>
        /// Only the one listed skill id reports that it cannot be interrupted. Every other id
        /// returns true.
        /// </summary>
        public bool CheckSkillCanInterrupt(int skillId)
        {
            if (skillId == 6022)
            {
                return false;
            }
            return true;
        }

        public virtual void OnChangeBehavior()
        {
            OnCancelMove();
        }

        public virtual void OnPathMoveEnd()
        {
        }

        public virtual void OnRetreatSuccess()
        {
        }

        /// <summary>
        /// Counts the delay down by frame time, checking once per frame. After it ends, the local
        /// player receives one of the skill, unless the id is 0.
        /// </summary>
        protected IEnumerator AddSkillDelay(int skillId, float delaySecs)
        {
            while (delaySecs > 0f)
            {
                delaySecs -= Time.deltaTime;
                yield return null;
            }

            if (skillId != 0)
            {
                ActorManager.Instance.LocalPlayer.PickedUpSkill(skillId, 1);
            }
        }
        #endregion

        /// <summary>
        /// Falls back to the group-0 tree when none is selected. The dictionary indexer throws if
        /// that group does not exist.
        /// </summary>
        public virtual void EnableAI()
        {
            if(_curBt ==null)
            {
                _curBt = _btGroups[0];
            }
            _curBt.enabled = true;
            _botMoveAgent.EnableNavMesh();
        }
        
        /// <summary>
        /// Stops the tree through the global BehaviorManager, then turns off nav-mesh movement.
        /// DisableAIBtree does the same without touching movement.
        /// </summary>
        public override void DisableAI()
        {
            if(_curBt != null)
            {
                BehaviorManager.instance.DisableBehavior(_curBt);
                _curBt.enabled = false;
            }
            _botMoveAgent.DisableNavMesh();
        }
        
        public void DisableAIBtree()
        {
            if (_curBt != null)
            {
                BehaviorManager.instance.DisableBehavior(_curBt);
                _curBt.enabled = false;
            }
        }
        
        public bool HasTarget()
        {
            return _target != null;
        }

        /// <summary>
        /// Keeps the weapon's target in step with _target. A null controller clears both. This
        /// needs a master weapon, unlike SetTargetOnlySetPawn.
        /// </summary>
        public virtual void SetTarget(Pawn controller)
        {
            _target = controller;
            if (controller != null)
            {
                _weaponManager.MasterWeapon.SetTarget(controller.gameObject);
			}else{
                _weaponManager.MasterWeapon.SetTarget(null);
			}
        }

        public virtual void SetTargetOnlySetPawn(Pawn controller)
        {
            _target = controller;
        }

        /// <summary>
        /// Disabling the tree before BehaviorManager restarts it, then enabling it, makes the tree
        /// begin again from its root. Nothing happens without a current tree.
        /// </summary>
        public virtual void Restart()
        {
            if (_curBt != null)
            {
                _curBt.DisableBehavior();

                if(BehaviorManager.instance)
                {
                    BehaviorManager.instance.RestartBehavior(_curBt);
                }

                _curBt.EnableBehavior();
            }
        }

        public virtual HObject SeekEnemy()
        {
            return null;
        }

        public bool isMoving()
        {
            return _stateMech.CurrentState == AI_STATE.Move;
        }

		/// <summary>
		/// A timer counts only while IsTrigger is set. The four avoid flags also roll against their
		/// configured probability, and every other flag passes. With fAvoidShootProbability 0.4, a
		/// roll of 0.55 fails and the timer is reset, so the same event is not rolled again. A pass
		/// adopts the timer's Target through SetTarget. The avoid flags need _botAIConfig.
		/// </summary>
		public bool CheckEventIsTrigger(HAIEventFlag flag)
        {
            HEventTimer et = _evtTimers[(int)(flag)];

            bool isTrigger = false;
            float randomValue = UnityEngine.Random.Range(0f, 1f);
            if (et.IsTrigger)
            {
                switch (flag)
                {
                    case HAIEventFlag.AvoidShooting:
                        {
                            if (randomValue < _botAIConfig.fAvoidShootProbability)
                            {
                                isTrigger = true;
                            }
                            break;
                        }
                    case HAIEventFlag.AvoidGrenade:
                        {
                            if (randomValue < _botAIConfig.fAvoidGrenadeProbability)
                            {
                                isTrigger = true;
                            }
                            break;
                        }
                    case HAIEventFlag.AvoidAim:
                        {
                            if (randomValue < _botAIConfig.fAvoidAimingProbability)
                            {
                                isTrigger = true;
                            }
                            break;
                        }
                    case HAIEventFlag.AvoidRocket:
                        {
                            if (randomValue < _botAIConfig.fAvoidRocketProbability)
                            {
                                isTrigger = true;
                            }
                            break;
                        }
                    case HAIEventFlag.OrderLansquenetSwitchSkillWeapon:
                        {
                            isTrigger = true;
                            break;
                        }
                    case HAIEventFlag.OrderLansquenetAttack:
                        {
                            isTrigger = true;
                            break;
                        }
                    case HAIEventFlag.LansquenetAvoidSkill:
                        {
                            isTrigger = true;
                            break;
                        }
                    case HAIEventFlag.PlayerAttack:
                        {
                            isTrigger = true;
                            break;
                        }
                    case HAIEventFlag.PlayerTrigerWarning:
                        {
                            isTrigger = true;
                            break;
                        }
                    default:
                        {
                            isTrigger = true;
                            break;
                        }
                }
            }

            if (!isTrigger)
            {
                if (et.IsTrigger)
                {
                    et.Reset();
                }
            }
            else
            {
                if (et.Target != null)
                {
                    SetTarget(et.Target);
                }
            }

			return isTrigger;
		}
		
        public virtual void Suicide()
        {
            AcOwner.killSelf( );
        }

        public virtual float Reload()
        {
            _weaponManager.MasterWeapon.Reload();
            return _weaponManager.MasterWeapon.CurrReloadTime;
        }

        /// <summary>
        /// Measures from this bot's head, or its spine, to a point 0.4 below the target's head (1.6
        /// below when IsExecutioner), or to the target's root without an ActionController head. A
        /// target behind the bot, or more than 45° off on either axis, returns false and, if asked,
        /// turns the bot with LookAt. The angles are then signed by side.
        /// </summary>
        public bool IsTargetInVision(GameObject target, ref float angleX, ref float angleY, bool autoAdjustToTarget)
        {
            if(target == null)
            {
                return false;
            }

            float fVisionXocus = 45F;
            float fVisionYocus = 45f;

            // compute aim vector
            Vector3 origin;
            if (_acOwner._head != null)
            {
                origin = _acOwner._head.position;
            }
            else
            {
                origin = _acOwner._spine.position;
            }
            Vector3 aimVector;
            ActionController control = target.GetComponent<ActionController>();
            if (control != null && control._head != null)
            {
                Vector3 pos = control._head.position;
                pos.y -= 0.4f;

                if (IsExecutioner)
                {
                    pos.y -= 1.2f;
                }

                aimVector = pos - origin;
            }
            else
            {
                aimVector = target.transform.position - origin;
            }

            Vector3 project0 = Vector3.Project(aimVector, cachedTr.forward);
            if (Vector3.Dot(project0, cachedTr.forward) < 0)
            {
                if (autoAdjustToTarget)
                {
                    transform.LookAt(target.transform.position);
                }
                return false;
            }

            Vector3 project1 = Vector3.Project(aimVector, transform.up);
            Vector3 project2 = Vector3.Project(aimVector, transform.right);
            // Each angle comes from the forward part against the forward part plus one side part.
            // A vector 10 forward and 2 up gives angleY = atan(2/10), about 11.3°. The sign is
            // added below: positive for up and right, negative otherwise.
            angleY = Vector3.Angle(project0, project1 + project0);
            angleX = Vector3.Angle(project0, project2 + project0);

            if (angleY > fVisionYocus || angleX > fVisionXocus)
            {
                if (autoAdjustToTarget)
                {
                    transform.LookAt(target.transform.position);
                }
                return false;
            }

            if (Vector3.Dot(project1, transform.up) < 0)
            {
                angleY = -angleY;
            }

            if (Vector3.Dot(project2, transform.right) < 0)
            {
                angleX = -angleX;
            }            
            
            return true;

        }

        /// <summary>
        /// lineDir is the facing direction turned 90° clockwise in the XZ plane, which is its
        /// right-hand side. Facing (0,0,1) gives (1,0), so a target at +x produces a positive dot
        /// product and true. The facing comes from the attack position when given, but the offset
        /// is always measured from this bot.
        /// </summary>
        public bool IsTargetInRight(GameObject target, AIAttackPosition selfAttackPos)
        {
            Vector3 mFaceDirection = selfAttackPos == null ? transform.forward : selfAttackPos.transform.forward;

            Vector2 lineDir = Vector2.zero;
            lineDir.x = mFaceDirection.z;
            lineDir.y = -mFaceDirection.x;

            Vector3 dirF = target.transform.position - cachedTr.position;

            Vector2 planeNormal = Vector2.zero;
            planeNormal.x = dirF.x;
            planeNormal.y = dirF.z;

            return Vector2.Dot(lineDir, planeNormal) > 0;
        }

        public virtual bool NeedCheckAttackable()
        {
            return true;
        }

        /// <summary>
        /// Returns false only for a null target. Every non-null target yields true.
        /// </summary>
        public virtual bool CanTargetAttackable(GameObject target)
        {
            if(target == null)
            {
                return false;
            }

            if (_weaponManager.MasterWeapon != null)
            {
                Transform port = _weaponManager.MasterWeapon._port;
                if (port != null)
                {
                    Ray ray = new Ray();

                    Vector3 v = (target.transform.position - port.position);
                    v.y = 0f;

                    ray.direction = Vector3.Normalize( v );
                    ray.origin = port.position;

                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        GameObject hitTarget = hit.transform.gameObject;
                    }
                }
            }
            return true;
        }

        public virtual bool StopShootingPose()
        {
            return true;

        }
        /// <summary>
        /// With pose None, forceStand or isForceStand plays the stand shot, and isForceCrouch plays
        /// crouch. Otherwise the integer Random.Range(0, 2) picks crouch or stand evenly. Left and
        /// right cover poses map to the crouch-side shots, and Stand_Shoot maps to stand. Other
        /// poses play no shot animation. The weapon hand is updated and the result is always true.
        /// </summary>
        public virtual bool ChooseShootingPose(EHiddenPoseType poseType, bool targetInRight, bool forceStand)
        {
            if(_acOwner.Type == SPawnType.Hoplite)
            {
                Debug.Log("----------------------------->>重甲兵开始用护盾掩护自己");
            }
            switch (poseType)
            {
                case EHiddenPoseType.None:
                    {
                        if (!forceStand)
                        {
                            if (isForceCrouch)
                            {
                                AniAgent.CrossFade("Base.Shot.Crouch", 0.1f);
                            }
                            else if (isForceStand)
                            {
                                AniAgent.CrossFade("Base.Shot.Stand", 0.1f);
                            }
                            else
                            {
                                if (UnityEngine.Random.Range(0, 2) == 0)
                                {
                                    AniAgent.CrossFade("Base.Shot.Crouch", 0.1f);
                                }
                                else
                                {
                                    AniAgent.CrossFade("Base.Shot.Stand", 0.1f);
                                }
                            }
                        }
                        else
                        {
                            AniAgent.CrossFade("Base.Shot.Stand", 0.1f);
                        }
                        break;
                    }
                case EHiddenPoseType.Crouch_L:
                case EHiddenPoseType.Stand_L:
                    {
                        AniAgent.CrossFade("Base.Shot.Crouch_L", 0.1f);
                        break;
                    }
                case EHiddenPoseType.Crouch_R:
                case EHiddenPoseType.Stand_R:
                    {
                        AniAgent.CrossFade("Base.Shot.Crouch_R", 0.1f);
                        break;
                    }
                case EHiddenPoseType.Stand_Shoot:
                    {
                        AniAgent.CrossFade("Base.Shot.Stand", 0.1f);
                        break;
                    }
         
            }
            UpdateWeaponHand(CheckWeaponHandType.StartShooting, poseType);
            return true;
        }

        public virtual EHiddenPoseType GetCurAttackPosPose()
        {
            if (_curAtkBunker != null)
            {
                return _curAtkBunker.hidePoseType;
            }
            return EHiddenPoseType.None;
        }

        /// <summary>
        /// For None, and for pose types None, Crouch_L/R and Stand_L/R under Hiding or
        /// StartShooting, this calls SwitchHand(true). Any other pose, such as Crouch, leaves the
        /// hand untouched.
        /// </summary>
        public void UpdateWeaponHand(CheckWeaponHandType checkType, EHiddenPoseType type)
        {
            if (_weaponManager == null)
            {
                return;
            }
            switch (checkType)
            {
                case CheckWeaponHandType.None:
                    {
                        _weaponManager.SwitchHand(true);
                        break;
                    }
                case CheckWeaponHandType.Hiding:
                    {
                        switch (type)
                        {
                            case EHiddenPoseType.Crouch_L:
                            case EHiddenPoseType.Stand_L:
                                {
                                    _weaponManager.SwitchHand(true);
                                    return;
                                }
                            case EHiddenPoseType.None:
                            case EHiddenPoseType.Crouch_R:
                            case EHiddenPoseType.Stand_R:
                                {
                                    _weaponManager.SwitchHand(true);
                                    return;
                                }
                        }
                        break;
                    }
                case CheckWeaponHandType.StartShooting:
                    {
                        switch (type)
                        {
                            case EHiddenPoseType.Crouch_L:
                            case EHiddenPoseType.Stand_L:
                                {
                                    _weaponManager.SwitchHand(true);
                                    return;
                                }
                            case EHiddenPoseType.None:
                            case EHiddenPoseType.Crouch_R:
                            case EHiddenPoseType.Stand_R:
                                {
                                    _weaponManager.SwitchHand(true);
                                    return;
                                }
                        }
                        break;
                    }
            }

        }

        public virtual string GetCondition()
        {
            return "11";
        }

        /// <summary>
        /// False whenever no helper is assigned, so bots without one never look for attack
        /// positions.
        /// </summary>
        public virtual bool CanSeekAttackBunker()
        {
            return _aiHelper != null && _aiHelper.CanSeekAttackBunker();
        }

        public virtual Bunker SeekBunker()
        {
            return null;
        }

        /// <summary>
        /// The helper is told only when a position was actually found.
        /// </summary>
        public AIAttackPosition GetAttackBunker(bool findNearestApWhenLastLayer)
        {
            AIAttackPosition bestDefPos = ChooseSuitableAttackPos(findNearestApWhenLastLayer);
            if (bestDefPos != null)
            {
                _aiHelper.OnSeekAttackBunker();
            }
            return bestDefPos;
        }

        /// <summary>
        /// Searches backward from the current level to level 0 and takes the first position that is
        /// neither reserved nor special. Say currentLevel is 2, everything at level 2 is reserved,
        /// and level 1 has a free first position. That position is returned and currentLevel falls
        /// to 1. The result is not reserved here.
        /// </summary>
        public AIAttackPosition GetRetreatBunker()
        {
            if (spawnPos == null)
            {
                return null;
            }

            if (currentLevel < spawnPos.attackPositionSets.Length)
            {
                for (int i = currentLevel; i >= 0; --i)
                {
                    AttackPositionSet attPosSet = spawnPos.attackPositionSets[i];

                    for (int j = 0; j < attPosSet.attackPositions.Length; ++j)
                    {
                        AIAttackPosition pos = attPosSet.attackPositions[j].GetComponent<AIAttackPosition>();
                        if (pos != null)
                        {
                            if (!pos.WillBeUsed && !pos.IsSpecialPos)
                            {
                                currentLevel = i;

                                return pos;
                            }
                        }
                    }
                }
            }
            return null;
        }

        public GameObject GetPatrolPoints()
        {
            if (spawnPos != null)
            {
                if (spawnPos.patrolPoints != null)
                {
                    return spawnPos.patrolPoints;
                }
            }
            return null;
        }
        public GameObject GetRoutePoints()
        {
            if (spawnPos != null)
            {
                if (spawnPos.routePoints != null)
                {
                    return spawnPos.routePoints;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks every other living pawn. It counts one within 20 units, whose horizontal facing
        /// points within 45° of this bot, and where this bot is under 5 units higher. The
        /// difference is signed, so being lower always passes. The only effect is a log line.
        /// </summary>
        public void BeSeen()
        {

            foreach (Pawn aa in Pawn.AlivedPawns)
            {
                if (!aa.Equals(AcOwner))
                {

                    Vector3 targetPos = aa.transform.position;   // 队员
                    Vector3 selfPos = transform.position;        // 自己
                    float distance = Vector3.Distance(targetPos, selfPos);

                    Vector3 dir = selfPos - targetPos;   //（自己）从看目标这里来看
                    dir.y = 0f;
                    Vector3 targetDir = aa.transform.forward;  // 看目标
                    targetDir.y = 0f;

                    bool isNearOrOnTheSameFloor = (selfPos.y - targetPos.y < 5f);
                    float degree = Vector3.Angle(dir, targetDir);

                    if (distance < 20f && degree < 45f)
                    {
                        if (isNearOrOnTheSameFloor)
                        {
                            Debug.Log(aa.name + "发现了队友死亡！");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the closest living pawn of the given type within 100 units, or null. On equal
        /// distances the first one found is kept.
        /// </summary>
        public Pawn GetNearnestPawnByType(SPawnType specifiedType)
        {
            float distance = 100f;
            Pawn pawn = null;
            foreach (Pawn p in Pawn.AlivedPawns)
            {
                if (p.Type == specifiedType)
                {
                    float dist = Vector3.Distance(p.transform.position, this.transform.position);
                    if (dist < distance)
                    {
                        distance = dist;
                        pawn = p;

                    }
                }
            }
            return pawn;
        }

        public GameObject GetFleePoints()
        {
            if (spawnPos != null)
            {
                if (spawnPos.retreatPoints != null)
                {
                    return spawnPos.retreatPoints;
                }
            }
            return null;
        }
        public AIAttackPosition GetAvoidGrenadeBunker()
        {
            if (spawnPos == null)
            {
                return null;
            }

            if (currentLevel < spawnPos.attackPositionSets.Length)
            {

                // Looks only at levels beyond the current one, and picks a position that is
                // not yet reserved.
                for (int i = currentLevel + 1; i < spawnPos.attackPositionSets.Length; ++i)
                {
                    AttackPositionSet attPosSet = spawnPos.attackPositionSets[i];

                    for (int j = 0; j < attPosSet.attackPositions.Length; ++j)
                    {
                        AIAttackPosition pos = attPosSet.attackPositions[j].GetComponent<AIAttackPosition>();
                        if (pos != null)
                        {
                            if (!pos.WillBeUsed && !pos.IsSpecialPos)
                            {
                                currentLevel = i;

                                return pos;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks forward from the current level and returns the first special position whether or
        /// not it is reserved, moving currentLevel to its level. This needs spawnPos to be set.
        /// </summary>
        public AIAttackPosition ChooseSpecialPos()
        {
            if (currentLevel < spawnPos.attackPositionSets.Length)
            {
                for (int i = currentLevel; i < spawnPos.attackPositionSets.Length; ++i)
                {
                    AttackPositionSet attPosSet = spawnPos.attackPositionSets[i];

                    for (int j = 0; j < attPosSet.attackPositions.Length; ++j)
                    {
                        AIAttackPosition pos = attPosSet.attackPositions[j].GetComponent<AIAttackPosition>();
                        if (pos != null)
                        {
                            if (pos.IsSpecialPos)
                            {
                                currentLevel = i;

                                return pos;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// A bot that holds a position in the current level looks from the next level on, or,
        /// already on the last level, must first pass OnReachLastAttackLevel. With findNearest on
        /// that last level, it picks the free position closest to the local player, but only one
        /// nearer than its current bunker by squared distance. Otherwise it takes a random free
        /// position from the first level at or after layerIdx that has any. Say it holds a position
        /// in set 0 of 3 and set 1 has two free positions: one is chosen and currentLevel becomes
        /// 1.
        /// </summary>
        public AIAttackPosition ChooseSuitableAttackPos(bool findNearestApWhenLastLaye)
        {
            if (currentLevel < spawnPos.attackPositionSets.Length)
            {
                AttackPositionSet attPosSetOld = spawnPos.attackPositionSets[currentLevel];

                int idxOld = -1;
                if (_curAtkBunker != null)
                {
                    // An index of -1 means the current bunker does not belong to this level, so
                    // the search stays on currentLevel.
                    idxOld = attPosSetOld.GetAttackPositionIndex(_curAtkBunker.gameObject);
                }

                bool isPosLastLayer = false;

                int layerIdx = currentLevel;
                if (idxOld != -1)
                {
                    if (currentLevel + 1 < spawnPos.attackPositionSets.Length)
                    {
                        layerIdx++;
                    }
                    else
                    {
                        isPosLastLayer = true;
                    }
                }

                if (isPosLastLayer)
                {
                    if (!OnReachLastAttackLevel(_curAtkBunker.gameObject))
                    {
                        return null;
                    }
                }


                if (findNearestApWhenLastLaye && isPosLastLayer != false)
                {
                    ActionController ac = ActorManager.Instance.LocalPlayer;

                    float distance = 9999f;
                    int posIdx = -1;
                    if (_curAtkBunker != null)
                    {
                        distance = Vector3.SqrMagnitude(_curAtkBunker.GetPosition() - ac.cachedTr.position);
                    }

                    AttackPositionSet attPosSet = spawnPos.attackPositionSets[layerIdx];

                    for (int j = 0; j < attPosSet.attackPositions.Length; ++j)
                    {
                        AIAttackPosition pos = attPosSet.attackPositions[j].GetComponent<AIAttackPosition>();
                        if (pos != null)
                        {
                            if (!pos.WillBeUsed && !pos.IsSpecialPos)
                            {
                                float _distance = Vector3.SqrMagnitude(pos.GetPosition() - ac.cachedTr.position);

                                if (_distance < distance)
                                {
                                    distance = _distance;
                                    posIdx = j;
                                }
                            }
                        }
                    }
                    if (posIdx != -1)
                    {
                        return attPosSet.attackPositions[posIdx].GetComponent<AIAttackPosition>();
                    }
                }
                else
                {

                    List<AIAttackPosition> posOfAtBkSets = new List<AIAttackPosition>();

                    for (int i = layerIdx; i < spawnPos.attackPositionSets.Length; ++i)
                    {
                        AttackPositionSet attPosSet = spawnPos.attackPositionSets[i];

                        for (int j = 0; j < attPosSet.attackPositions.Length; ++j)
                        {

                            GameObject bestPos = attPosSet.attackPositions[j];
                            AIAttackPosition pos = null;
                            if (bestPos != null)
                            {
                                pos = bestPos.GetComponent<AIAttackPosition>();
                            }
                            if (pos != null)
                            {
                                if (!pos.WillBeUsed && !pos.IsSpecialPos)
                                {
                                    posOfAtBkSets.Add(pos);
                                }
                            }
                        }
                        // The list is checked after each level, so it only ever holds positions of
                        // the first level that has a free one. Levels further on are reached only
                        // when the earlier ones are full.
                        if (posOfAtBkSets.Count > 0)
                        {
                            int randIdx = UnityEngine.Random.Range(0, posOfAtBkSets.Count);

                            currentLevel = i;

                            return posOfAtBkSets[randIdx];
                        }
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// Any configured strike type other than None lets this bot be stricked.
        /// </summary>
        public override bool CanStrick() {
            if ( (StrikeType)AcOwner.ConfigData.strick.sType != StrikeType.None) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts both sniper rifles and shotguns. UpdateRotation uses it to choose the horizontal
        /// sweep while detecting.
        /// </summary>
        public virtual bool IsSniperGun()
        {
            if (_weaponManager.MasterWeapon != null)
            {
                return _weaponManager.MasterWeapon._type == WeaponType.Snipe || _weaponManager.MasterWeapon._type == WeaponType.Shotgun;
            }
            return false;
        }
        public virtual bool IsMachineGun()
        {
            if(_weaponManager.MasterWeapon != null)
            {
                return _weaponManager.MasterWeapon._type == WeaponType.MachineGun;
            }
            return false;
        }
        public virtual bool IsShotGun()
        {
            if (_weaponManager.MasterWeapon != null)
            {
                return _weaponManager.MasterWeapon._type == WeaponType.Shotgun; ;
            }
            return false;
        }
        public virtual bool IsAssaultGun()
        {
            if (_weaponManager.MasterWeapon != null)
            {
                return _weaponManager.MasterWeapon._type == WeaponType.Rifle;
            }
            return false;
        }
        /// <summary>
        /// An active use, from the crouch timer, restarts the 10 s skill cycle so the two triggers
        /// do not fire back to back. Skill type 2 is only scheduled on the passive cycle. Types
        /// other than 1, 2, 3, 4 and 8 schedule nothing.
        /// </summary>
        protected virtual void UseSkillToPlayer(bool isActiveUse)
        {
            if (isActiveUse)
            {
                _evtTimers[(int)(HAIEventFlag.CycleUseSkill)].Restart();
            }
            float delayValue = 5f;
            switch (_curSkillType)
            {
                case 1:
                    {
                        HEventTimer et = _evtTimers[(int)(HAIEventFlag.SkillCanAttackTargetSkill1)];
                        et.ScheduleAfterDelay(0f, delayValue);
                        break;
                    }
                case 2:
                    {
                        if (!isActiveUse)
                        {
                            HEventTimer et = _evtTimers[(int)(HAIEventFlag.SkillCanAttackTargetSkill2)];
                            et.ScheduleAfterDelay(0f, delayValue);
                        }
                        break;
                    }

                case 3:
                    {
                        HEventTimer et = _evtTimers[(int)(HAIEventFlag.SkillCanAttackTargetSkill3)];
                        et.ScheduleAfterDelay(0f, delayValue);
                        break;
                    }
                case 4:
                    {
                        HEventTimer et = _evtTimers[(int)(HAIEventFlag.SkillCanAttackTargetSkill4)];
                        et.ScheduleAfterDelay(0f, delayValue);
                        break;
                    }
                case 8:
                    {
                        HEventTimer et = _evtTimers[(int)(HAIEventFlag.SkillCanAttackTargetSkill8)];
                        et.ScheduleAfterDelay(0f, delayValue);
                        break;
                    }
            }
        }

        public void OnTimerOver_PlayerCrouching()
        {
            UseSkillToPlayer(true);
        }

        public void OnTimerOver_CycleUseSkill()
        {
            UseSkillToPlayer(false);
        }

        /// <summary>
        /// Every assault cycle tick opens the CanStartAssault timer with values 0 and 3, but only
        /// while the helper allows looking for attack positions. This needs _aiHelper, since there
        /// is no null check here.
        /// </summary>
        public void OnTimerOver_Assault()
        {
            if(!_aiHelper.CanSeekAttackBunker())
            {
                return;
            }
            HEventTimer et = _evtTimers[(int)(HAIEventFlag.CanStartAssault)];
            et.ScheduleAfterDelay(0f, 3f);
        }

        /// <summary>
        /// Disabling the object, as IsDestroy does, also stops the tree and hides its damage
        /// indicators.
        /// </summary>
        protected void OnDisable()
        {
            StopBT();
        }

        protected override void OnDestroy()
        {
            _uiManager = null;
        }
        public virtual void RandomAnimation(string type)
        {

        }
    }
}
