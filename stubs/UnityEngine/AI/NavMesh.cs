// Plain stand-in for Unity's navigation (UnityEngine.AI NavMeshAgent, NavMeshObstacle) and Unity.AI.Navigation's NavMeshSurface.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 target;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool pathPending => false;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        public Vector3 destination { get => hasPath ? target : transform.position; set => SetDestination(value); }

        public float remainingDistance
        {
            get
            {
                if (!hasPath) return 0f;
                Vector3 d = target - transform.position;
                return new Vector2(d.x, d.z).magnitude;
            }
        }

        /// <summary>
        /// Always accepts the target and later moves straight toward it on the XZ plane at full
        /// speed, unlike Unity, which plans a path over the baked mesh and can return false.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        void Update()
        {
            velocity = Vector3.zero;
            float left = remainingDistance;
            if (!hasPath || isStopped || left <= stoppingDistance || left <= 0f) return;
            Vector3 p = transform.position, dir = new Vector3(target.x - p.x, 0f, target.z - p.z) / left;
            float step = Mathf.Min(speed * Time.deltaTime, left);
            transform.position = p + dir * step;
            transform.rotation = Quaternion.LookRotation(dir);
            if (Time.deltaTime > 0f) velocity = dir * speed;
        }
    }

    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }

    public sealed class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Box;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 1f;
    }
}

namespace Unity.AI.Navigation
{
    public class NavMeshSurface : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Empty in this stub, while Unity bakes the mesh here.
        /// </summary>
        public void BuildNavMesh() { }
    }
}
