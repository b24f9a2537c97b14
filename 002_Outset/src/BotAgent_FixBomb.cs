/*
 * Makes a bot walk its spawn route and start a countdown when a waypoint asks for one; if the
 * countdown finishes, the linked barrel is fired. OnBorn puts the route into the behavior tree and
 * hooks the round indicator. A waypoint trigger starts the timer, and OnDie cancels it and unhooks
 * the handler.
 */
using UnityEngine;
using Outset;
using BehaviorDesigner.Runtime;

public class BotAgent_FixBomb : BotAgent
{
    public BarrelController barrel;
    RoundIndicator _indicator;
    protected override void AttachEvent()
    {
        base.AttachEvent();
    }

    protected override void DetachEvent()
    {
        base.DetachEvent();
    }

    protected override void OnBorn()
    {
        base.OnBorn();
        Route tmpPath = spawnPos.path;
        // The route reaches the tree only through a WalkRoute shared variable; after setting it,
        // the tree is restarted.
        SharedGameObject waypoint =  _curBt.GetVariable("WalkRoute") as SharedGameObject;
        if (waypoint != null)
        {
            waypoint.Value = tmpPath.gameObject;
            BehaviorManager.instance.RestartBehavior(_curBt);
        }
        else
        {
            Log.W(string.Empty);
        }
        _acOwner.SelfUIAgent.InitRoundIndicator();
        _indicator = _acOwner.SelfUIAgent.RoundIndicator;
        _indicator.onFinished += TimeOverHandler;
    }

    public override void OnWayPointTrigger(WayPointTriggerType type, WayPoint point, params object[] options)
    {
        // The first option is the duration in seconds and must be a boxed float for the unboxing
        // cast to succeed; with no options the countdown lasts 15 s.
        if (type == WayPointTriggerType.StartTimmer)
        {
            if (options.Length > 0)
            {         
                float secs = (float)options[0];
                OnStartTimmer(point, secs); 
            }
            else
            {
                OnStartTimmer(point, 15);
            }
        }
    }

    private void OnStartTimmer(WayPoint point, float secs)
    {
        // Snaps to the waypoint's position and facing before showing the indicator, beeping and
        // starting the countdown.
        this.transform.position = point.GetPosition();
        this.transform.rotation = point.transform.rotation;
        _acOwner.SelfUIAgent.ShowRoundIndicator();
        botSndEffect.PlayBeepSound();
        _indicator.Begin(secs);
    }
    
    public override void OnDie(bool isSuicide = false)
    {
        base.OnDie(isSuicide);
        // Cancels the countdown before unhooking, so TimeOverHandler cannot fire for a dead bot.
        _indicator.Cancel();
        _indicator.onFinished -= TimeOverHandler;
        _indicator = null;
    }

    void TimeOverHandler()
    {
        // Owner, radius 100 and damage 10000 are written just before Fire, replacing whatever the
        // barrel held.
        barrel._acOwner = _acOwner;
        barrel._damageRadius = 100;
        barrel._damage = 10000;
        barrel.Fire();
    }



}
