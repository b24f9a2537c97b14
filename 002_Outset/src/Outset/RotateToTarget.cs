/*
 * Turns the agent about the vertical axis to face its current Target, stepping a fixed angle on
 * each update until it is within rotationEpsilon. The facing is fixed in OnStart from where the
 * target was at that moment, so later target movement is not followed. Without a target, OnUpdate
 * fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Outset
{
    [TaskCategory("HFire")]
    [TaskDescription("转向玩家，以节点上配置的速度maxLookAtRotationDelta 弧度")]
    public class RotateToTarget : HAction
    {
        private Quaternion rotation;

        private bool isRotating;
        [Tooltip("强制转向玩家")]
        public bool forceLocalPlayer = false;

        [Tooltip("转向的最小角度偏差")]
        public float rotationEpsilon = 0.1f;
        [Tooltip("转向速度")]
        public float maxLookAtRotationDelta = 20;

        public override void OnStart()
        {
            base.OnStart();
            isRotating = false;
            if (_aiAgent.Target != null)
            {
                Vector3 localPlayerPos = _aiAgent.Target.cachedTr.position - transform.position;
                // Zeroing y keeps the look direction level, so only yaw changes.
                localPlayerPos.y = 0;
                rotation = Quaternion.LookRotation(localPlayerPos);
                isRotating = true;
            }

            if (_aiAgent.IsExecutioner)
            {
                // For agents flagged IsExecutioner, TriggerResetAni is cleared when the turn
                // starts.
                _aiAgent.TriggerResetAni = false;
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (!isRotating)
            {
                return TaskStatus.Failure;
            }

            base.OnUpdate();

            //0.1比较合适 足够精准 也不会总停在那里
            float angle = Quaternion.Angle(transform.rotation, rotation);
            if (angle < rotationEpsilon)
            {
                return TaskStatus.Success;
            }

            // Turns at most maxLookAtRotationDelta degrees per update, not scaled by frame time.
            // With 20 and a 90° offset, the gap goes 70, 50, 30, 10, 0, and the sixth update
            // succeeds.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, this.rotation, maxLookAtRotationDelta);

            return TaskStatus.Running;
        }
    }
}
