// Stand-in for the engine's navigation (UnityEngine.AI): the agent keeps its destination, speed and stopped state but never moves; every position counts as on the NavMesh.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public bool hit { get; set; }
    }

    public class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // Always succeeds at the source position and ignores maxDistance and areaMask, whereas
            // Unity returns the nearest NavMesh point within maxDistance and gives false when
            // there is none.
            hit = new NavMeshHit { position = sourcePosition, hit = true };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private bool hasDestination;
        private Vector3 m_Destination;

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public Vector3 destination { get => m_Destination; set => SetDestination(value); }
        public float remainingDistance => hasDestination ? Vector3.Distance(transform.position, m_Destination) : 0f;
        public bool hasPath => hasDestination && remainingDistance > 0f;

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasDestination = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasDestination = false;
            velocity = Vector3.zero;
            return true;
        }
    }
}
