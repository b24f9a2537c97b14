/*
 * Picks a random attack position for the worm boss from the first attack-position set on its spawn
 * point, reserves it and targets the local player. OnUpdate releases the previous reservation.
 * SelectAttackPos then draws an index whose position differs from the current point where it can.
 * A position already marked WillBeUsed makes that update fail.
 */
using BehaviorDesigner.Runtime.Tasks;
using System;
using UnityEngine;

using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Outset;
using FrameWork;

public class SeekAttackposWormBoss : HAction
{
    protected AIBoss_Worm bossAI;

    public override void OnAwake()
    {
        base.OnAwake();
        bossAI = _aiAgent as AIBoss_Worm;
    }

    public override TaskStatus OnUpdate()
    {

        if (ActorManager.Instance.LocalPlayer == null)
        {
            return TaskStatus.Failure;
        }

        // The reservation is released before selection, but CurrBossAttackPoint still holds the
        // old point, and SelectAttackPos uses it to avoid picking the same spot.
        bossAI.OnCancleWillOccupyBunker();

        if (bossAI != null && ActorManager.Instance.LocalPlayer._aiAgent.CurrentBunker != null)
        {
            AIAttackPosition attackPos = SelectAttackPos();
            if (attackPos != null)
            {
                bossAI.CurrBossAttackPoint = attackPos;
                bossAI.OnWillOccupyBunker(attackPos);

                bossAI.SetTarget(ActorManager.Instance.LocalPlayer);
                return TaskStatus.Success;
            }
        }

        return TaskStatus.Failure;
    }

    private AIAttackPosition SelectAttackPos()
    {
        AIAttackPosition currAttackPoint = bossAI.CurrBossAttackPoint;

        AIAttackPosition foundAIAttackPosition = null;

        if (foundAIAttackPosition == null)
        {
            // Only set index 0 is searched. An empty set list, or an empty first set, yields null.
            if (bossAI.spawnPos.attackPositionSets.Length > 0 && bossAI.spawnPos.attackPositionSets[0].attackPositions.Length > 0)
            {
                GameObject[] attackPositionObjs = bossAI.spawnPos.attackPositionSets[0].attackPositions;

                // 进随机，不会一直在一个点不动
                int randomValue = UnityEngine.Random.Range(0, attackPositionObjs.Length);

                if (currAttackPoint != null)
                {
                    // With more than one entry, the index is drawn again until its position
                    // differs from the current point's; Vector3 == is Unity's near-equality test.
                    // With 4 positions and the current one at index 2, any draw landing on index 2
                    // is rejected.
                    while (attackPositionObjs.Length > 1 && attackPositionObjs[randomValue].GetComponent<AIAttackPosition>().GetPosition() == currAttackPoint.GetPosition())
                    {
                        randomValue = UnityEngine.Random.Range(0, attackPositionObjs.Length);
                    }
                }
                else
                {
                    randomValue = UnityEngine.Random.Range(0, attackPositionObjs.Length);
                }

                // A reserved position is not swapped for another draw; null is returned instead.
                if (!attackPositionObjs[randomValue].GetComponent<AIAttackPosition>().WillBeUsed)
                {
                    foundAIAttackPosition = attackPositionObjs[randomValue].GetComponent<AIAttackPosition>();
                }
            }
        }

        return foundAIAttackPosition;
    }
}
