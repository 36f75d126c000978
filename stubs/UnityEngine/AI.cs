// Stand-in for Unity's NavMeshAgent: it walks its object straight to the destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 destination;
        bool stopped;

        public bool hasPath { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() => hasPath = false;

        public void Stop() => stopped = true;

        /// <summary>
        /// Ignores stopUpdates, which in Unity also stops position updates.
        /// </summary>
        public void Stop(bool stopUpdates) => stopped = true;

        void Update()
        {
            if (!hasPath || stopped) return;
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            if (transform.position == destination) hasPath = false;
        }
    }
}
