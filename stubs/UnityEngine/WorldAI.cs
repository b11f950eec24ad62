// Stands in for UnityEngine.AI (NavMesh, NavMeshHit, NavMeshAgent). The walkable surface is the ground
// plane (y = 0) inside the square that the loaded scene file gives as "navmesh": [minX, minZ, maxX, maxZ]
// (EngineHost.SceneSettings); with no square everything is walkable. An agent walks straight toward its
// destination at its speed each frame, turns to face where it goes, and stops within stoppingDistance.
using System;
using Newtonsoft.Json.Linq;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        Vector3 m_Position;
        Vector3 m_Normal;
        float m_Distance;
        int m_Mask;
        bool m_Hit;

        public Vector3 position { get { return m_Position; } set { m_Position = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public int mask { get { return m_Mask; } set { m_Mask = value; } }
        public bool hit { get { return m_Hit; } set { m_Hit = value; } }
    }

    public static class NavMesh
    {

        // Unity's built-in areas: 0 Walkable, 1 Not Walkable, 2 Jump. The whole square is one area.
        public static int GetAreaFromName(string areaName)
        {
            switch (areaName)
            {
                case "Walkable": return 0;
                case "Not Walkable": return 1;
                case "Jump": return 2;
                default: return -1;
            }
        }

        // The nearest point of the square on the ground plane, if it lies within maxDistance
        // (measured on the ground plane). The area mask is not checked.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            Vector3 p = Clamp(sourcePosition);
            float dx = p.x - sourcePosition.x, dz = p.z - sourcePosition.z;
            float d = (float)Math.Sqrt(dx * dx + dz * dz);
            hit = new NavMeshHit();
            if (d > maxDistance)
            {
                hit.position = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                hit.distance = float.PositiveInfinity;
                return false;
            }
            hit.position = new Vector3(p.x, 0f, p.z);
            hit.normal = new Vector3(0f, 1f, 0f);
            hit.distance = d;
            hit.mask = 1;
            hit.hit = true;
            return true;
        }

        internal static bool Square(out float minX, out float minZ, out float maxX, out float maxZ)
        {
            minX = minZ = float.NegativeInfinity;
            maxX = maxZ = float.PositiveInfinity;
            JObject settings = EngineHost.SceneSettings;
            JArray box = settings == null ? null : settings["navmesh"] as JArray;
            if (box == null || box.Count < 4)
                return false;
            float a = (float)box[0], b = (float)box[1], c = (float)box[2], e = (float)box[3];
            minX = Math.Min(a, c);
            maxX = Math.Max(a, c);
            minZ = Math.Min(b, e);
            maxZ = Math.Max(b, e);
            return true;
        }

        // The point itself with x and z pulled inside the square; y is left as it is.
        internal static Vector3 Clamp(Vector3 p)
        {
            float minX, minZ, maxX, maxZ;
            if (!Square(out minX, out minZ, out maxX, out maxZ))
                return p;
            return new Vector3(Math.Max(minX, Math.Min(maxX, p.x)), p.y, Math.Max(minZ, Math.Min(maxZ, p.z)));
        }

        internal static bool Inside(Vector3 p)
        {
            float minX, minZ, maxX, maxZ;
            if (!Square(out minX, out minZ, out maxX, out maxZ))
                return true;
            return p.x >= minX && p.x <= maxX && p.z >= minZ && p.z <= maxZ;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        // The path is not copied by Instantiate.
        [NonSerialized] Vector3 m_Destination;
        [NonSerialized] bool m_HasPath;
        [NonSerialized] Vector3 m_Velocity;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = NavMesh.Clamp(target);
            m_HasPath = true;
            return true;
        }

        public void Move(Vector3 offset)
        {
            transform.position = NavMesh.Clamp(transform.position + offset);
        }

        static float Flat(Vector3 v)
        {
            return (float)Math.Sqrt(v.x * v.x + v.z * v.z);
        }

        private void Update()
        {
            if (!m_HasPath || isStopped || !updatePosition)
            {
                m_Velocity = Vector3.zero;
                return;
            }
            Vector3 pos = transform.position;
            Vector3 to = m_Destination - pos;
            to.y = 0f;
            float dist = Flat(to);
            if (dist <= stoppingDistance || dist < 1e-4f)
            {
                m_Velocity = Vector3.zero;
                return;
            }
            float step = speed * Time.deltaTime;
            float move = Math.Min(step, dist - stoppingDistance);
            if (move <= 0f)
            {
                m_Velocity = Vector3.zero;
                return;
            }
            Vector3 dir = to * (1f / dist);
            transform.position = NavMesh.Clamp(pos + dir * move);
            m_Velocity = Time.deltaTime > 0f ? dir * speed : Vector3.zero;
            if (updateRotation)
                transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}
