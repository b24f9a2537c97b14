/*
 * Drives a bot's per-state animation and lifecycle on top of AIBehaviorAgent. The OnTaskEnter and
 * OnTaskQuit overrides map each AI_STATE the bot enters or leaves to a cross-faded animator state,
 * and switch body rotation toward the target on or off. OnBorn sets the group, adds the pawn to
 * the shared Pawn.AlivedPawns list, attaches props and starts repeating Invoke timers. OnDie and
 * OnDestroy undo the registration, the game-end subscription and the timers. After a path or
 * vehicle arrival, chains of delayed Invoke calls script landing poses or an aim, fire and idle
 * sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Outset;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class BotAgent : AIBehaviorAgent
{
    /// <summary>
    /// Multiplied by the global time_0 factor each time ResetTime is called.
    /// </summary>
    float T;
    StageLevel _stageLevelInfo;
    /// <summary>
    /// The local player's master weapon, read once in OnBorn; WaitWeapon polls it until it is
    /// non-null.
    /// </summary>
    HWeapon playerWeapon;
    /// <summary>
    /// Clavicle bone found in OnBorn; ShowBleed takes its x and z for the blood effect's position.
    /// </summary>
    Transform bleedPosition;
    double _hitChance = 0.1f;
    /// <summary>
    /// The group defaults to Enemy before base.Awake runs, and OnBorn later sets it by pawn type.
    /// The game-end handler added here is removed again by OnGameEnd, SCOnGameEnd, OnDie and
    /// OnDestroy.
    /// </summary>
    protected override void Awake()
    {
        _groupId = GROUP_ID.Enemy;
        base.Awake();
        PVEGameEvents.Instance.OnGameEnd += OnGameEnd;
    }

    /// <summary>
    /// A living, active bot gets a delayed freeze; a dead or inactive one only unsubscribes,
    /// because StartCoroutine cannot start on an inactive GameObject.
    /// </summary>
    void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        if (_acOwner.IsAlived && base.gameObject.activeSelf)
        {
            StartCoroutine(SCOnGameEnd());
        }
        else
        {
            PVEGameEvents.Instance.OnGameEnd -= OnGameEnd;
        }
    }

    IEnumerator SCOnGameEnd()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the freeze still happens one second
        // later even if the game end stops time.
        yield return new WaitForSecondsRealtime(1.0f);

        _acOwner._aniAgent.Pause();
        //将当前的主人设置成AI不思考
        ((this._acOwner.AIAgent as AIBehaviorAgent))   .DisableAI();

        PVEGameEvents.Instance.OnGameEnd -= OnGameEnd;
    }

    /// <summary>
    /// Names are full animator paths such as Layer.SubMachine.State. Numeric suffixes pick among
    /// numbered variants. States with no branch, and RandomRun, leave the current animation
    /// playing.
    /// </summary>
    protected override void  OnTaskEnter(AI_STATE state)
    {

        if (state == AI_STATE.Walk)
        {
            AniAgent.CrossFade("Base.Walk", 0.1f);
        }
        else if (state == AI_STATE.Move)
        {
            AniAgent.CrossFade("Base.Move.Default", 0.1f);
        }
        else if (state == AI_STATE.Flee)
        {
            if (_acOwner.Type == SPawnType.People)
            {
                // Integer Range excludes its maximum, so this is 0 or 1 and Flee plays
                // Base.Move.Run0 or Base.Move.Run1.
                int index = UnityEngine.Random.Range(0, 2);
                string strHideState = "Base.Move.Run" + index;
                AniAgent.CrossFade(strHideState, 0.25f);
            }
            else
            {
                AniAgent.CrossFade("Base.Move.Default", 0.1f);
            }
        }
        else if (state == AI_STATE.Std)
        {
            AniAgent.CrossFade("Base.Hide.Stand_Shoot", 0.1f);
        }
        else if (state == AI_STATE.Firing||state == AI_STATE.Aim)
        {  /*转动身体，指向目标*/
           
            // This stays on until OnTaskQuit leaves Aim, Firing or Detecting, which clears it and
            // resets the chest rotation.
            AniAgent.needUpdateRotation = true;

            if (_acOwner.Type == SPawnType.Executioner || _acOwner.Type == SPawnType.Killer)
            {
                // Only Executioner and Killer switch to a standing shoot pose on entering aim or
                // fire; other types keep their pose and only rotate.
                ChooseShootingPose(EHiddenPoseType.Stand_Shoot, IsTargetInRight(Target.gameObject, _curAtkBunker), false);
            }
        }
        else if (state == AI_STATE.Hiding)
        {
            Hide();
        }
        else if (state == AI_STATE.Detecting)
        {
            AniAgent.needUpdateRotation = true;
            // Both are needed because the pose comes from the bunker's hidePoseType, and the side
            // comes from where the target sits relative to that bunker.
            if (_curAtkBunker != null && Target != null)
            {
                ChooseShootingPose(_curAtkBunker.hidePoseType, IsTargetInRight(Target.gameObject, _curAtkBunker), false);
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
        else if (state == AI_STATE.HeadDead)
        {
            // Range(0, 3) gives death_head0 to death_head2, one more variant than the limb and
            // chest deaths, which use Range(0, 2).
            string strName = "Base.Dead.death_head" + UnityEngine.Random.Range(0, 3);
            AniAgent.CrossFade(strName, 0.1f);
        }
        else if (state == AI_STATE.RLegDead)
        {
            string strName = "Base.Dead.death_leg_R" + UnityEngine.Random.Range(0, 2);
            AniAgent.CrossFade(strName, 0.1f);
        }
        else if (state == AI_STATE.LLegDead)
        {
            string strName = "Base.Dead.death_leg_L" + UnityEngine.Random.Range(0, 2);
            AniAgent.CrossFade(strName, 0.1f);
        }
        else if (state == AI_STATE.RArmDead)
        {
            string strName = "Base.Dead.death_arm_R" + UnityEngine.Random.Range(0, 2);
            AniAgent.CrossFade(strName, 0.1f);
        }
        else if (state == AI_STATE.LArmDead)
        {
            string strName = "Base.Dead.death_arm_L" + UnityEngine.Random.Range(0, 2);
            AniAgent.CrossFade(strName, 0.1f);
        }
        else if (state == AI_STATE.ChestDead)
        {
            string strName = "Base.Dead.death_chest" + UnityEngine.Random.Range(0, 2);
            AniAgent.CrossFade(strName, 0.1f);
        }
        else if (state == AI_STATE.BegGrab)
        {
            AniAgent.CrossFade("Base.Dead.Grab01", 0.1f);
        }
        else if (state == AI_STATE.RotatAniamtion)
        {
            AniAgent.CrossFade("Base.Move.Turn", 0.1f);
        }
        else if (state == AI_STATE.StandWarning)
        {
            AniAgent.CrossFade("Base.StandWarning", 0.1f);
        }
        else if (state == AI_STATE.SquatWarning)
        {
            AniAgent.CrossFade("Base.SquatWarning", 0.1f);
        }
        else if (state == AI_STATE.Idle)
        {
            if (this.AcOwner.Type == SPawnType.People)
            {
                // Civilians append the configured fCivilianType as text, so a type of 2 selects
                // Base.Environment.Idle2.
                AniAgent.CrossFade("Base.Environment.Idle" + _botAIConfig.fCivilianType, 0.1f);
            }
            else
            {
                AniAgent.CrossFade("Base.Idle", 0.1f);
            }
        }
        else if (state == AI_STATE.Hosetage_stand_idle)
        {

            AniAgent.CrossFade("Base.Hosetage_stand_idle", 0.1f);
        }
        else if (state == AI_STATE.Hosetage_squat_idle)
        {
           AniAgent.CrossFade("Base.Hosetage_squat_idle", 0.1f);
        }
        else if (state == AI_STATE.Hosetage_squat_death)
        {
            AniAgent.CrossFade("Base.Dead.Hostage_squat_death", 0.1f);
        }
        else if (state == AI_STATE.Hosetage_stand_death)
        {
            AniAgent.CrossFade("Base.Dead.Hostage_stand_death", 0.1f);
        }
        else if (state == AI_STATE.Kill_Hostage)
        {
            AniAgent.CrossFade("Base.Kill_Hostage", 0.1f);
        }
        else if (state == AI_STATE.HeadBeHit)
        {
            // An even split between two hurt clips. _leastTime takes the length of the clip
            // actually chosen, looked up by clip name rather than by animator state name.
            float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);
            string strName;
            if (randomValue < 0.5)
            {
                strName = "Base.Hurt.HeadHurt_attack";
                _leastTime = AniAgent.GetPlayTimeLength("attack_head");
            }
            else
            {
                strName = "Base.Hurt.HeadHurt_idle";
                _leastTime = AniAgent.GetPlayTimeLength("idle_attack_head");
            }
            AniAgent.CrossFade(strName, 0.1f);
        }
        else if (state == AI_STATE.BodyBeHit)
        {
            float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);
            string strName;
            if (randomValue < 0.5)
            {
                strName = "Base.Hurt.BodyHurt_attack";
                _leastTime = AniAgent.GetPlayTimeLength("attack_body");
            }
            else
            {
                strName = "Base.Hurt.BodyHurt_idle";
                _leastTime = AniAgent.GetPlayTimeLength("idle_attack_body");
            }
            AniAgent.CrossFade(strName, 0.1f);
        }
        else if (state == AI_STATE.Crouch_BeHit)
        {
            // Crouch hits and side hits each have a single clip, so _leastTime is always that
            // clip's full length.
            string strName = "Base.Hurt.Crouch_Hurt";
            AniAgent.CrossFade(strName, 0.1f);
            _leastTime = AniAgent.GetPlayTimeLength("Assault_squat_YH hit");
        }
        else if (state == AI_STATE.Stand_L_BeHit)
        {
            string strName = "Base.Hurt.Stand_L_Hurt" ;
            AniAgent.CrossFade(strName, 0.1f);
            _leastTime = AniAgent.GetPlayTimeLength("Assault_stand_YH L hit");
        }
        else if (state == AI_STATE.Stand_R_BeHit)
        {
            string strName = "Base.Hurt.Stand_R_Hurt";
            AniAgent.CrossFade(strName, 0.1f);
            _leastTime = AniAgent.GetPlayTimeLength("Assault_stand_YH R hit");
        }
        else if (state == AI_STATE.RandomIdle)           ///工兵的随机待机动作
        {
            // Range(0, 5) yields 0 to 4, which selects IdleRandom.State0 through State4;
            // RandomAnimation uses the same range.
            int stype = UnityEngine.Random.Range(0, 5);
            string strName = "Base.IdleRandom.State" + stype;
            AniAgent.CrossFade(strName, 0.1f);
        }
        else if (state == AI_STATE.RandomWalk)                  ///工兵的随机巡逻动作                   
        {
            // People, Informer and Assault use the environment walk for their civilian type; every
            // other type picks one of five patrol variants, State0 to State4.
            if (AcOwner.Type == SPawnType.People || AcOwner.Type == SPawnType.Informer || AcOwner.Type == SPawnType.Assault)
            {
                string strName = "Base.Environment.Walk" + _botAIConfig.fCivilianType;
                AniAgent.CrossFade(strName, 0.1f);
            }
            else
            {
                int stype = UnityEngine.Random.Range(0, 5);
                string strName = "Base.PatrolRandom.State" + stype;
                AniAgent.CrossFade(strName, 0.1f);
            }
        }
        else if (state == AI_STATE.RandomRun)                   ///工兵的随机奔跑                    
        {
        }
        else if (state == AI_STATE.OpenUmbrella)
        {
            AniAgent.CrossFade("Base.OpenUmbrella", 0.1f);
        }
        else if (state == AI_STATE.OpenUmbrellaIdle)
        {
            AniAgent.CrossFade("Base.OpenUmbrellaIdle", 0.1f);
        }
        else if (state == AI_STATE.OpenUmbrellaWalk)
        {
            AniAgent.CrossFade("Base.OpenUmbrellaWalk", 0.1f);
        }
    }

    /// <summary>
    /// Undoes the rotation switched on when entering Aim, Firing or Detecting, so later states do
    /// not keep turning the chest toward the target.
    /// </summary>
    protected override void OnTaskQuit(AI_STATE state)
    {
        if (state == AI_STATE.Aim || state == AI_STATE.Firing || state == AI_STATE.Detecting)
        {   ///转向射击构建时不需要转身体                      
            AniAgent.needUpdateRotation = false;
            AniAgent.ResetChestRotation();
        }
    }

    /// <summary>
    /// Group and registration are set before base.OnBorn runs. UI naming, the bone lookup, the
    /// aim-check timer and the props come after it.
    /// </summary>
    protected override void OnBorn()
    {
        ///设置组Id
        if (_acOwner.Type == SPawnType.FriendlyForces || _acOwner.Type == SPawnType.Hostage || _acOwner.Type == SPawnType.People || _acOwner.Type == SPawnType.Informer)
        {
            // FriendlyForces, Hostage, People and Informer join the friendly group and every other
            // type is an enemy; OnDie reads this group to decide on removing the outline.
            _groupId = GROUP_ID.FriendlyForces;
        }
        else
        {
            _groupId = GROUP_ID.Enemy;
        }
        // Removal in OnDie and OnDestroy checks Contains first, so running both for one bot
        // removes it only once.
        Pawn.AlivedPawns.Add(_acOwner);

        if (_acOwner.Type == SPawnType.Hostage)
        {
            // Hostages start in the crouched idle, and HostageBornStage keeps that as their born
            // state.
            _stateMech.SetNextState(AI_STATE.Hosetage_squat_idle);
            _stateMech.HostageBornStage = AI_STATE.Hosetage_squat_idle;
        }
        // The briefcase is added only to a transform whose name contains Official on the level
        // with this id. It is parented to the left hand with zero local offset so it follows the
        // hand bone.
        if (transform.name.Contains("Official") && FrameWork.Singleton<SectionManager>.Instance.CurLevelId == 100101)
        {
            //创建手提箱
            GameObject briefcase = PoolUtils.Spawn("PVE/Prop/Briefcase");
            briefcase.transform.SetParent(AcOwner._leftHand);
            briefcase.transform.localPosition = Vector3.zero;
            briefcase.transform.localRotation = Quaternion.Euler(334f, 97f, 111f);
            briefcase.transform.localScale = Vector3.one;
        }
        base.OnBorn();
        string botName=   Localization.Instance.GetText(_acOwner.ConfigData.name);
       _acOwner.SelfUIAgent.SetBotName(botName,_acOwner.ConfigData.level,_acOwner.ConfigData.titleColor);
      _acOwner.SelfUIAgent.SetBotIcon( _acOwner.ConfigData.headIcon);
      this._acOwner.SelfUIAgent.GetBossProperty(this._acOwner.ConfigData.strick.sType);

       

        bleedPosition = transform.Find("Dummy001/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle");
        // Read once at birth, so a weapon the player equips later is not seen through this field.
        playerWeapon = ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon;
        // First call after 0.5 s, then every 0.2 s until a CancelInvoke stops it.
        InvokeRepeating("CheckPlayerAimPoint", 0.5f, 0.2f);
        AddHat();
        AddBackPack();
    }

    /// <summary>
    /// A head id of 0 means no hat. Otherwise the prefab path comes from the id, so head 3 spawns
    /// PVE/Prop/Hat_3 under the head bone at 1.1 scale.
    /// </summary>
    private void AddHat()
    {
        string hat = string.Empty;
        Quaternion rotation = Quaternion.Euler(Vector3.zero);
        if (_acOwner.ConfigData.head != 0)
        {
            hat = "PVE/Prop/Hat_" + _acOwner.ConfigData.head;
            rotation = Quaternion.Euler(270, 90, 0);
        }
        if (hat != string.Empty)
        {
            GameObject Obj = PoolUtils.Spawn(hat);
            Obj.transform.SetParent(AcOwner._head);
            Obj.transform.localPosition = Vector3.zero;
            Obj.transform.localRotation = rotation;
            Obj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }
    }
    /// <summary>
    /// Same scheme as AddHat, under the back bone: id 0 means no backpack, and any other id builds
    /// the prefab path, e.g. 7 gives PVE/Prop/BackPack_7.
    /// </summary>
    private void AddBackPack()
    {
        string backPack = string.Empty;
        Quaternion rotation = Quaternion.Euler(Vector3.zero);
        if (_acOwner.ConfigData.back != 0)
        {
            backPack = "PVE/Prop/BackPack_" + _acOwner.ConfigData.back;
            rotation = Quaternion.Euler(270, 90, 0);
        }
        if (backPack != string.Empty)
        {
            GameObject Obj = PoolUtils.Spawn(backPack);
            Obj.transform.SetParent(AcOwner._back);
            Obj.transform.localPosition = Vector3.zero;
            if(_acOwner.ConfigData.back == 35)
                //如果是燃料背包，额外旋转其方向
            {
                rotation = Quaternion.Euler(-180, 0, 90);
            }
            Obj.transform.localRotation = rotation;
            Obj.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Friendly forces and bots without a master weapon are skipped, because FlushHitChance writes
    /// into MasterWeapon every second.
    /// </summary>
    public void StartFlushHitChance()
    {
        if (_weaponManager.MasterWeapon != null && _acOwner.Type != SPawnType.FriendlyForces)
        {
            InvokeRepeating("FlushHitChance", 0.5f, 1.0f);
        }
       
    }
    void FlushHitChance()
    {
        // Each second every bot that started this copies the same global hit rate into its weapon.
        int hitChance = GlobalHitRateManager.GetInstance().GetHitRate();
        _weaponManager.MasterWeapon.SetBotHitPercent(hitChance);
    }

    public void ResetTime()
    {
        // Scales T by the manager's time_0 factor rather than setting it to zero.
        T *= GlobalHitRateManager.GetInstance().time_0;
        Debug.Log("玩家被击中，重置时间");
    }

    void CheckPlayerAimPoint()
    {
    }

    /// <summary>
    /// Waits until the player's weapon exists, then compares the angle between its aim direction
    /// and the line from its origin to this bot against 5 degrees.
    /// </summary>
    IEnumerator WaitWeapon()
    {
        yield return new WaitUntil(() => playerWeapon != null);
        Vector3 pDir = playerWeapon.Direction;
        Vector3 tDir = cachedTr.position - playerWeapon.Origin;
        if (Vector3.Angle(pDir, tDir) < 5)
        {
        }
    }

    /// <summary>
    /// Tears down in order: event, timers, registry, behavior tree and outline. It then gives the
    /// Dummy002 bone and the dropped weapon gravity Rigidbodies, and finally calls base.OnDie.
    /// </summary>
    public override void OnDie(bool isSuicide = false)
    {
        PVEGameEvents.Instance.OnGameEnd -= OnGameEnd;

        // With no argument this stops every pending Invoke on this component, including
        // CheckPlayerAimPoint, FlushHitChance and a half-run scripted aim chain.
        CancelInvoke();

        if (Pawn.AlivedPawns.Contains(_acOwner))
        {
            Pawn.AlivedPawns.Remove(_acOwner);
        }

        if (_curBt != null)
        {
            _curBt.enabled = false;
            _curBt.DisableBehavior();
        }

        if (_groupId == GROUP_ID.Enemy)
        {
            transform.GetComponent<ActionController>().DeadCancleOutline();
        }

        var shadow = transform.Find("Shadow");

        if (shadow != null)
        {
            shadow.gameObject.SetActive(false);
        }

        var pelvis = transform.Find("Dummy002");

        if (pelvis != null)
        {
            // A Rigidbody is added only when none exists, since a GameObject can hold just one.
            if (pelvis.gameObject.GetComponent<Rigidbody>() == null)
            {
                pelvis.gameObject.AddComponent<Rigidbody>().useGravity = true;
            }
        }

        if(_weaponManager.MasterWeapon!=null)
        {
            if(_weaponManager.MasterWeapon.gameObject.GetComponent<Rigidbody>()==null)
            {
                _weaponManager.MasterWeapon.gameObject.AddComponent<Rigidbody>().useGravity = true;
            }
        }

        //血迹
        if (BleedEffect)
        {
            // Scheduled after the CancelInvoke above, so it still runs two seconds later.
            Invoke("ShowBleed", 2.0f);
        }

        base.OnDie(isSuicide);
    }

    void ShowBleed()
    {
        // Taken from the effect pool and returned after 15 s. The position keeps the bone's x and
        // z but the root's y, so a bone at (3, 1.2, 5) with a root at y 0 gives (3, 0, 5).
        GameObject bleedObj = PoolUtils.Spawn(BleedEffect, EPoolType.Effect);
        bleedObj.SetActive(true);
        Vector3 pos = new Vector3(bleedPosition.position.x, transform.position.y, bleedPosition.position.z);
        bleedObj.transform.position = pos;
        PoolUtils.Despawn(bleedObj, 15f, EPoolType.Effect);
        transform.GetComponent<ActionController>().SelfXray(0);
    }

    /// <summary>
    /// Repeats OnDie's unsubscribe and registry removal for a bot destroyed without dying, such as
    /// through Disapear.
    /// </summary>
    protected override void OnDestroy()
    {
        PVEGameEvents.Instance.OnGameEnd -= OnGameEnd;
        if (Pawn.AlivedPawns.Contains(_acOwner))
        {
            Pawn.AlivedPawns.Remove(_acOwner);
        }
        base.OnDestroy();
        CancelInvoke("CheckPlayerAimPoint");
    }

    /// <summary>
    /// Returns null rather than an empty list when no living pawn has the type, so callers must
    /// check for null.
    /// </summary>
    public List<Pawn> SeekSpecifieldEnemy(SPawnType aiType)
    {
        List<Pawn> outSeekList = null;
        foreach (var item in Pawn.AlivedPawns)
        {
            if(item.Type  ==  aiType)
            {
                if(outSeekList==null)
                {
                    outSeekList = new List<Pawn>();
                }
                (outSeekList).Add(item);
            }
        }
        return outSeekList;
    }

    /// <summary>
    /// Elevator moves the bot to its configured spawn point and helicopter drops it to the surface.
    /// Only the truck schedules OnTakeOffFinish, two seconds into a root-motion jump.
    /// </summary>
    public override void OnNotifyTakeOff(VehicleType vhType)
    {
        switch(vhType)
        {
            case VehicleType.Elevator:
                _botMoveAgent.TranslateToSpawnPos(AcOwner.ConfigData.spawnPoint);
                AniAgent.CrossFade("Base.Move.Default", 0.1f);
                break;
            case VehicleType.Helicopter:
                _botMoveAgent.DropToSurface();
                AniAgent.CrossFade("Base.Slip_Down", 0.1f);
                break;
            case VehicleType.Truck:
                AniAgent.ApplyRootMotion(true);
                AniAgent.CrossFade("Base.Jump_Down", 0.1f);
                Invoke("OnTakeOffFinish", 2.0f);
                break;
        }
    }

    /// <summary>
    /// Turns root motion off again, crouches, then lets the AI think.
    /// </summary>
    public override void OnTakeOffFinish()
    {
        AniAgent.ApplyRootMotion(false);
        AniAgent.CrossFade("Base.Hide.Crouch_R", 0.1f);
        EnableAI();
    }

    /// <summary>
    /// After base setup, hands the bot's AI config to a new HAIConfigHelper and applies the
    /// configured move speed.
    /// </summary>
    public override void InitBot()
    {
        base.InitBot();
        var actorData = _acOwner.ConfigData;

        _aiHelper = new HAIConfigHelper();
        _aiHelper.aiConfig = _botAIConfig;

        _botMoveAgent.SetMoveSpeed(actorData.speed);
    }

    protected override void InitEventTimers()
    {
        base.InitEventTimers();
        if (_botAIConfig != null)
        {
            _evtTimers[(int)EventType.CycleUseSkill].ScheduleAfterDelay(0, _botAIConfig.fCycleUseSkillInterval, true);
			// Machine-gun bots have bunker seeking switched off; all others schedule it on the
			// configured interval.
			if (IsMachineGun())
			{
				_evtTimers[(int)EventType.SeekAttackBunker].Enable(false);
			}
			else
			{
				_evtTimers[(int)EventType.SeekAttackBunker].ScheduleAfterDelay(0, _botAIConfig.fSeekAttackBunkerInterval, true);
			}
        }
    }

    int RandomWeapon()
    {
        return 0;
    }

    protected override void InitWeapons()
    {
        // A first weapon id of 0 means no weapon. Otherwise a weapon of that type is chosen and
        // given the configured damage, with the hit percent cast to int.
        if (_acOwner.ConfigData.botWeaponIds[0] != 0)
        {
            _weaponManager.CreateWeapon(TaskLevel.Instance.RandomWeaponwithType(_acOwner.ConfigData.botWeaponIds[0]));
            _weaponManager.MasterWeapon.SetBotWeaponParam(_acOwner.ConfigData.weaponDamage, (int)_acOwner.ConfigData.aiHitPercent);
        }
        if (_acOwner.ConfigData.skills != null)
        {
            // The List constructor copies the configured skills into a new list before they are
            // passed to InitBotSkill.
            List<EquipSkill> tmpList = new List<EquipSkill>(_acOwner.ConfigData.skills);
            _weaponManager.InitBotSkill(tmpList, AcOwner.ConfigData.skillPower);
        }

        if (_weaponManager.SkillList.Count > 0)
        {
            // The first skill becomes the current one; with no skills, _curSkillType keeps its
            // earlier value.
            _curSkillType = _weaponManager.SkillList[0]._skillType;
        }
        _stateMech.SetNextState(AI_STATE.Idle);
    }

    public override void Suicide()
    {
        AcOwner.killSelf();
    }

    public void Disapear()
    {
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Reports the escape to the task system, clears the local player's _dietarget, hides the bot
    /// and stops its AI.
    /// </summary>
    public override void OnRetreatSuccess()
    {
        /////通知任务系统，目标成功撤离
        TaskEventData data = new TaskEventData();
        data.victim = AcOwner;
        TaskManager.Instance.OnTargetEscape(data);
        ActorManager.Instance.LocalPlayer.AIAgent._dietarget = null;///场景中生成多个的bug修复
        this.gameObject.SetActive(false);
        /////撤离后不再思考
        Disabled();
    }
    /// <summary>
    /// Only the first character of fAfterArrival selects the action; any character other than 1, 2
    /// or 3 does nothing.
    /// </summary>
    public override void OnPathMoveEnd()
    {
        /////离开方式（1什么也不做 2原地待机 3指定动作-与某目标互动）
        string afterArrival = _botAIConfig.fAfterArrival;
        ///检测第一位数
        char index0 = afterArrival[0];
        switch (index0)
        {
            case '1':
                Disabled();
                break;
            case '2':
                StateMech.SetNextState(AI_STATE.Idle);
                break;
            case '3':                           ////触发行为动作 
                StateMech.SetNextState(AI_STATE.Idle);
                // The text after the first underscore is the delay in seconds, so "3_2.5" aims at
                // the nearest Informer after 2.5 s, fires 1 s later and stops 0.9 s after that.
                string[] tmpParams = afterArrival.Split('_');
                string senconParam =tmpParams[1];
                Pawn nearestTarget = GetNearnestPawnByType(SPawnType.Informer);
                SetTarget(nearestTarget);
                Invoke("AimTarget", float.Parse(senconParam));
                break;
            default:
                break;
        }
     }
    /// <summary>
    /// Each step schedules the next with Invoke, so a CancelInvoke from OnDie breaks the chain
    /// wherever it has reached.
    /// </summary>
    void AimTarget()
    {
        StateMech.SetNextState(AI_STATE.Aim);
        OnStartAim();
        Invoke("KillInformer", 1.0f);
    }
    void KillInformer()
    {
        StateMech.SetNextState(AI_STATE.Std);
        StartFire();
        Invoke("Stay", 0.9f);
    }

    void Stay()
    {
        StopFire();
        StateMech.SetNextState(AI_STATE.Idle);
    }

    /// <summary>
    /// Only "idle" and "move" are handled, each picking one of five variants; any other string is
    /// ignored.
    /// </summary>
    public override void RandomAnimation(string type)
    {
        switch(type)
        {
            case "idle":
                int Aindex = UnityEngine.Random.Range(0, 5);
                string strNameB = "Base.IdleRandom.State" + Aindex;
                AniAgent.CrossFade(strNameB, 0.1f);
                break;
            case "move":
                int Bindex = UnityEngine.Random.Range(0, 5);
                string strNameA = "Base.PatrolRandom.State" + Bindex;
                AniAgent.CrossFade(strNameA, 0.1f);
                break;
            default:
                break;
        }
    }

}
