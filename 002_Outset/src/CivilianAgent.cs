/*
 * Two bot kinds share this file. BotAgent_Props loads its spawn route into the behaviour tree's
 * WalkRoute variable, restarts the tree, and dies when the path end fires. CivilianAgent starts
 * idle and attaches a pooled hand prop chosen by fCivilianType; for umbrellas it opens one after a
 * delay. Its hits scale damage by body part, award battle points and pick a death state plus
 * ragdoll and sound. On death the prop gets a Rigidbody and falls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class BotAgent_Props : BotAgent
{
    protected override void OnBorn()
    {
        base.OnBorn();

        Route path = spawnPos.path;
        // Looked up by name. If the tree has no such variable, or it is not a SharedGameObject,
        // the cast yields null and only a warning is logged.
        BehaviorDesigner.Runtime.SharedGameObject variable = _curBt.GetVariable("WalkRoute") as BehaviorDesigner.Runtime.SharedGameObject;
        if (variable != null)
        {
            variable.Value = path.gameObject;
            // Restarting makes the tree start over with the new route.
            BehaviorDesigner.Runtime.BehaviorManager.instance.RestartBehavior(_curBt);

        }
        else
            Outset.Log.W(string.Empty);
    }

    public override void OnWayPointTrigger(WayPointTriggerType type, WayPoint point, params object[] options)
    {
        if (type == WayPointTriggerType.MovePathEnd)
        {
            // Reaching the end of the path removes the prop bot through OnDie with the suicide
            // flag.
            OnDie(true);
        }
    }
}
public class CivilianAgent : BotAgent
{
    /// <summary>
    /// Transform of the spawned hand prop. It stays null when the civilian type has no prop, and
    /// OpenUmbrella and OnDie read it.
    /// </summary>
    private Transform Prop;
    private bool isRain = false;
    /// <summary>
    /// State captured just before the umbrella opens, so Continue knows whether to return to idle
    /// or walking.
    /// </summary>
    private AI_STATE lastState = AI_STATE.None;
    protected override void OnBorn()
    {
        base.OnBorn();

        // 设置初始状态为待机
        _stateMech.SetNextState(AI_STATE.Idle,false);    

        // NPC类型，ICivilianType
        string path = string.Empty;
        Debug.Log(_botAIConfig.fCivilianType);
        // Default rotation for types without a case. Those types also leave path empty, so no prop
        // spawns.
        Quaternion randomAngles = Quaternion.Euler(Vector3.zero);
        switch (_botAIConfig.fCivilianType)
        {
            // 手提箱
            case 2:
                {
                    path = "PVE/Prop/Briefcase";
                    randomAngles = Quaternion.Euler(334, 97, 111);
                }
                break;
            // 手机
            case 3:
                {
                    path = "PVE/Prop/Phone";
                    randomAngles = Quaternion.Euler(30, 6, 278);
                }
                break;
            // 烟枪
            case 4:
                {
                    path = "PVE/Prop/Smoke";
                    randomAngles = Quaternion.Euler(0, 45, 0);
                }
                break;
            case 8:// 雨伞
                {
                    // fUmbrellaColor is appended to the resource path to choose the umbrella
                    // variant.
                    path = "PVE/Prop/Umbrella" + _botAIConfig.fUmbrellaColor;
                    randomAngles = Quaternion.Euler(20, 199, 186);
                    // The coroutine first waits fOpenUmbrellaDelay, and the prop spawned below in
                    // this same call sets Prop before that wait ends.
                    StartCoroutine(OpenUmbrella());
                }
                break;
        }
        if (path != string.Empty)
        {
            GameObject obj = PoolUtils.Spawn(path);
            // Briefcase (2) and phone (3) go in the left hand; smoke (4) and umbrella (8) go in
            // _hand.
            bool isInLeftHand = _botAIConfig.fCivilianType == 2 || _botAIConfig.fCivilianType == 3;
            obj.transform.SetParent(isInLeftHand ? AcOwner._leftHand : AcOwner._hand);
            obj.transform.localPosition = Vector3.zero;

            if (_botAIConfig.fCivilianType == 8)
            {
                obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                // For the umbrella the root stays unrotated and the angle is put on its child
                // "Dummy001".
                obj.transform.Find("Dummy001").localRotation = randomAngles;
            }
            else
            {
                obj.transform.localRotation = randomAngles;
            }
            obj.transform.localScale = Vector3.one;
            Prop = obj.transform;
        }
    }
    /// <summary>
    /// Pauses a walking civilian, enters OpenUmbrella and opens the umbrella, then Continue picks
    /// the follow-up state.
    /// </summary>
    IEnumerator OpenUmbrella()
    {

        yield return new WaitForSeconds(_botAIConfig.fOpenUmbrellaDelay);
        //状态变为正在打开雨伞
        lastState = _acOwner.AIAgent.StateMech.CurrentState;
        if (lastState == AI_STATE.RandomWalk)
        {
            _botMoveAgent.PauseMove();
        }
        StateMech.SetNextState(AI_STATE.OpenUmbrella, false);
        Prop.GetComponent<Umbrella>().Open();
        StartCoroutine(Continue());
    }
    IEnumerator Continue()
    {
        // After one second an idle civilian moves to OpenUmbrellaIdle, and a walking one resumes
        // moving in OpenUmbrellaWalk. Any other saved state stays in OpenUmbrella.
        yield return new WaitForSeconds(1);
        if (lastState == AI_STATE.Idle)
        {
            _acOwner.AIAgent.StateMech.SetNextState(AI_STATE.OpenUmbrellaIdle, false);
        }
        else if (lastState == AI_STATE.RandomWalk)
        {
            _botMoveAgent.ContinueMove();
            StateMech.SetNextState(AI_STATE.OpenUmbrellaWalk, false);
        }
    }
    /// <summary>
    /// Reports the escape to TaskManager with this pawn as victim, then disables the bot.
    /// </summary>
    public override void OnRetreatSuccess()
    {
        TaskEventData param1 = new TaskEventData();
        param1.victim = AcOwner;
        FrameWork.Singleton<TaskManager>.Instance.OnTargetEscape(param1);
        Disabled();
    }

    public override void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, Outset.BodyType type = Outset.BodyType.None,
       GameObject hitPart = null, bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0f, bool needLockBlood =false)
    {

        // A hit on an already dead civilian runs the death handling only if it has not run yet.
        if (!_acOwner.IsAlived)
        {
            // A hit on a dead civilian only finishes death handling if it has not run yet, then
            // ignores the hit.
            if (!_dieHandled)
            {
                OnDie();
            }
            return;
        }
        _acOwner.SelfUIAgent.ShowPanel();

        switch (type)
        {
            case Outset.BodyType.Head:
                // Each body part has its own multiplier from ConfigData. For example, damage 40
                // with heatBeHit 2.5 becomes 100. Unlisted parts keep the raw damage but still
                // play the body hurt.
                damage *= _acOwner.ConfigData.heatBeHit;
                ShowHurtState("Head");
                break;
            case Outset.BodyType.Limb:
                ShowHurtState("Body");
                damage *= _acOwner.ConfigData.limbBeHit;
                break;
            case Outset.BodyType.Chest:
                ShowHurtState("Body");
                damage *= _acOwner.ConfigData.chestBeHit;
                break;
            case Outset.BodyType.Shield:
                ShowHurtState("Body");
                damage *= _acOwner.ConfigData.shieldBeHit;
                break;
            default:
                ShowHurtState("Body");
                break;
        }
        // Truncated toward zero, so 99.9 becomes 99.
        int realDamageValue = (int)damage;
        // A Car-type pawn hit by the local player loses no health, but the kill and point logic
        // below still runs on IsAlived.
        if (_acOwner.Type == SPawnType.Car && attack.AIAgent.IsLocalPlayer)
        {
            //如果是伪装车，则不造成伤害
            realDamageValue = 0;
        }
        _acOwner.TakeDamage(attack, -realDamageValue);
        _acOwner.TakeStrike(attack, -addStrike, strick);
        if (needLockBlood)
        {
            // A fraction of max hit points, for example 11 for a max of 1000. It is passed as a
            // positive amount, then invincibility is set with 100f.
            int value = (int)(_acOwner._hitPoint.Max * 0.011f);
            _acOwner.TakeDamage(attack, value);
            _acOwner.SetInvincible(true, 100f);

        }

        // Damage text appears only for the local player's hits under 1000. It shows the truncated
        // value, which is 0 for the Car case.
        if (attack.AIAgent.IsLocalPlayer && damage < 1000)
        {
            //只有玩家才触发掉血飘字
            _uiManager.ShowDamageText(realDamageValue, hitPoint, type, isCrit);
        }

        if (!_acOwner.IsAlived)
        {
            // Records which part landed the kill; the later headshot checks use _headshot.
            _headshot = (type == Outset.BodyType.Head);
            _limbashot = (type == Outset.BodyType.Limb);
            _chestshoot = (type == Outset.BodyType.Chest);
            FrameWork.Singleton<PVEGameManager>.Instance.OnKilledCivilianAgent(attack._aiAgent, _acOwner, type, hitPoint);
            if (!_acOwner.IsAlived)
            {
                // Head gives HeadDead and Limb gives RArmDead. Chest, Shield and any other part
                // give ChestDead.
                switch (type)
                {
                    case Outset.BodyType.Head:
                        _stateMech.SetNextState(AI_STATE.HeadDead, false);
                        break;

                    case Outset.BodyType.Limb:
                        _stateMech.SetNextState(AI_STATE.RArmDead, false);
                        break;

                    case Outset.BodyType.Chest:
                    case Outset.BodyType.Shield:
                        _stateMech.SetNextState(AI_STATE.ChestDead, false);
                        break;

                    default:
                        _stateMech.SetNextState(AI_STATE.ChestDead, false);
                        break;
                }

            }
            base.OnHit(attack, (int)damage, hitPoint, hitDir, type, hitPart, isCrit,strick,addStrike,false);

            if (_headshot)
            {
                Outset.HitTriggerAgent HTA = hitPart.GetComponent<Outset.HitTriggerAgent>();
                if (HTA && HTA.canBroken)
                {
                    HTA.OnBroken(HTA.transform.position);
                }
                // A lethal headshot of 1000 or more is reported to TaskManager as an execution and
                // scored Execute. Below 1000 it shows the headshot UI and scores HeadShot.
                if (damage < 1000f)
                {
                    _acOwner.SelfUIAgent.ShowShootHead();
                    FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, _acOwner, BattlePointType.HeadShot, hitPoint);
                }
                else
                {
                    TaskEventData param = new TaskEventData();
                    param.victim = AcOwner;
                    FrameWork.Singleton<TaskManager>.Instance.OnExecute(param);
                    FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, _acOwner, BattlePointType.Execute, hitPoint);
                }

            }
            else
            {
                FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, _acOwner, BattlePointType.Kill, hitPoint);
            }

            if (_headshot&& _hasHeadshotAni)
            {
                Debug.Log("Play head shoot animation");
            }
            else
            {
                //如果没有死亡动作
                if (!_hasDeadAni)
                {
                    //如果当前有任务，则不显示布娃娃动作
                    bool isNedd = false;
                    // The ragdoll is skipped if any task in the current stage list is complete
                    // while the final phase is running with close-up needed and the attacker's
                    // master weapon has bullet type 0.
                    for (int i = 0; i < TaskManager.CurrentStageTaskList.Count; i++)
                    {
                        if(TaskManager.CurrentStageTaskList[i].IsComplete && FrameWork.Singleton<TaskManager>.Instance.TotalTaskPhase == FrameWork.Singleton<TaskManager>.Instance.CurTaskPhase
                            && FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up && attack.AIAgent._weaponManager.MasterWeapon != null && (int)attack.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == 0)//是否是杀伤力巨大武器
                        {
                            isNedd = true;

                        }
                    }
                    if (!isNedd)
                    {
                        int force = _headshot ? 25 : 25;
                        _acOwner._ragdollAgent.ShowDead(hitPart, hitDir, force, hitPoint);
                    }

                    
                }
            }
            //播放死亡语音

                if (botSndEffect != null)
                {
                    // The float sound plays for 1000+ damage when there is a death clip but no
                    // headshot clip; otherwise the dead sound plays.
                    if (damage >= 1000f && !_hasHeadshotAni && _hasDeadAni)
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
            // A non-lethal hit scores Hit points.
            FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, _acOwner, BattlePointType.Hit, hitPoint);
        }
        // Checked after both the lethal and non-lethal paths, so a strike buildup can trigger
        // Breaking on any hit.
        if (_acOwner.IsStricked)
        {
            EnterBreaking();
        }
        if (attack._aiAgent is AIPlayer)
        {
            // Player shot stats record the truncated damage, which is 0 for the Car case.
            FrameWork.Singleton<PVEGameManager>.Instance.DataManager.OnPlayerShot(realDamageValue);
        }
    }

    public override void OnDie(bool isSuicide = false )
    {
        base.OnDie(isSuicide);
        // Gives the hand prop a gravity Rigidbody so it falls. The null check stops a repeat OnDie
        // from adding a second one.
        if(Prop != null && Prop.gameObject.GetComponent<Rigidbody>() == null )
        {
            Prop.gameObject.AddComponent<Rigidbody>().useGravity = true;
        }
    }
}
