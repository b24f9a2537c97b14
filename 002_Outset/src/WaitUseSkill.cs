/*
 * Waits, uses one skill, then waits for that skill to finish, as a small state machine stepped
 * once per OnUpdate: None, WaitStart, UseSkill, SkillUpdate, Finish. OnStart resolves the wait
 * time and the skill type and puts the agent in Hiding. SwitchNextState stamps each state's start
 * time and duration, which the timed states read back. A watchdog that sums frame time fails the
 * whole run after 6 s. Skill targets come from the shared bunker, the player's bunker or the
 * agent's Target.
 */
using UnityEngine;

using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Outset;

[TaskCategory("HFire")]
public class WaitUseSkill : HAction
{
    public UseSkillType skillType = UseSkillType.None;
    public float duration = 3;

    public WaitTimeType waitTimeType = WaitTimeType.None;

    public BehaviorDesigner.Runtime.SharedGameObject targetBunker;

    private float startTime;

    private UseSkillState _currentUseSkillState = UseSkillState.None;
    
    private UseSkillType _currentSkillType = UseSkillType.None;

    private float _currentStateStartTime;

    private float _currentStateDuration;

    //用于解决robot不能move也不能useskill时陷入死循环问题
    private float _totalDeltaTime = 0;

    public enum UseSkillState
    {
        None = 0,
        WaitStart = 1,
        UseSkill = 2,
        SkillUpdate = 3,
        Finish = 4,
    }

    /// <summary>
    /// Values are cast straight to SkillType when calling the agent, so these numbers must match
    /// that enum's values.
    /// </summary>
    public enum UseSkillType
    {
        None = 0,
        Grenade = 1,
        Cure = 2,
        Rocket = 3,
        Engineer = 4,
        Poison = 5,
        LightBall = 6,
        PoisonWater = 7,
        DoubleRocket = 8,
    }

    public enum WaitTimeType
    {
        None = 0,
        FirstUseSkill = 1,
    }

    /// <summary>
    /// Re-entering the current state does nothing, so its timer is not restarted.
    /// </summary>
    private void SwitchNextState(UseSkillState nextState, float nextDuration)
    {
        if (_currentUseSkillState == nextState)
        {
            return;
        }

        _currentUseSkillState = nextState;
        _currentStateDuration = nextDuration;
        _currentStateStartTime = Time.time;
    }



    private GameObject GetValidTargetBunker()
    {
        // The shared targetBunker wins when it is set. Otherwise the local player's current bunker
        // is used, and null comes back only when neither exists.
        if (targetBunker != null && targetBunker.Value != null)
        {
            return targetBunker.Value;
        }
        else if (ActorManager.Instance.LocalPlayer != null)
        {
            return (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase).CurrentBunker.gameObject;
        }

        return null;
    }

    private UseSkillType GetValidSkillType()
    {
        // 配置中为None，根据Impl中使用的技能配置
        if (skillType == UseSkillType.None)
        {
            // Maps the agent's current skill number: 1 is Grenade, 3 is Rocket, 5 is Poison and 8
            // is DoubleRocket. 0, 2, 4 and any unlisted number end as None, because falling out of
            // the switch returns skillType, which is None here.
            switch (_aiAgent._curSkillType)
            {
                case 0:
                case 2:
                case 4:
                    return UseSkillType.None;
                case 1:
                    return UseSkillType.Grenade;
                case 3:
                    return UseSkillType.Rocket;
                case 5:
                    return UseSkillType.Poison;
                case 8:
                    return UseSkillType.DoubleRocket;
            }


        }

        return skillType;
    }

    public override void OnStart()
    {
        base.OnStart();

        // The wait before the skill is zero by default, or the config's first-use interval for
        // FirstUseSkill.
        if (waitTimeType == WaitTimeType.None)
        {
            duration = 0;
        }
        else if (waitTimeType == WaitTimeType.FirstUseSkill)
        {
            duration = _aiAgent._botAIConfig.fFirstUseSkillInterval;
        }

        startTime = Time.time;
        _aiAgent.StateMech.SetNextState(AI_STATE.Hiding, false);
        _currentUseSkillState = UseSkillState.None;
        // The skill is resolved once per run, so later changes to _curSkillType are not seen until
        // the next start.
        _currentSkillType = GetValidSkillType();
        _totalDeltaTime = 0;
    }

    public override void OnEnd()
    {
        base.OnEnd();
        _currentUseSkillState = UseSkillState.None;
    }

    public override TaskStatus OnUpdate()
    {
        _totalDeltaTime += Time.deltaTime;
        // The sum covers the wait, the skill and any retries together. At 60 frames a second this
        // trips after about 360 updates, whatever state the run is in.
        if (_totalDeltaTime > 6f)
        {
             _totalDeltaTime = 0;
            return TaskStatus.Failure;
        }
        
        base.OnUpdate();

        switch (_currentUseSkillState)
        {
            case UseSkillState.None:
                {
                    // The first update only starts the wait timer; the time check begins on the
                    // next one.
                    SwitchNextState(UseSkillState.WaitStart, duration);
                }
                break;

            case UseSkillState.WaitStart:
                {
                    // The test is strictly greater, so even a zero wait moves on only on a later
                    // update.
                    if (Time.time - _currentStateStartTime > _currentStateDuration)
                    {
                        SwitchNextState(UseSkillState.UseSkill, 0);
                    }
                }
                break;

            case UseSkillState.UseSkill:
                {
                    //如果没有发现需要使用的技能 直接退出。
                    if (_currentSkillType == UseSkillType.None)
                    {
                        // Finish is acted on by the next update, which returns Success.
                        SwitchNextState(UseSkillState.Finish, 0);
                    }

                    // While the agent cannot use the skill, the state stays UseSkill and this is
                    // tried again on each update until the watchdog fails the run.
                    if (_aiAgent.CanUseSkillByType((SkillType)_currentSkillType))
                    {
                        switch (_currentSkillType)
                        {
                            case UseSkillType.Grenade:
                            case UseSkillType.Poison:
                                {
                                    GameObject targetBunker = GetValidTargetBunker();
                                    if (targetBunker != null)
                                    {
                                        // The skill's returned duration becomes the SkillUpdate
                                        // wait. With no bunker to aim at, the task fails at once.
                                        float skillDuration = _aiAgent.UseSkillByType((SkillType)_currentSkillType, targetBunker);
                                        SwitchNextState(UseSkillState.SkillUpdate, skillDuration);
                                    }
                                    else
                                    {
                                        return TaskStatus.Failure;
                                    }
                                }
                                break;

                            case UseSkillType.Cure:
                                {
                                    float skillDuration = _aiAgent.UseSkillByType((SkillType)_currentSkillType, null);
                                    // Cure needs no target and keeps the agent in Hiding, while
                                    // the rocket types below switch to Aim instead.
                                    _aiAgent.StateMech.SetNextState(AI_STATE.Hiding, false);
                                    SwitchNextState(UseSkillState.SkillUpdate, skillDuration);
                                }
                                break;

                            case UseSkillType.Rocket:
                            case UseSkillType.DoubleRocket:
                                {
                                    GameObject targetBunker = GetValidTargetBunker();
                                    if (targetBunker != null)
                                    {
                                        float skillDuration = _aiAgent.UseSkillByType((SkillType)_currentSkillType, targetBunker);

                                        _aiAgent.StateMech.SetNextState(AI_STATE.Aim, false);

                                        SwitchNextState(UseSkillState.SkillUpdate, skillDuration);
                                    }
                                    else
                                    {
                                        return TaskStatus.Failure;
                                    }
                                }
                                break;

                            case UseSkillType.LightBall:
                            case UseSkillType.PoisonWater:
                                {
                                    // These two aim at the agent's Target object rather than at a
                                    // bunker.
                                    float skillDuration = _aiAgent.UseSkillByType((SkillType)_currentSkillType, _aiAgent.Target.gameObject);
                                    SwitchNextState(UseSkillState.SkillUpdate, skillDuration);
                                }
                                break;
                        }
                    }
                }
                break;

            case UseSkillState.SkillUpdate:
                {
                    // Once the skill's own duration has passed, Finish is set, and the next update
                    // succeeds.
                    if (Time.time - _currentStateStartTime > _currentStateDuration)
                    {
                        SwitchNextState(UseSkillState.Finish, 0);
                    }
                }
                break;

            case UseSkillState.Finish: return TaskStatus.Success;
        }


        return TaskStatus.Running;
    }
}
