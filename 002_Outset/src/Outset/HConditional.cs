/*
 * Base for the HFire conditions: on awake it finds the AIBehaviorAgent on this object or its
 * children and stores it in _aiAgent for subclasses. The default update simply succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace Outset
{
    public class HConditional : Conditional
    {
        public string _name; 
        protected AIBehaviorAgent _aiAgent;
        public override void OnAwake()
        {
            _aiAgent = transform.GetComponentInChildren<AIBehaviorAgent>();
        }

        public override void OnStart()
        {
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public override void OnEnd()
        {
        }
    }
}
