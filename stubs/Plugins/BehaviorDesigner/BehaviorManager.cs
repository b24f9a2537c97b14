// Stand-in for Behavior Designer's BehaviorManager: the scene object that restarts and disables trees; made on first use.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorManager : MonoBehaviour
    {
        static BehaviorManager current;

        public static BehaviorManager instance
        {
            get
            {
                if (current == null) current = new GameObject("Behavior Manager").AddComponent<BehaviorManager>();
                return current;
            }
        }

        // Starts the tree again from its root.
        public void RestartBehavior(BehaviorTree behavior)
        {
            behavior.DisableBehavior();
            behavior.EnableBehavior();
        }

        public void DisableBehavior(BehaviorTree behavior)
        {
            behavior.DisableBehavior();
        }
    }
}
