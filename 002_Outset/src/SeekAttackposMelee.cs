/*
 * Chooses what a melee agent attacks and where it stands to do so. OnStart rolls against the
 * configured atkLansChance to target either the local player or a living pawn whose iUnitype is 9.
 * OnUpdate releases any earlier reservation and takes a free melee point at the player's bunker.
 * It then rolls again and may swap that point for one on such a pawn, and reserves the result. The
 * two rolls are independent, so the point need not belong to the chosen target.
 */
using BehaviorDesigner.Runtime.Tasks;
using System;
using System.Collections.Generic;
using UnityEngine;

using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Outset;
using FrameWork;

public class SeekAttackposMelee : HAction
{
    protected MeleeAgent _meleeAI;

    [Tooltip("如果不只攻击玩家，配置搜寻敌人的Tag列表，如果为空，默认攻击玩家或者佣兵")]
    public string[] targetTags;

    [Tooltip("攻击佣兵的几率")]
    public float hitChance;

    private bool _isFindTarget;

    private float _startTime;

    [Tooltip("寻找敌人所用时间")]
    public float duraion = 3;

    public override void OnAwake()
    {
        base.OnAwake();
        _meleeAI = _aiAgent as MeleeAgent;
    }

    public override void OnStart()
    {
        base.OnStart();
        // The configured chance replaces whatever the node held, on every run.
        hitChance = _aiAgent.AcOwner.ConfigData.atkLansChance;
        float RollChance = UnityEngine.Random.Range(0, 1.0f);
        // A roll above hitChance targets the player. With hitChance 0.3, a roll of 0.7 picks the
        // player and a roll of 0.2 searches the pawns.
        if (RollChance > hitChance)
        {
            _aiAgent.SetTarget(ActorManager.Instance.LocalPlayer);
            _isFindTarget = true;
            _startTime = Time.time;
        }
        else
        {
            //返回的其它怪物
            List<Pawn> list = Pawn.AlivedPawns;
           AIPlayer tempAI = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer;
            // No target is set when the local player's agent is not an AIPlayer, or when pawns
            // exist but none of them is alive with iUnitype 9.
            if (tempAI != null)
            {
                if (list.Count != 0)
                {
                    // The loop does not stop at a match, so the last matching pawn in the list
                    // becomes the target.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i].IsAlived && list[i]._aiAgent.AcOwner.ConfigData.iUnitype == 9)
                        {
                            _aiAgent.SetTarget(list[i].AIAgent.AcOwner);
                            _isFindTarget = true;
                            _startTime = Time.time;
                        }
                    }
                }
                else
                {
                    _aiAgent.SetTarget(ActorManager.Instance.LocalPlayer);
                    _isFindTarget = true;
                    _startTime = Time.time;
                }
            }
        }

    }

    public override TaskStatus OnUpdate()
    {
        if (ActorManager.Instance.LocalPlayer == null)
        {
            return TaskStatus.Failure;
        }

        // Any point reserved on an earlier update is released before a new one is picked.
        _meleeAI.OnCancleWillOccupyBunker();

        if (_meleeAI != null && ActorManager.Instance.LocalPlayer._aiAgent.CurrentBunker != null)
        {
            MeleeAttackPoint meleeAckPoint = ActorManager.Instance.LocalPlayer._aiAgent.CurrentBunker.GetUnoccupiedMeleeAttackPoint(_meleeAI.gameObject);
            //出现随机值小于随机几率，才下一步去找佣兵的攻击点 超过时随机给出一个攻击点
            float RollChance = UnityEngine.Random.Range(0, 1.0f);
            // This test is inclusive, the opposite of the > test in OnStart.
            if (RollChance <= hitChance )
            {
                //有可能找到其它怪物，其他怪物目前只有佣兵
                List<Pawn> list = Pawn.AlivedPawns;
                if (list.Count != 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i].IsAlived && list[i]._aiAgent.AcOwner.ConfigData.iUnitype == 9)
                        {
                            // As in OnStart, the last matching pawn wins. A pawn with no
                            // MeleeAttackPoint child sets the point to null, and the update then
                            // fails.
                            meleeAckPoint = list[i].GetComponentInChildren<MeleeAttackPoint>();

                        }
                    }
                }
            }

            if (meleeAckPoint != null)
            {
                // The point is stored on the agent and reserved before Success is reported.
                // Otherwise the task fails, with the earlier reservation already released.
                _meleeAI.CurrMeleeAttackPoint = meleeAckPoint;
               
                _aiAgent.OnWillOccupyBunker(meleeAckPoint);

                return TaskStatus.Success;
            }
        }

        return TaskStatus.Failure;
    }
}
