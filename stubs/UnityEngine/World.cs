// Stands in for the parts of the engine that run by themselves each frame outside any script:
// physics queries and trigger messages (Physics, LayerMask, Collider, SphereCollider, BoxCollider,
// CapsuleCollider), particle timers, and native answers sent back to the game on the main thread.
// That work is done by a hidden DontDestroyOnLoad object ("__World") whose Update the player loop
// dispatches like any script; it is made again on first need after EngineHost.Reset.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    internal sealed class WorldRunner : MonoBehaviour
    {
        static WorldRunner runner;
        static float clock;

        struct Posted
        {
            public float due;
            public Action action;
        }

        static readonly List<Posted> posted = new List<Posted>();
        static readonly HashSet<long> touching = new HashSet<long>();

        internal static void Ensure()
        {
            if (runner != null)
                return;
            if (!ReferenceEquals(runner, null))
            {
                // The old runner was destroyed (EngineHost.Reset): answers queued for the old run
                // are dropped along with it.
                foreach (Posted p in posted)
                    Networking.UnityWebRequest.DecrementPending();
                posted.Clear();
                touching.Clear();
            }
            GameObject go = new GameObject("__World");
            go.hideFlags = HideFlags.HideAndDontSave;
            runner = go.AddComponent<WorldRunner>();
            DontDestroyOnLoad(go);
        }

        // Runs action on the main thread in the first frame that comes delay seconds (unscaled game
        // time) from now, at the earliest the next frame. It counts as a pending request until it
        // has run, so the host keeps running frames until the answer is delivered.
        internal static void Post(float delay, Action action)
        {
            Ensure();
            Interlocked.Increment(ref EngineHost.PendingRequests);
            posted.Add(new Posted { due = clock + Math.Max(0f, delay), action = action });
        }

        private void Update()
        {
            if (runner != this)
                return;
            clock += Time.unscaledDeltaTime;
            Particles();
            Triggers();
            Deliver();
        }

        static void Deliver()
        {
            if (posted.Count == 0)
                return;
            List<Posted> due = new List<Posted>();
            for (int i = 0; i < posted.Count; i++)
            {
                if (posted[i].due <= clock)
                {
                    due.Add(posted[i]);
                    posted.RemoveAt(i);
                    i--;
                }
            }
            foreach (Posted p in due)
            {
                try
                {
                    p.action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    Networking.UnityWebRequest.DecrementPending();
                }
            }
        }

        static void Particles()
        {
            foreach (ParticleSystem p in FindObjectsOfType<ParticleSystem>(true))
                p.Tick(Time.deltaTime);
        }

        // OnTriggerEnter, to both objects, once when a pair with at least one trigger starts to overlap.
        static void Triggers()
        {
            // Unlike Unity, only OnTriggerEnter is sent, never OnTriggerStay or OnTriggerExit. A
            // pair also reports without either object having a Rigidbody, which Unity requires for
            // trigger messages.
            List<Collider> live = new List<Collider>();
            foreach (Collider c in FindObjectsOfType<Collider>())
            {
                if (c.enabled && IsLive(c))
                    live.Add(c);
            }
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger)
                        continue;
                    if (a.gameObject == b.gameObject)
                        continue;
                    if (!Collider.Overlap(a, b))
                        continue;
                    long x = (uint)a.GetInstanceID(), y = (uint)b.GetInstanceID();
                    long key = x < y ? (x << 32) | y : (y << 32) | x;
                    now.Add(key);
                    if (!touching.Contains(key))
                        entered.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            foreach (KeyValuePair<Collider, Collider> pair in entered)
            {
                if (IsLive(pair.Key) && IsLive(pair.Value))
                    pair.Key.gameObject.SendMessage("OnTriggerEnter", pair.Value, SendMessageOptions.DontRequireReceiver);
                if (IsLive(pair.Key) && IsLive(pair.Value))
                    pair.Value.gameObject.SendMessage("OnTriggerEnter", pair.Key, SendMessageOptions.DontRequireReceiver);
            }
        }

        // A component counts when it is on an object that is active in the running world.
        internal static bool IsLive(Component c)
        {
            if (c == null)
                return false;
            GameObject go = c.gameObject;
            return go != null && go.activeInHierarchy;
        }
    }

    internal static class WorldAssets
    {
        internal static AudioClip MakeAudioClip(string name)
        {
            return AudioClip.Create(name, 44100, 1, 44100, false);
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the project's own.
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "pick", "attack", "Player", "Enemy", "Soldier", "Res", "Ground", "",
        };

        int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mask = intVal;
            return m;
        }

        /// <summary>
        /// Names come from the fixed table above, not from the project's tag and layer settings
        /// that Unity reads. A name missing from the table gives -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == layerName)
                    return i;
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names.Length ? names[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            if (layerNames == null)
                return 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1)
                    m |= 1 << layer;
            }
            return m;
        }
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide,
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        // Every enabled collider on an active object in a layer of layerMask that touches the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || !WorldRunner.IsLive(c))
                    continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                // Only Ignore drops triggers, so UseGlobal acts like Collide. In Unity, UseGlobal
                // follows the Physics.queriesHitTriggers setting.
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                    continue;
                Vector3 p = c.ClosestPointTo(position);
                if (Sq(p - position) <= radius * radius)
                    hits.Add(c);
            }
            return hits.ToArray();
        }

        internal static float Sq(Vector3 v)
        {
            return v.x * v.x + v.y * v.y + v.z * v.z;
        }
    }

    // Shapes are placed by the object's world position and the product of the local scales up the
    // hierarchy; rotation is ignored (boxes are axis-aligned, capsules keep their local axis).
    public class Collider : Component
    {
        bool _enabled = true;
        bool _isTrigger;

        public Collider()
        {
            WorldRunner.Ensure();
        }

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public bool isTrigger
        {
            get { return _isTrigger; }
            set { _isTrigger = value; }
        }

        internal static Vector3 Scale(Transform t)
        {
            Vector3 s = new Vector3(1f, 1f, 1f);
            for (; t != null; t = t.parent)
            {
                Vector3 l = t.localScale;
                s = new Vector3(s.x * l.x, s.y * l.y, s.z * l.z);
            }
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }

        internal static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        // The point of the shape nearest to p; round shapes (sphere, capsule) by their Core segment and radius.
        internal virtual Vector3 ClosestPointTo(Vector3 p)
        {
            Vector3 s0, s1;
            float r;
            Core(out s0, out s1, out r);
            Vector3 c = ClosestOnSegment(s0, s1, p);
            Vector3 d = p - c;
            float len = (float)Math.Sqrt(Physics.Sq(d));
            if (len <= r)
                return p;
            return c + d * (r / len);
        }

        internal virtual void Extent(out Vector3 lo, out Vector3 hi)
        {
            Vector3 s0, s1;
            float r;
            Core(out s0, out s1, out r);
            lo = new Vector3(Math.Min(s0.x, s1.x) - r, Math.Min(s0.y, s1.y) - r, Math.Min(s0.z, s1.z) - r);
            hi = new Vector3(Math.Max(s0.x, s1.x) + r, Math.Max(s0.y, s1.y) + r, Math.Max(s0.z, s1.z) + r);
        }

        internal static bool Overlap(Collider a, Collider b)
        {
            if (a is BoxCollider && b is BoxCollider)
            {
                Vector3 alo, ahi, blo, bhi;
                a.Extent(out alo, out ahi);
                b.Extent(out blo, out bhi);
                return alo.x <= bhi.x && ahi.x >= blo.x && alo.y <= bhi.y && ahi.y >= blo.y && alo.z <= bhi.z && ahi.z >= blo.z;
            }
            if (a is BoxCollider)
            {
                Collider t = a;
                a = b;
                b = t;
            }
            // a is round (sphere or capsule): its core segment and radius against b.
            Vector3 s0, s1;
            float r;
            a.Core(out s0, out s1, out r);
            Vector3 p = (s0 + s1) * 0.5f;
            Vector3 q = p;
            for (int i = 0; i < 4; i++)
            {
                q = b.ClosestPointTo(p);
                p = ClosestOnSegment(s0, s1, q);
            }
            q = b.ClosestPointTo(p);
            return Physics.Sq(q - p) <= r * r;
        }

        internal virtual void Core(out Vector3 s0, out Vector3 s1, out float r)
        {
            s0 = s1 = transform.position;
            r = 0f;
        }

        internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len = Physics.Sq(ab);
            if (len < 1e-9f)
                return a;
            Vector3 ap = p - a;
            float t = (ap.x * ab.x + ap.y * ab.y + ap.z * ab.z) / len;
            t = Math.Max(0f, Math.Min(1f, t));
            return a + ab * t;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void Core(out Vector3 s0, out Vector3 s1, out float r)
        {
            Vector3 s = Scale(transform);
            s0 = s1 = transform.position + Mul(center, s);
            r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override void Extent(out Vector3 lo, out Vector3 hi)
        {
            Vector3 s = Scale(transform);
            Vector3 c = transform.position + Mul(center, s);
            Vector3 half = Mul(size, s) * 0.5f;
            lo = c - half;
            hi = c + half;
        }

        internal override Vector3 ClosestPointTo(Vector3 p)
        {
            Vector3 lo, hi;
            Extent(out lo, out hi);
            return new Vector3(Math.Max(lo.x, Math.Min(hi.x, p.x)), Math.Max(lo.y, Math.Min(hi.y, p.y)), Math.Max(lo.z, Math.Min(hi.z, p.z)));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        // 0 = X, 1 = Y, 2 = Z.
        public int direction { get; set; } = 1;

        internal override void Core(out Vector3 s0, out Vector3 s1, out float r)
        {
            Vector3 s = Scale(transform);
            Vector3 c = transform.position + Mul(center, s);
            float along = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            float across = direction == 0 ? Math.Max(s.y, s.z) : direction == 2 ? Math.Max(s.x, s.y) : Math.Max(s.x, s.z);
            r = radius * across;
            float half = Math.Max(0f, height * along * 0.5f - r);
            Vector3 axis = direction == 0 ? new Vector3(half, 0f, 0f) : direction == 2 ? new Vector3(0f, 0f, half) : new Vector3(0f, half, 0f);
            s0 = c - axis;
            s1 = c + axis;
        }
    }
}
