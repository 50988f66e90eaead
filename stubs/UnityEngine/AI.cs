// Stand-in for the Unity engine's navigation (UnityEngine.AI): the walkable surface is the ground
// plane y = 0, and an agent walks a straight line to its destination. No path finding is rebuilt.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
        public bool hit { get; internal set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The nearest point on the ground plane; false when it is farther than maxDistance.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            float distance = Mathf.Abs(sourcePosition.y);
            hit = distance <= maxDistance
                ? new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z), hit = true }
                : default;
            return hit.hit;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 currentVelocity;
        Vector3 destination;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public float remainingDistance { get; private set; }
        public Vector3 velocity => isActiveAndEnabled ? currentVelocity : Vector3.zero;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            destination = new Vector3(target.x, 0f, target.z);
            hasPath = true;
            remainingDistance = Flat(destination - transform.position).magnitude;
            return true;
        }

        /// <summary>
        /// Walks at speed, turning at angularSpeed toward its way. It stops within
        /// stoppingDistance and keeps its path there; reaching the destination itself ends the path.
        /// </summary>
        internal override void EngineUpdate()
        {
            currentVelocity = Vector3.zero;
            Vector3 way = Flat(destination - transform.position);
            remainingDistance = way.magnitude;
            hasPath = hasPath && remainingDistance > 1e-4f;
            if (!hasPath || isStopped || remainingDistance <= stoppingDistance || Time.deltaTime <= 0f)
            {
                return;
            }
            float step = Mathf.Min(speed * Time.deltaTime, remainingDistance);
            transform.position = transform.position + way.normalized * step;
            remainingDistance -= step;
            hasPath = remainingDistance > 1e-4f;
            currentVelocity = way.normalized * (step / Time.deltaTime);
            float angle = Vector3.Angle(transform.forward, way);
            if (angularSpeed != 0f && angle > 0f)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(way, Vector3.up), angularSpeed * Time.deltaTime / angle);
            }
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);
    }
}
