/*
 * Runs a friendly support bot. Awake makes it an Assist unit in the FriendlyForces group. InitBot,
 * InitWeapons and InitEventTimers set its speed, weapon, skills and repeating AI timers from
 * ActorData and _botAIConfig. OnTaskEnter and OnTaskQuit map each AI_STATE to an animator
 * cross-fade and switch aiming rotation on and off. SeekEnemy scans Pawn.AlivedPawns for
 * Enemy-group pawns. A hit stops the nav agent through EnterHurtState, and the LeaveHurtState
 * coroutine restores the saved speed afterwards. OnDie and OnDestroy remove the owner from
 * Pawn.AlivedPawns, so other searches no longer find it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using BehaviorDesigner.Runtime;
public class BotAgent_Microbot : BotAgent
{
    /// <summary>
    /// Awake sets this to Assist whatever the inspector holds. Only Assist uses the custom search
    /// in SeekEnemy; any other value hands the search to the base class.
    /// </summary>
    public ElansType mercenaryType;
    /// <summary>
    /// When true, InitBot shows the friendly health bar in the PVE indicator and sets it to full.
    /// </summary>
    public bool isShowHp = false;
    /// <summary>
    /// Runs over the in-range candidates in SeekEnemy, and the target is drawn at random from what
    /// it returns.
    /// </summary>
    public SearchUnitFilter searchFilter;
    [Header("怪物敌对关系单位搜索条件")]
    [Range(0,100)]
    public int BeHurtChance;
    /// <summary>
    /// Radius in world units. SeekEnemy compares squared distances against its square, so 10
    /// becomes 100.
    /// </summary>
    public float searchRange = 10f;
    /// <summary>
    /// Nav agent speed saved by EnterHurtState and written back by LeaveHurtState. It is reset to 0
    /// once restored.
    /// </summary>
    private float _hurtSpeed;

    protected override void Awake()
    {
        base.Awake();
        mercenaryType = ElansType.Assist;
        _groupId = Outset.GROUP_ID.FriendlyForces;
    }
    public override void SetTarget(Pawn controller)
    {
        this._target = controller;
    }
    /// <summary>
    /// Called as the state machine enters a state. It first picks the animation for that state,
    /// then sets the sniper laser for every state.
    /// </summary>
    protected override void OnTaskEnter(AI_STATE state)
    {

        if (state == AI_STATE.Move)
        {
            AniAgent.CrossFade("Base.Move.Default", 0.1f);
        }
        else if (state == AI_STATE.Std)
        {
            AniAgent.CrossFade("Base.Hide.Stand_Shoot", 0.1f);
        }
        else if (state == AI_STATE.Firing || state == AI_STATE.Aim)
        {

            AniAgent.needUpdateRotation = true;
            //需要随机一个射击姿势            
            int nRan = UnityEngine.Random.Range(0, 3);
            if (nRan == 0)
            {
                ChooseShootingPose(EHiddenPoseType.Stand_Shoot, true, true);
            }
            else if (nRan == 1)
            {
                ChooseShootingPose(EHiddenPoseType.Crouch_L, true, false);
            }
            else
            {
                ChooseShootingPose(EHiddenPoseType.Crouch_R, true, false);
            }
        }
        else if (state == AI_STATE.Hiding)
        {
            Hide();
        }
        else if (state == AI_STATE.Detecting)
        {
            AniAgent.needUpdateRotation = true;
            // The left peek pose plays only when both an attack bunker and a target are set;
            // otherwise the animation is left unchanged.
            if (_curAtkBunker != null && Target != null)
            {
                ChooseShootingPose(EHiddenPoseType.Stand_L, false, false);
            }
        }
        else if (state == AI_STATE.Bazooka)
        {
            AniAgent.CrossFade("Base.Hide.Stand_Shoot", 0.1f);
        }
        else if (state == AI_STATE.AttackMove)
        {
            AniAgent.CrossFade("Base.Move.Attack", 0.1f);
        }
        else if (state == AI_STATE.FixBomb)
        {
            AniAgent.CrossFade("Base.Bomb_Set", 0.1f);
        }
        else if (state == AI_STATE.Dead)
        {
            AniAgent.CrossFade("Base.Dead.Default", 0.1f);
        }
        else if (state == AI_STATE.BegGrab)
        {
            AniAgent.CrossFade("Base.Dead.Grab01", 0.1f);
        }
        else if (state == AI_STATE.StandWarning)
        {
            AniAgent.CrossFade("Base.StandWarning", 0.1f);
        }
        else if (state == AI_STATE.SquatWarning)
        {
            AniAgent.CrossFade("Base.SquatWarning", 0.1f);
        }
        else if (state == AI_STATE.HeadBeHit)
        {
            // Even chance of the attack or idle hurt variant. _hurtTime takes the play length of
            // the matching clip.
            float nRan = UnityEngine.Random.Range(0.0f, 1f);
            string animName;
            if (nRan < 0.5)
            {
                animName = "Base.Hurt.HeadHurt_attack";
                _hurtTime = AniAgent.GetPlayTimeLength("attack_head");
            }
            else
            {
                animName = "Base.Hurt.HeadHurt_idle";
                _hurtTime = AniAgent.GetPlayTimeLength("idle_attack_head");
            }
            AniAgent.CrossFade(animName, 0.1f);
        }
        else if (state == AI_STATE.BodyBeHit)
        {
            float nRan = UnityEngine.Random.Range(0.0f, 1f);
            string animName;
            if (nRan < 0.5)
            {
                animName = "Base.Hurt.BodyHurt_attack";
                _hurtTime = AniAgent.GetPlayTimeLength("attack_body");
            }
            else
            {
                animName = "Base.Hurt.BodyHurt_idle";
                _hurtTime = AniAgent.GetPlayTimeLength("idle_attack_body");
            }
            AniAgent.CrossFade(animName, 0.1f);
        }
        else if (state == AI_STATE.Idle)
        {
            AniAgent.CrossFade("Base.Idle", 0.1f);
        }
        else if (state == AI_STATE.RandomIdle)
        {
            // Range(0, 5) yields 0 to 4, so the clip is one of State0 through State4.
            int nRan = UnityEngine.Random.Range(0, 5);
            string animName = "Base.IdleRandom.State" + nRan;
            AniAgent.CrossFade(animName, 0.1f);
        }
        else if (state == AI_STATE.RandomWalk)
        {
            int nRan = UnityEngine.Random.Range(0, 5);
            string animName = "Base.PatrolRandom.State" + nRan;
            AniAgent.CrossFade(animName, 0.1f);
        }
        else if (state == AI_STATE.RandomRun)
        {

        }

        // Checked after the animation choice. The sniper laser shows in Aim, Firing and Detecting
        // and is hidden in every other state, which matches the states OnTaskQuit resets.
        if (_weaponManager.MasterWeapon && _weaponManager.MasterWeapon.IsSnipeGun())
        {

            Weapon_Snipe snipeWeapon = _weaponManager.MasterWeapon as Weapon_Snipe;

            if (state == AI_STATE.Aim || state == AI_STATE.Firing || state == AI_STATE.Detecting)
            {
                snipeWeapon.setLaserRayVisible(true);
            }
            else
            {

                snipeWeapon.setLaserRayVisible(false);
            }
        }
    }
    

    /// <summary>
    /// Plays the shot clip for poseType, then updates the weapon hand for shooting. Both left poses
    /// use the Crouch_L clip; the right poses and Stand_Shoot use the Stand_R clip. Every path
    /// returns true.
    /// </summary>
    public override bool ChooseShootingPose(EHiddenPoseType poseType, bool targetInRight, bool forceStand)
    {
        switch (poseType)
        {
            case EHiddenPoseType.None:

                {
                    if (!forceStand)
                    {
                        if (isForceCrouch)
                        {
                            AniAgent.CrossFade("Base.Shot.Aim", 0.1f);
                        }
                        else if (isForceStand)
                        {
                            AniAgent.CrossFade("Base.Shot.Aim", 0.1f);
                        }
                        else if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            AniAgent.CrossFade("Base.Shot.Aim", 0.1f);

                        }
                        else
                        {
                            AniAgent.CrossFade("Base.Shot.Aim", 0.1f);
                        }
                    }
                    else
                    {
                        AniAgent.CrossFade("Base.Shot.Aim", 0.1f);
                    }
                }
                break;

            case EHiddenPoseType.Stand_L:
            case EHiddenPoseType.Crouch_L:
                AniAgent.CrossFade("Base.Shot.Crouch_L", 0.1f);
                break;


            case EHiddenPoseType.Stand_R:
            case EHiddenPoseType.Crouch_R:
                AniAgent.CrossFade("Base.Shot.Stand_R", 0.1f);
                break;
            case EHiddenPoseType.Stand_Shoot:
                AniAgent.CrossFade("Base.Shot.Stand_R", 0.1f);
                break;
        }
        UpdateWeaponHand(Outset.CheckWeaponHandType.StartShooting, poseType);
        return true;
    }
    public override HObject SeekEnemy()
    {
        if (mercenaryType == ElansType.Assist)
        {
            // Squared once so the loop can compare SqrMagnitude results with no square roots. For
            // example, range 10 gives 100.
            float fSquareSearchRange = searchRange * searchRange;
            // Starting squared distance for the nearest search. Only enemies closer than about 316
            // units (the square root of 99999) can become the fallback.
            float nearistDistance = 99999f;
            int nearistIndex = -1;
            List<Pawn> searchList = new List<Pawn>();

            for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
            {
                Pawn anentity = Pawn.AlivedPawns[i];
                // Only Enemy-group pawns count. A pawn without an AcOwner, or whose
                // ConfigData.iUnitype is 9, is left out of both the nearest pick and the candidate
                // list.
                if (anentity != null && anentity._aiAgent._groupId == Outset.GROUP_ID.Enemy)
                {
                    float fSqrDistance = Vector3.SqrMagnitude(transform.position - Pawn.AlivedPawns[i].transform.position);
                    if (fSqrDistance < nearistDistance && anentity.AIAgent.AcOwner && anentity.AIAgent.AcOwner.ConfigData.iUnitype != 9)
                    {
                        nearistDistance = fSqrDistance;
                        nearistIndex = i;
                    }

                    if (fSqrDistance < fSquareSearchRange && anentity.AIAgent.AcOwner && anentity.AIAgent.AcOwner.ConfigData.iUnitype != 9)
                    {
                        searchList.Add(anentity);
                    }
                }
            }

            // The filter sees only in-range candidates. If it returns none, the nearest enemy is
            // used even if it lies beyond searchRange. With enemies at 20 and 30 units and a range
            // of 10, the list is empty and the one at 20 is chosen.
            List<Pawn> filterUnits = searchFilter.FilterUnits(searchList);

            if (filterUnits.Count > 0)
            {
                Pawn chosen = filterUnits[UnityEngine.Random.Range(0, filterUnits.Count)];
                SetTarget(chosen);

                return chosen;
            }
            else if (nearistIndex != -1)
            {
                // nearistIndex indexes Pawn.AlivedPawns, so the list must not change between the
                // loop and this read.
                SetTarget(Pawn.AlivedPawns[nearistIndex]);

                return Pawn.AlivedPawns[nearistIndex];
            }
            // Null when no pawn passed the Enemy-group and unit-type checks within the
            // nearest-distance limit.
            return null;
        }
        else
            return base.SeekEnemy();
    }
    /// <summary>
    /// Undoes the chest tracking that OnTaskEnter turned on for the aiming states when one of them
    /// ends.
    /// </summary>
    protected override void OnTaskQuit(AI_STATE state)
    {
        if (state == AI_STATE.Aim || state == AI_STATE.Firing || state == AI_STATE.Detecting)
        {
            AniAgent.needUpdateRotation = false;
            AniAgent.ResetChestRotation();
        }
    }

    public override void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, Outset.BodyType type = Outset.BodyType.None, GameObject hitPart = null, bool isCrit = false,
     StrikeType strick = StrikeType.None, float addStrike = 0f, bool needLockBlood = false)
    {
        // Passes the hit to the base class but replaces strike type, extra strike and blood lock
        // with None, 0 and false. The bot therefore takes the damage alone.
        base.OnHit(attack, damage, hitPoint, hitDir, type, hitPart, isCrit, StrikeType.None, 0f, false);
    }

    /// <summary>
    /// Ignored once the state is Dead. It stops the nav agent, sets _isHurt, plays the generic hurt
    /// clip with _hurtTime fixed at 0.5 s, and schedules LeaveHurtState with the callback.
    /// </summary>
    public override void EnterHurtState(Action Callback = null)
    {

        if(_stateMech.CurrentState != AI_STATE.Dead)
        {
            if(_botMoveAgent.NavAgent != null)
            {
                // Stores the current speed so it can be restored; a second hit while already
                // stopped keeps the speed stored earlier.
                if (_botMoveAgent.NavAgent.speed > 0)
                    _hurtSpeed = _botMoveAgent.NavAgent.speed;
                _botMoveAgent.NavAgent.speed = 0;
            }
           
            _isHurt = true;
            AniAgent.CrossFade("Base.Hurt.Default", 0.1f);

            _hurtTime = 0.5f;

            // Stopping the pending coroutine by name first means each new hit restarts the 0.5 s
            // wait, so an earlier wait cannot restore speed early.
            StopCoroutine("LeaveHurtState");
            StartCoroutine("LeaveHurtState", Callback);

        }
       
    }

    /// <summary>
    /// After _hurtTime, a bot that is still alive resumes the move clip if beforeHurtState was
    /// Move, and gets back the speed saved in _hurtSpeed.
    /// </summary>
    IEnumerator LeaveHurtState(Action Callback = null)
    {
        yield return new WaitForSeconds(_hurtTime);

        if (_stateMech.CurrentState != AI_STATE.Dead)
        {
            if (beforeHurtState == AI_STATE.Move)
            {
                AniAgent.CrossFade("Base.Move.Default", 0.1f);

            }
            if(_botMoveAgent.NavAgent != null )
            {
                _botMoveAgent.NavAgent.speed = _hurtSpeed;
                _hurtSpeed = 0;
            }
        }
        // Cleared even if the bot died during the wait.
        _isHurt = false;
    }
    /// <summary>
    /// After the base setup, fills the bot's UI with its localized name, level, title colour, head
    /// icon and the boss property for its strike type.
    /// </summary>
    protected override void OnBorn()
    {
        base.OnBorn();
        string temp = Outset.Localization.Instance.GetText(_acOwner.ConfigData.name);
        _acOwner.SelfUIAgent.SetBotName(temp, _acOwner.ConfigData.level,_acOwner.ConfigData.titleColor);
        _acOwner.SelfUIAgent.SetBotIcon(_acOwner.ConfigData.headIcon);
        _acOwner.SelfUIAgent.GetBossProperty(_acOwner.ConfigData.strick.sType);
    }

    public override void OnDie(bool isSuicide = false)
    {
        // Taking the owner out of the shared list stops SeekEnemy in other bots from choosing a
        // dead pawn. OnDestroy does the same for a pawn destroyed without dying.
        if (Pawn.AlivedPawns.Contains(_acOwner))
        {
            Pawn.AlivedPawns.Remove(_acOwner);
        }
       
        base.OnDie(isSuicide);
    }

    protected override void OnDestroy()
    {
        if (Pawn.AlivedPawns.Contains(_acOwner))
        {
            Pawn.AlivedPawns.Remove(_acOwner);
        }
        base.OnDestroy();
    }

    /// <summary>
    /// Elevator moves the bot to its configured spawn point and plays the move clip. Helicopter
    /// drops it to the ground with a slip clip. Truck plays a root-motion jump and schedules
    /// OnTakeOffFinish after 2 s.
    /// </summary>
    public override void OnNotifyTakeOff(VehicleType vhType)
    {
        if (vhType == VehicleType.Elevator)
        {
            _botMoveAgent.TranslateToSpawnPos(AcOwner.ConfigData.spawnPoint);
            AniAgent.CrossFade("Base.Move.Default", 0.1f);
        }
        else if (vhType == VehicleType.Helicopter)
        {
            _botMoveAgent.DropToSurface();
            AniAgent.CrossFade("Base.Slip_Down", 0.1f);
        }
        else if (vhType == VehicleType.Truck)
        {
            AniAgent.ApplyRootMotion(true);
            AniAgent.CrossFade("Base.Jump_Down", 0.1f);
            Invoke("OnTakeOffFinish", 2f);
        }
    }

    /// <summary>
    /// Ends the truck jump: turns root motion off, crouches and turns the AI back on.
    /// </summary>
    public override void OnTakeOffFinish()
    {
        AniAgent.ApplyRootMotion(false);
        AniAgent.CrossFade("Base.Hide.Crouch_R", 0.1f);
        EnableAI();
    }
    public override void InitBot()
    {
        base.InitBot();

        ActorData data = _acOwner.ConfigData;
        // A new helper is bound to _botAIConfig on each InitBot.
        _aiHelper = new HAIConfigHelper();
        _aiHelper.aiConfig = _botAIConfig;
        //设置移动速度
        _botMoveAgent.SetMoveSpeed(data.speed);

        if (isShowHp)
        {
            PVEUIManager.Instance.indicator.FrendPro.gameObject.SetActive(true);
            PVEUIManager.Instance.indicator.SetFrendPro(1.0f);


        }
    }

    /// <summary>
    /// If _botAIConfig is null, nothing beyond the base timers is scheduled. Otherwise the skill
    /// timer repeats every fCycleUseSkillInterval from the start. Machine-gun bots have bunker
    /// seeking turned off; all others repeat it at fSeekAttackBunkerInterval.
    /// </summary>
    protected override void InitEventTimers()
    {
        base.InitEventTimers();
        if (_botAIConfig != null)
        {
            _evtTimers[(int) BotEventType.CycleUseSkill].ScheduleAfterDelay(0f, _botAIConfig.fCycleUseSkillInterval, true, null);

            if (IsMachineGun())
            {
                _evtTimers[(int) BotEventType.SeekAttackBunker].Enable(false);

            }else
                _evtTimers[(int) BotEventType.SeekAttackBunker].ScheduleAfterDelay(0f, _botAIConfig.fSeekAttackBunkerInterval, true, null);
        }
    }

    protected override void InitWeapons()
    {
        // A weapon id of 0 means no master weapon is created or configured.
        if (_acOwner.ConfigData.botWeaponIds[0] != 0)
        {
            _weaponManager.CreateWeapon(_acOwner.ConfigData.botWeaponIds[0]);
            _weaponManager.MasterWeapon.SetBotWeaponParam(_acOwner.ConfigData.weaponDamage, (int)_acOwner.ConfigData.aiHitPercent);
        }
        //为机器人初始化技能
        if(_acOwner.ConfigData.skills != null)
        {
            // The skills are copied into a new list before the weapon manager receives them.
            List<EquipSkill> skillIdList = new List<EquipSkill>(_acOwner.ConfigData.skills);
            _weaponManager.InitBotSkill(skillIdList, AcOwner.ConfigData.skillPower);
        }
        if (_weaponManager.SkillList.Count > 0)
        {
            // The first skill becomes the current one; with no skills, _curSkillType keeps its
            // previous value.
            _curSkillType = _weaponManager.SkillList[0]._skillType;
        }   
    }
    public override void Suicide()
    {
        AcOwner.killSelf();
    }
    public void Disapear()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Reads the first character of fAfterArrival: '1' disables the bot, '2' idles, and '3' idles,
    /// targets the nearest Informer and runs KillInformer after the seconds following the
    /// underscore. Any other character does nothing.
    /// </summary>
    public override void OnPathMoveEnd()
    {
        string strEndOp = _botAIConfig.fAfterArrival;
        char chEndOp = strEndOp[0];
        switch (chEndOp)
        {
            // 消失
            case '1':
                Disabled();
            break;
            // 静止
            case '2':
                StateMech.SetNextState(AI_STATE.Idle, false);
            break;
            // 攻击线人
            case '3':
                StateMech.SetNextState(AI_STATE.Idle, false);
            string[] strs = strEndOp.Split('_');
            string waitTime = strs[1];
            Pawn theIntersect = GetNearnestPawnByType(SPawnType.Informer);
            SetTarget(theIntersect);
            // For example, "3_2.5" waits 2.5 s. InvariantCulture makes the dot parse the same
            // under any device locale.
            Invoke("KillInformer",float.Parse(waitTime, System.Globalization.CultureInfo.InvariantCulture));           
            break;
        }
    }
}
