/*
 * Watches other pawns in the Enemy group and succeeds, raising the agent's warning state, when a
 * visible one is dead or below 95% health and the config enables this reaction. The candidate list
 * is built once, in the first OnStart, from the pawns alive at that moment, excluding this pawn.
 * Each update tests distance, a horizontal view cone and a height rule for each candidate, and
 * keeps running when none qualifies.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Movement;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;
using Outset;

[TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}CanSeeObjectIcon.png")]
public class FoundAnyAbnormal : HConditional
{
    List<Pawn> bots;
    int botCount = 0;
    /// <summary>
    /// Guards the one-time list build, so pawns that appear later are never added.
    /// </summary>
    bool hasInitBotCount = false;
    bool hasTrigerWarning = false;

    bool usePhysics2D = false;
    public SharedFloat angleOffset2D;
    public SharedFloat fieldOfViewAngle = 90;
    public SharedVector3 offset;
    public SharedFloat viewDistance;
    public float heightDif = 5;
    bool flag = false;
    Pawn self;
    public override void OnStart()
    {
        self = transform.GetComponent<Pawn>();
        if (!hasInitBotCount)
        {
            bots = new List<Pawn>();
            for (var itr = Pawn.AlivedPawns.GetEnumerator(); itr.MoveNext();)
            {
                if (itr.Current.Equals(self))
                    continue;

                if (itr.Current.AIAgent._groupId == GROUP_ID.Enemy)
                {
                    bots.Add(itr.Current);
                }
            }
            hasInitBotCount = true;
        }

        // The reaction is enabled only when the character at index 0 of fHandleEvent is '1'.
        flag = _aiAgent._botAIConfig.fHandleEvent[0] == '1';
    }

    public override TaskStatus OnUpdate()
    {
        if (_aiAgent.WarningTriger)
            return TaskStatus.Success;

        for (int i = 0; i < bots.Count; i++)
        {
            Pawn bot = bots[i];
            if (bot == null)
                continue;
            Vector3 botPos = bot.transform.position;
            Vector3 pos = transform.position;
            float distance = Vector3.Distance(botPos, pos);
            Vector3 direction = botPos - pos;
            // The vertical components are zeroed so that the view angle compares only horizontal
            // directions.
            direction.y = 0;
            Vector3 selfDir = self.transform.forward;
            selfDir.y = 0;

            // This local variable shadows the field of the same name; the field, read as
            // this.flag, is the config switch.
            bool flag = true;
            float dif = Mathf.Abs(botPos.y - pos.y);
            // When heights differ by more than 5 units, only pawns below this one count. For
            // example, self at y=10 and a bot at y=2 passes, and the reverse fails.
            if (dif > 5)
            {
                flag = pos.y > botPos.y ? true : false;
            }


            float angle = Vector3.Angle(direction, selfDir);
            // The cone is halved: with the default 90 degrees, a pawn passes within 45 degrees
            // either side of forward.
            if (distance < viewDistance.Value && angle < fieldOfViewAngle.Value * 0.5f)
            {
                if (flag)
                {
                    if (!bot.IsAlived || bot.IsInLowHealth(0.95f))
                    {
                        if (this.flag)
                        {
                            Debug.Log(string.Format("{0} found {1} dead or injured!", self.name, bot.name));
                            hasTrigerWarning = true;
                            _aiAgent.WarningTriger = true;
                            return TaskStatus.Success;
                        }
                    }
                }
            }
        }
        return TaskStatus.Running;
    }

    public override void OnDrawGizmos()
    {
        MovementUtility.DrawLineOfSight(base.Owner.transform, offset.Value, fieldOfViewAngle.Value, angleOffset2D.Value, viewDistance.Value, usePhysics2D);
    }
}
