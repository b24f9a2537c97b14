/*
 * Boss agent that fights with up to three behavior trees and moves to the next one as its health
 * drops. OnBorn sets a minimum hit-point value of 1 and shows the boss panel. OnHit passes the
 * damage to the base handler, then checks health to decide whether to advance. ChangeToAI swaps
 * the active tree, and Restart then runs it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using Outset;

public class AIBoss_Eye : BotAgent
{
    /// <summary>
    /// Index of the active tree in _btGroups: 0 at start, 1 below 15% health, and 2 once hit points
    /// are under 2. It only ever moves forward.
    /// </summary>
    private int _stepAI;
    public float changEffectDelay = 2;
    /// <summary>
    /// Set on the first hit that checkThisDamageWillBeDie reports as lethal, so only that one hit
    /// is sent with needLockBlood true.
    /// </summary>
    public bool hasSetInvincibale = false;
    #region UnityMessage----------------------------------------------------------
    public AIBoss_Eye()
        : base()
    {
    }

    protected override void Awake()
    {
        this._groupId = Outset.GROUP_ID.Enemy;
        base.Awake();
    }

    protected override void OnBorn()
    {
        base.OnBorn();
        _acOwner._hitPoint.SetMinValue(1);
        _acOwner.SelfUIAgent.ShowPanel();
    }

    #endregion
    #region InternalMethod------------------------------------------------------------
    protected override void InitEventTimers()
    {
        //Set Bot Timers
        base.InitEventTimers();
        if (_botAIConfig != null)
        { 
            _evtTimers[14].Enable(true);
        }
    }
    #endregion
    #region CustomMethod------------------------------------------------------------
    public override void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, Outset.BodyType type = Outset.BodyType.None, GameObject hitPart = null, bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0, bool needLockBlood = false)
    {
        // Once _stepAI reaches 2, hits are not forwarded to the base handler at all.
        if (_stepAI < 2)
        {
            if (checkThisDamageWillBeDie(damage) && !hasSetInvincibale)
            {
                hasSetInvincibale = true;
                base.OnHit(attack, damage, hitPoint, hitDir, type, hitPart, isCrit, StrikeType.None, 0, true);
            }
            else
            {
                base.OnHit(attack, damage, hitPoint, hitDir, type, hitPart, isCrit, StrikeType.None, 0);
            }
            // Step 1 also needs the boss to be standing still. With 1000 max hit points, it
            // triggers on the first such hit that leaves fewer than 150.
            if (_acOwner.IsAlived && _stepAI == 0 && _acOwner._hitPoint.PercentsValue < 0.15f && !isMoving())
            {
                _stepAI = 1;
                ChangeToAI(_stepAI);
                // If the second tree defines AttackPos, it is pointed at the scene object named
                // BossBornPoint.
                SharedGameObject gameObject = _curBt.GetVariable("AttackPos") as SharedGameObject;
                if (gameObject != null)
                {
                    gameObject.Value = GameObject.Find("BossBornPoint");
                }
                Restart();
            }
            if (_acOwner.IsAlived && _stepAI == 1 && _acOwner._hitPoint.Value < 2)
            {
                _stepAI = 2;
                ChangeToAI(_stepAI);
                Restart();
            }
        }
    }
    protected void ChangeToAI(int idx)
    {
        // The old tree is disabled before _curBt is replaced, so it stops running; callers then
        // call Restart.
        _curBt.DisableBehavior();
        _curBt = _btGroups[idx];
    }
    #endregion
}
