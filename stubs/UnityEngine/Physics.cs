// Part of the plain stand-in for the Unity engine API (not Unity itself): colliders as world boxes, raycasts,
// trigger messages, Rigidbody motion and NavMeshAgent movement.
using System;
using System.Collections.Generic;

namespace UnityEngine
{

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;
        /// <summary>World-space box: local center/size scaled by lossyScale, rotated, then its axis-aligned extent.</summary>
        public Bounds bounds
        {
            get
            {
                var t = transform; var s = t.lossyScale; var r = t.rotation;
                // Every collider shape, including spheres, capsules and meshes, becomes one
                // axis-aligned world box here. Unity tests the collider's real shape, so raycasts
                // and trigger overlaps here can hit near the corners of a box where Unity would
                // miss.
                var e = Vector3.Scale(LocalSize * 0.5f, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                var ax = r * Vector3.right; var ay = r * Vector3.up; var az = r * Vector3.forward;
                var we = new Vector3(Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
                                     Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
                                     Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
                return new Bounds(t.TransformPoint(LocalCenter), we * 2f);
            }
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center; public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center; internal override Vector3 LocalSize => size;
    }
    public class SphereCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f;
        internal override Vector3 LocalCenter => center; internal override Vector3 LocalSize => Vector3.one * (radius * 2f);
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f; public float height = 2f; public int direction = 1;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize
        {
            get { float d = radius * 2f, h = Math.Max(height, d); return direction == 0 ? new Vector3(h, d, d) : direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d); }
        }
    }
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        internal override Vector3 LocalCenter => sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero;
        internal override Vector3 LocalSize => sharedMesh != null ? sharedMesh.bounds.size : Vector3.one;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        /// <summary>A force on a body of mass 1 for one fixed step of 0.02 s.</summary>
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * 0.02f; }
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
        internal void Integrate(float dt)
        {
            if (isKinematic || dt <= 0f) return;
            velocity += Physics.gravity * dt;
            // The body moves through other colliders unchecked. Unity resolves collisions, so a
            // falling body would stop on the ground there but keeps falling here.
            transform.position += velocity * dt;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~4;

        static HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();
        internal static void ResetAll() { gravity = new Vector3(0, -9.81f, 0); s_contacts.Clear(); }

        static List<Collider> LiveColliders()
        {
            var l = new List<Collider>();
            foreach (var go in EngineLoop.s_objects)
            {
                if (go.m_destroyed || go.m_isAsset || !go.activeInHierarchy) continue;
                foreach (var c in go.m_comps) if (c is Collider col && col.enabled && !col.m_destroyed) l.Add(col);
            }
            return l;
        }

        internal static RaycastHit MakeHit(Collider c, Ray ray, float d)
        {
            var p = ray.GetPoint(d); var b = c.bounds; var n = Vector3.zero;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float lo = Math.Abs(p[i] - b.min[i]), hi = Math.Abs(p[i] - b.max[i]);
                if (lo < best) { best = lo; n = Vector3.zero; n[i] = -1; }
                if (hi < best) { best = hi; n = Vector3.zero; n[i] = 1; }
            }
            return new RaycastHit { collider = c, point = p, distance = d, normal = n };
        }

        static List<RaycastHit> RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in LiveColliders())
            {
                if ((layerMask & (1 << c.m_go.layer)) == 0) continue;
                var b = c.bounds; // as in Unity, a ray does not hit a collider it starts inside
                if (!b.Contains(ray.origin) && b.IntersectRay(ray, out var d) && d <= maxDistance) hits.Add(MakeHit(c, ray, d));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
        /// <summary>Nearest enabled collider box of an active scene object along the ray (triggers too).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.Count > 0 ? all[0] : default;
            return all.Count > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Linecast(start, end, out _, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(start, end - start), out hit, (end - start).magnitude, layerMask);
        /// <summary>One frame of physics: bodies, agents, then trigger messages.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var go in EngineLoop.s_objects.ToArray())
            {
                if (go.m_destroyed || go.m_isAsset || !go.activeInHierarchy) continue;
                foreach (var c in go.m_comps.ToArray())
                {
                    if (c is Rigidbody rb) rb.Integrate(dt);
                    else if (c is AI.NavMeshAgent ag) ag.Move(dt);
                }
            }
            Triggers();
        }

        static void Triggers()
        {
            var cols = LiveColliders();
            var boxes = new (Collider c, Bounds b)[cols.Count];
            for (int i = 0; i < cols.Count; i++) boxes[i] = (cols[i], cols[i].bounds);
            Array.Sort(boxes, (a, b) => a.b.min.x.CompareTo(b.b.min.x));
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                var (ci, bi) = boxes[i]; float maxX = bi.max.x;
                for (int j = i + 1; j < boxes.Length && boxes[j].b.min.x <= maxX; j++)
                {
                    var (cj, bj) = boxes[j];
                    // A pair counts as soon as either collider is a trigger, with no Rigidbody
                    // needed. Unity sends trigger messages only when at least one of the two
                    // objects has a Rigidbody.
                    if (!ci.isTrigger && !cj.isTrigger) continue;
                    if (ci.m_go == cj.m_go || !bi.Intersects(bj)) continue;
                    now.Add(ci.m_id < cj.m_id ? (ci, cj) : (cj, ci));
                }
            }
            var ordered = new List<(Collider, Collider)>(now);
            ordered.Sort((p, q) => p.Item1.m_id != q.Item1.m_id ? p.Item1.m_id.CompareTo(q.Item1.m_id) : p.Item2.m_id.CompareTo(q.Item2.m_id));
            foreach (var (a, b) in ordered)
            {
                string msg = s_contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(a, b, msg);
            }
            foreach (var (a, b) in s_contacts)
                if (!now.Contains((a, b)) && a && b && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) Send(a, b, "OnTriggerExit");
            s_contacts = now;
        }
        static void Send(Collider a, Collider b, string msg)
        {
            if (a.m_destroyed || b.m_destroyed) return;
            EngineLoop.SendToGameObject(a.m_go, msg, b);
            if (!a.m_destroyed && !b.m_destroyed) EngineLoop.SendToGameObject(b.m_go, msg, a);
        }
    }
}

namespace UnityEngine.AI
{

    /// <summary>Moves straight toward its destination on XZ at its speed; no real navmesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120f, stoppingDistance, radius = 0.5f;
        [NonSerialized] bool m_hasPath, m_stopped;
        [NonSerialized] Vector3 m_dest;

        public bool isOnNavMesh => enabled && m_go != null && m_go.activeInHierarchy && !m_go.m_isAsset;
        public bool isStopped { get => m_stopped; set { if (isOnNavMesh) m_stopped = value; } }
        public Vector3 destination { get => m_hasPath ? m_dest : transform.position; set => SetDestination(value); }
        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            m_dest = target; m_hasPath = true;
            return true;
        }
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;
        internal override void EngineMessage(string message) { if (message == "OnDisable") m_hasPath = false; }
        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

        internal void Move(float dt)
        {
            if (!isOnNavMesh || m_stopped || !m_hasPath || dt <= 0f) return;
            var t = transform;
            var d = Flat(m_dest - t.position);
            float dist = d.magnitude;
            if (dist <= Math.Max(stoppingDistance, 1e-4f)) return;
            // The agent jumps to full speed and follows a straight line, with no acceleration and
            // no path around obstacles. Unity's agent speeds up by its acceleration and follows a
            // navmesh path.
            float step = Math.Min(speed * dt, dist);
            var dir = d / dist;
            t.position += dir * step;
            t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(dir), angularSpeed * dt);
        }
    }
}
