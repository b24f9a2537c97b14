/*
 * Puts the agent into the Idle state for a random time and then succeeds. OnStart draws the
 * duration between minDuration and maxDuration and records the start time. OnUpdate keeps running
 * until that much time has passed.
 */
using System;

using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace Outset
{
    [TaskCategory("HFire")]
    [TaskDescription("随机一个时间进入Idle状态 随机范围由节点上配置的minDuration和maxDuration决定")]
    public class RandomIdle : HAction
    {
        private float actualDuration;
        protected float startTime;

        [Tooltip("最小Idle时间")] 
        public float minDuration = 1.0f;

        [Tooltip("最大Idle时间")]
        public float maxDuration = 3.0f;

        public override void OnStart()
        {
            base.OnStart();
            this.startTime = UnityEngine.Time.time;
            // With the defaults 1 and 3, a draw of 2.4 makes the first update at least 2.4 s after
            // the start return Success.
            this.actualDuration = UnityEngine.Random.Range(this.minDuration, this.maxDuration);

            _aiAgent.StateMech.SetNextState(AI_STATE.Idle,false);
        }

        public override TaskStatus OnUpdate()
        {
            if (UnityEngine.Time.time - this.startTime >= this.actualDuration)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }
    }
}
