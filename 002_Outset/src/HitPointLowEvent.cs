/*
 * Level trigger placed on a pawn's object that broadcasts HitPointLowEvent while its hit points
 * are at or below lowHPRate of the maximum, up to maxTriggerCount times.
 */
using UnityEngine;

/// <summary>
/// 关卡内事件
///     添加到具体关卡事件组件下
/// </summary>
public class HitPointLowEvent : LevelEventTrigger
{
    /// <summary>
    /// 血量低于百分比
    /// </summary>
    public float lowHPRate = 0.5f;

    public int maxTriggerCount = 1;

    protected Pawn _pawn;
    protected int _triggerCount = 1;

    protected override void Start()
    {
        base.Start();

        _pawn = GetComponent<Pawn>();
        _triggerCount = 1;
    }

    protected virtual void FixedUpdate()
    {
        // For example, with Max 200 and rate 0.5, it fires while Value is 100 or less; starting
        // the count at 1 allows exactly maxTriggerCount sends.
        if (_triggerCount > maxTriggerCount || lowHPRate <= 0 || _pawn == null || _pawn._hitPoint.Value > _pawn._hitPoint.Max * lowHPRate)
            return;

        _triggerCount++;

        EventDispatcher.SendEvent("HitPointLowEvent");
    }
}
