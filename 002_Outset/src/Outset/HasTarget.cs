/*
 * Succeeds only when the agent reports a target and that target is alive with its GameObject
 * active; every other case fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace Outset
{
    /// <summary> 
    /// 玩家是否有目标
    /// </summary> 
    [TaskCategory("HFire")]
    [TaskDescription("玩家是否有目标")]
    public class HasTarget : HConditional
    {
        public override TaskStatus OnUpdate()
        {
            if (_aiAgent.HasTarget())
            {
                // activeSelf reflects only this object's own flag, not whether a parent object is
                // inactive.
                if (_aiAgent._target.IsAlived && _aiAgent._target.gameObject.activeSelf)
                    return TaskStatus.Success;
                else
                    return TaskStatus.Failure;
            }
            return TaskStatus.Failure;
        }
    }
}
