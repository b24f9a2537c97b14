// Stand-in for Unity's NavMeshAgent: no navmesh; the agent walks straight to its destination at speed on the game clock.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasTarget;
        bool stopped;

        public float speed { get; set; } = 3.5f;

        // Unlike Unity, setting a destination also lifts an earlier Stop, since the game never calls Resume.
        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasTarget = true;
            stopped = false;
            return true;
        }

        public void Stop(bool stopUpdates) { stopped = true; }

        internal override void OnEngineUpdate()
        {
            if (!hasTarget || stopped) return;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }
}
