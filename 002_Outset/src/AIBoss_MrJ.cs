/*
 * Boss agent with a default behavior tree and an escape tree. OnBorn reads the escape point and
 * escape path names from the boss's database row and finds those scene objects. Escape swaps to
 * the escape tree and hands it both objects. When a move path ends while escaping, the boss's
 * escape is reported to TaskManager. The boss's death kills every other bot outside Challenge
 * mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIBoss_MrJ : BotAgent
{
    public enum BehaviorTreeGroup
    {
        Default = 0,
        Escape = 1,
    }

    protected BehaviorTreeGroup _currentGroupType;
    private GameObject _escapeWayPoint;
    private GameObject _escapePath;

    protected override void OnBorn()
    {
        base.OnBorn();

        Outset.BotBase _currentBotBase = Outset.DAO<Outset.BotBase>.GetById(_acOwner.ConfigData.dbid);

        // szActionAttackPos names the escape point here. A missing object is only logged and
        // leaves the field null.
        _escapeWayPoint = GameObject.Find(_currentBotBase.szActionAttackPos);
        if (_escapeWayPoint == null)
        {
            Debug.LogError(string.Format("没有配置逃跑 de point : {0}", _currentBotBase.szActionAttackPos));
        }
        _escapePath = GameObject.Find(_currentBotBase.szRoute);
        if (_escapePath == null)
        {
            Debug.LogError(string.Format("没有配置逃跑 de path : {0}", _currentBotBase.szRoute));
        }

        _currentGroupType = BehaviorTreeGroup.Default;
    }

    public override void OnWayPointTrigger(WayPointTriggerType type, WayPoint point, params object[] options)
    {

        if (type == WayPointTriggerType.MovePathEnd)
        {
            // The as cast gives null when the waypoint isn't an AIAttackPosition. OnMoveEnd runs
            // on every path end, whether or not the boss is escaping.
            OnMoveEnd(point as AIAttackPosition);
            if (_currentGroupType == BehaviorTreeGroup.Escape)
            {
                TaskEventData data = new TaskEventData();
                data.victim = AcOwner;
                TaskManager.Instance.OnBossEscape(data);
            }
        }
    }

    public void Escape()
    {
        if (_currentGroupType == BehaviorTreeGroup.Escape)
        {
            return;
        }
        if (!_acOwner.IsAlived)
        {
            return;
        }

        OnChangeBehavior();

        _curBt.DisableBehavior();

        // The group is set to Escape before the tree is checked, so even when no escape tree
        // exists, later calls return at the first check.
        _currentGroupType = BehaviorTreeGroup.Escape;

        // The key is checked before index 1 is read, so a missing escape tree is logged.
        if (_btGroups.ContainsKey((int)BehaviorTreeGroup.Escape) && null != _btGroups[(int)BehaviorTreeGroup.Escape])
        {
            _curBt = _btGroups[1];
            BehaviorDesigner.Runtime.BehaviorManager.instance.RestartBehavior(_curBt);
            _curBt.enabled = true;
            BehaviorDesigner.Runtime.SharedGameObject target = _curBt.GetVariable("EscapePosition") as BehaviorDesigner.Runtime.SharedGameObject;
            if (target != null)
            {
                target.SetValue(_escapeWayPoint);
            }

            BehaviorDesigner.Runtime.SharedGameObject wayPoint = _curBt.GetVariable("EscapePath") as BehaviorDesigner.Runtime.SharedGameObject;
            if (wayPoint != null)
            {
                wayPoint.SetValue(_escapePath);
                // _isEnterMoveStart is set only when the tree has an EscapePath variable.
                _isEnterMoveStart = true;
            }
        }
        else
        {
            Debug.LogError("没有配置逃跑的AI树!");
        }
    }

    public override void OnDie(bool isSuicide = false)
    {
        base.OnDie(isSuicide);
        MakeAllBotsDie();
    }

    private void MakeAllBotsDie()
    {
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.Challenge)
            return;

        TaskLevel.Instance.StopSpawnEnemy();

        List<Pawn> tmpAlivedAIPlayer = Pawn.AlivedPawns;
        // Each killSelf must remove its pawn from Pawn.AlivedPawns, because the loop always takes
        // index 0 and ends only on an empty list.
        while (tmpAlivedAIPlayer.Count > 0)
        {
            tmpAlivedAIPlayer[0].killSelf();
        }
    }
}
