/*
 * Boss agent with three health-driven behavior-tree stages, plus a countdown that ends in a blast
 * killing the local player. OnBorn does its own setup instead of calling the base, and leaves the
 * boss invincible through its Born and Provocation animations; OnAniOver then lifts invincibility
 * and starts the stage 1 tree. Each Update, CheckChangeBehaviorTree moves to stage 2, then plays a
 * roar and afterwards switches to the stage 3 tree, which follows the Route object. A timer
 * waypoint or the end of that route calls BoomToDie, and death shows the same blast and kills the
 * other bots.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using Outset;




public class AIBoss_Huar : BotAgent
{
    /// <summary>
    /// Health fractions compared with AcOwner.HpPercent using &lt;=. With the defaults, stage 2
    /// begins at half health and stage 3 at a tenth.
    /// </summary>
    public float changeToStage2HpRate = 0.5f;
    public float changeToStage3HpRate = 0.1f;

    public GameObject explodeEffectPrefab;

    /// <summary>
    /// The integer values 0, 1 and 2 double as keys into _btGroups.
    /// </summary>
    public enum BehaviorState
    {
        Stage1,
        Stage2,
        Stage3 
    }
    private BehaviorState _curBehaviorState;

    private RoundIndicator _indicator;
    /// <summary>
    /// Set by OnAniOver when the Roar animation ends; it lets stage 2 go on to stage 3.
    /// </summary>
    private bool _isRoarAniEnd = false;
    /// <summary>
    /// Becomes true when stage 3 starts, so only from then on does reaching a path end set off the
    /// blast.
    /// </summary>
    private bool _isInMoveToBoom = false;
    /// <summary>
    /// Guards BoomToDie and ShowBoomEffect so that the blast, and the player kill, happen at most
    /// once.
    /// </summary>
    private bool _isBoomed = false;

    protected override void OnBorn()
    {
        // Only enemy-group bosses are added to the shared alive list that MakeAllBotsDie empties.
        if (_groupId == Outset.GROUP_ID.Enemy)
        {
            Pawn.AlivedPawns.Add(_acOwner);
        }

        _acOwner.SetInvincible(true, 100);
        _weaponManager.Init(_acOwner, _acOwner._hand);
        _acOwner.SelfUIAgent.CanvasTransfrom = _uiManager.GetComponent<RectTransform>();
        _acOwner.SelfUIAgent.Init(_acOwner);
        InitWeapons();
        InitEventTimers();
        _weaponManager.EnableMaster();
        _localPlayer = ActorManager.Instance.LocalPlayer.AIAgent as AIPlayerBase;
        string displayName = Localization.Instance.GetText(_acOwner.ConfigData.name);
        _acOwner.SelfUIAgent.SetBotName(displayName, _acOwner.ConfigData.level, _acOwner.ConfigData.titleColor);
        _acOwner.SelfUIAgent.SetBotIcon(_acOwner.ConfigData.headIcon);

        _stateMech.SetNextState(AI_STATE.Born);

        _acOwner.SelfUIAgent.InitRoundIndicator();
        _indicator = _acOwner.SelfUIAgent.RoundIndicator;
        // The countdown's end is wired to BoomToDie; OnDie removes this handler again.
        _indicator.onFinished += TimeOverHandler;

        _curBehaviorState = BehaviorState.Stage1;
        // The tree stays off until the Provocation animation finishes.
        if (_curBt != null)
        {
            _curBt.DisableBehavior();
        }
    }

    public override void OnAniOver()
    {
        if (_stateMech.CurrentState == AI_STATE.Born)
        {
            _stateMech.SetNextState(AI_STATE.Provocation);
        }
        else if (_stateMech.CurrentState == AI_STATE.Provocation)
        {
            _acOwner.SetInvincible(false, 100);
            if (_btGroups.ContainsKey((int)BehaviorState.Stage1))
            {
                // Stage1 is 0, so this is the key that was just checked.
                _curBt = _btGroups[0];
                Assert.Be(_curBt != null, "the bot not have one ai behavior tree");
                Restart();
            }
        }
        else if (_stateMech.CurrentState == AI_STATE.Roar)
        {
            _isRoarAniEnd = true;
        }
    }

    protected override void Update()
    {
        base.Update();
        CheckChangeBehaviorTree();
    }

    protected override void OnTaskEnter(AI_STATE state)
    {
        if (state == AI_STATE.Born)
        {
            if (botSndEffect != null)
            {
                botSndEffect.PlaySpawnSound();
            }

            AniAgent.CrossFade("Base.Born");
        }
        else if (state == AI_STATE.Provocation)
        {
            AniAgent.CrossFade("Base.Provocation");
        }
        else if (state == AI_STATE.Roar)//aggressive roar
        {
            if (botSndEffect != null)
            {
                botSndEffect.playCreazySound();
            }
            AniAgent.CrossFade("Base.Roar");
        }

        base.OnTaskEnter(state);
    }

    private void MakeAllBotsDie()
    {
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.Challenge)
            return;

        TaskLevel.Instance.StopSpawnEnemy();

        List<Pawn> tmpAlivedAIPlayer = Pawn.AlivedPawns;
        while (tmpAlivedAIPlayer.Count > 0)
        {
            tmpAlivedAIPlayer[0].killSelf();
        }
    }

    /// <summary>
    /// Called every frame. Stage 3 is final, so nothing is checked once it is reached.
    /// </summary>
    private void CheckChangeBehaviorTree()
    {
        if (_curBehaviorState == BehaviorState.Stage3)
        {
            return;
        }

        switch (_curBehaviorState)
        {
            case BehaviorState.Stage1:
                if (AcOwner.HpPercent <= changeToStage2HpRate)
                {
                    ChangeBehaviorState(BehaviorState.Stage2);
                }
                break;
            case BehaviorState.Stage2:
                // While health is at or below the stage 3 rate and the roar hasn't finished, the
                // tree is kept off and Roar is requested again each frame. After OnAniOver reports
                // the end of the roar, the next frame switches to stage 3.
                if (AcOwner.HpPercent <= changeToStage3HpRate && !_isRoarAniEnd)
                {
                    _curBt.DisableBehavior();
                    _stateMech.SetNextState(AI_STATE.Roar);
                }
                else if (AcOwner.HpPercent <= changeToStage3HpRate && _isRoarAniEnd)
                {
                    _isInMoveToBoom = true;
                    ChangeBehaviorState(BehaviorState.Stage3);
                }
                break;
            default:
                break;
        }
    }

    private void ChangeBehaviorState(BehaviorState state)
    {
        if (state == _curBehaviorState)
        {
            return;
        }
        _curBehaviorState = state;
        OnChangeBehavior();
        // The old tree is switched off both on the component and in BehaviorManager before _curBt
        // points at the new stage's tree.
        _curBt.enabled = false;
        BehaviorManager.instance.DisableBehavior(_curBt);
        _curBt = _btGroups[(int)_curBehaviorState];
        if (state == BehaviorState.Stage3)
        {
            // The stage 3 tree needs a Route variable, which is filled with the scene object named
            // Route.
            SharedGameObject route = _curBt.GetVariable("Route") as SharedGameObject;
            route.Value = GameObject.Find("Route");
        }
        Restart();
    }

    public override void OnWayPointTrigger(WayPointTriggerType type, WayPoint point, params object[] options)
    {

        if (type == WayPointTriggerType.TimeTrigger)
        {
            // The waypoint may pass the countdown length as its first option, which must be a
            // boxed float. Without it the countdown is 15 seconds.
            if (options.Length > 0)
            {
                float secs = (float)options[0];
                OnStartTimmer(point, secs);
            }
            else
            {
                OnStartTimmer(point, 15.0f);
            }
        }

        if (type == WayPointTriggerType.MovePathEnd && _isInMoveToBoom)
        {
            BoomToDie();
        }

    }

    private void OnStartTimmer(WayPoint point, float secs)
    {
        _acOwner.SelfUIAgent.ShowRoundIndicator();
        _indicator.Begin(secs);
    }

    public override void OnDie(bool isSuicide = false)
    {
        base.OnDie(isSuicide);
        ShowBoomEffect();
        // The blast call does nothing here if BoomToDie already ran. The countdown is then
        // cancelled and unhooked so it cannot fire after death.
        _indicator.Cancel();
        _indicator.onFinished -= TimeOverHandler;
        _indicator = null;
        MakeAllBotsDie();
    }

    private void TimeOverHandler()
    {
        BoomToDie();
    }

    private void KillPlayer()
    {
        ActorManager.Instance.LocalPlayer.OnHit(_acOwner, 10000, _acOwner.cachedTr.position, Vector3.zero, BodyType.Chest);
    }
    private void BoomToDie()
    {
        if (_isBoomed)
        {
            return;
        }
        // ShowBoomEffect sets _isBoomed, so a later timer end or path end returns at the check
        // above.
        ShowBoomEffect();
        KillPlayer();
    }

    private void ShowBoomEffect()
    {
        if (_isBoomed)
        {
            return;
        }
        _isBoomed = true;
        // The boss object is hidden at once. The pooled explosion is spawned at its position and
        // returned to the pool after 1.5 seconds.
        gameObject.SetActive(false);
        GameObject eff = PoolUtils.Spawn(explodeEffectPrefab, this.cachedTr.position, Quaternion.identity, EPoolType.Effect);
        PoolUtils.Despawn(eff, 1.5f, EPoolType.Effect);
    }

    
}
