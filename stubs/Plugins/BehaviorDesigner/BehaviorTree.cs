// Stand-in for Behavior Designer's BehaviorTree component: holds the tree's variables by name, its group and whether it is enabled; the tasks themselves live in Unity assets and are not run.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
        readonly Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();

        public int Group { get; set; }

        // Running while enabled, Inactive once disabled (paused or not).
        public TaskStatus ExecutionStatus { get; private set; }

        // null when the tree has no variable of that name.
        public SharedVariable GetVariable(string name)
        {
            SharedVariable variable;
            variables.TryGetValue(name, out variable);
            return variable;
        }

        // What Unity's deserialisation of the tree asset does: puts a variable under its name.
        public void SetVariable(string name, SharedVariable item)
        {
            variables[name] = item;
        }

        public void EnableBehavior()
        {
            ExecutionStatus = TaskStatus.Running;
        }

        public void DisableBehavior()
        {
            DisableBehavior(false);
        }

        public void DisableBehavior(bool pause)
        {
            ExecutionStatus = TaskStatus.Inactive;
        }

        // As with Behavior Designer's defaults, the tree starts when enabled and stops when disabled.
        void OnEnable()
        {
            EnableBehavior();
        }

        void OnDisable()
        {
            DisableBehavior();
        }
    }
}
