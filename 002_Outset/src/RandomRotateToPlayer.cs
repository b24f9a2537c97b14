/*
 * Picks one transform at random from _playerTransformList and turns the agent, step by step, to
 * match that transform's rotation. OnStart picks the target. When the list is empty, OnStart marks
 * the task complete, so the first update succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

/// <summary>
/// 随机一个Rotate方向
/// </summary>
[TaskCategory("HFire")]
[TaskDescription("在多个TargetRecttransform中随机一个，转向它")]
public class RandomRotateToPlayer : HAction
{
    [Tooltip("转向速度")]
    public float step = 20;
    [Tooltip("转向的最小角度偏差")]
    public float rotationEpsilon = 0.5f;

    Transform _toTarget;
    bool _isCompleted;

    private List<Transform> _playerTransformList = new List<Transform>();

    public override void OnStart()
    {
        if (_playerTransformList.Count != 0)
        {
            // The integer Range excludes its upper bound, so the index always falls inside the
            // list.
            int randomIndex = UnityEngine.Random.Range(0, _playerTransformList.Count);
            _toTarget = _playerTransformList[randomIndex];
            _isCompleted = false;
        }
        else
        {
            _isCompleted = true;
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (_isCompleted)
        {
            return TaskStatus.Success;
        }

        // Turns toward the target's own rotation, not toward its position.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, _toTarget.rotation, step);

        // Reaching the threshold still returns Running on this frame; Success comes on the next
        // update.
        if (Quaternion.Angle(transform.rotation, _toTarget.rotation) < rotationEpsilon)
        {
            _isCompleted = true;
        }

        return TaskStatus.Running;
    }

}
