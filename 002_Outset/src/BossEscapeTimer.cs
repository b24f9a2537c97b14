/*
 * A low-HP trigger on a boss that makes it escape and can fire a level event.
 */
using UnityEngine;

public class BossEscapeTimer : HitPointLowEvent
{
    public int timerCount;
    public string titleText;
    public bool endGameWhenTimeOver;
    public bool victoryWhenTimeOver;
    public bool levelEvent;
    public int eventID;
    AIBoss_MrJ boss;

    protected override void Start()
    {
        base.Start();
        boss = this.GetComponent<AIBoss_MrJ>();
    }

    protected override void FixedUpdate()
    {
        // It acts only once hit points fall to lowHPRate of max or below, e.g. max 1000 at 0.3
        // acts from 300 down. With eventID 0 or less, _triggerCount never rises here, so Escape
        // runs on every physics step while this holds.
        if (_triggerCount > maxTriggerCount || lowHPRate <= 0 || _pawn == null || _pawn._hitPoint.Value > _pawn._hitPoint.Max * lowHPRate)
            return;

        base.FixedUpdate();
        if (eventID > 0)
        {
            TaskLevel.Instance.FireEvent(eventID);
            _triggerCount++;
        }
        boss.Escape();
    }
}
