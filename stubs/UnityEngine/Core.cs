// Part of the plain stand-in for the Unity engine API (not Unity itself): Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

    /// <summary>Base of everything the engine owns. A destroyed object compares equal to null.</summary>
    public class Object
    {
        static int s_nextId;
        [NonSerialized] internal int m_id = ++s_nextId;
        [NonSerialized] internal bool m_destroyed;
        string m_name = "";
        public virtual string name { get => m_name; set => m_name = value ?? ""; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => m_id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_destroyed;

        static bool IsNull(Object o) => o is null || o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        internal virtual Object CloneAsset() { var c = (Object)MemberwiseClone(); c.m_id = ++s_nextId; c.m_destroyed = false; return c; }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineLoop.QueueDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            var t = go.transform;
            while (t.m_parent != null) t = t.m_parent;
            t.m_go.m_dontDestroy = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, false, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_comps = new List<Component>();
        internal Transform m_tr;
        internal bool m_active = true, m_isAsset, m_dontDestroy, m_queued;
        string m_tag = "Untagged";
        public int layer;
        public string tag { get => m_tag; set => m_tag = value ?? "Untagged"; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform), true) { }
        internal GameObject(string name, Type transformType, bool register)
        {
            this.name = name;
            m_tr = (Transform)Activator.CreateInstance(transformType, true);
            m_tr.m_go = this;
            m_comps.Add(m_tr);
            m_isAsset = EngineLoop.CreatingAssets;
            if (!m_isAsset) EngineLoop.s_objects.Add(this);
            EngineLoop.QueueIfSuspended(this);
        }

        public GameObject gameObject => this;
        public Transform transform => m_tr;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (m_tr.m_parent == null || m_tr.m_parent.m_go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            EngineLoop.RefreshTree(this);
        }
        public bool CompareTag(string t) => m_tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) { Debug.LogError("Can't add a second Transform to " + name); return m_tr; }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_go = this;
            Cloner.FillSerializedDefaults(c);
            m_comps.Add(c);
            EngineLoop.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in m_comps) if (c is T t) return t; return default; }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(this, includeInactive, l, true); return l.Count > 0 ? l[0] : default; }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(this, includeInactive, l, false); return l.ToArray(); }
        static void Collect<T>(GameObject go, bool inactive, List<T> res, bool firstOnly, Type type = null)
        {
            if (!inactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_comps)
                if (type == null ? c is T : type.IsInstanceOfType(c)) { res.Add((T)(object)c); if (firstOnly) return; }
            foreach (var ch in go.m_tr.m_children) { Collect(ch.m_go, inactive, res, firstOnly, type); if (firstOnly && res.Count > 0) return; }
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in EngineLoop.s_objects)
            {
                if (go.m_destroyed || go.m_isAsset || go.name != parts[0] || (rooted && go.m_tr.m_parent != null)) continue;
                var t = go.m_tr;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
                if (t != null && t.m_go.activeInHierarchy) return t.m_go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in EngineLoop.s_objects)
                if (!go.m_destroyed && !go.m_isAsset && go.m_tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var go in EngineLoop.s_objects)
                if (!go.m_destroyed && !go.m_isAsset && go.m_tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_go;
        public GameObject gameObject => m_go;
        public Transform transform => m_go?.m_tr;
        public override string name { get => m_go != null ? m_go.name : base.name; set { if (m_go != null) m_go.name = value; else base.name = value; } }
        public string tag { get => m_go.tag; set => m_go.tag = value; }
        public bool CompareTag(string t) => m_go.CompareTag(t);
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        [NonSerialized] internal bool m_awoken, m_enableSent;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; if (m_go != null) EngineLoop.Refresh(this); }
        }
        internal bool EnabledField { get => m_enabled; set => m_enabled = value; }
        internal virtual void EngineMessage(string message) { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_started;
        internal override void EngineMessage(string message) => EngineLoop.SendMessageTo(this, message, null, false);

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => EngineLoop.CancelInvoke(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Vector3 m_lp;
        [NonSerialized] internal Quaternion m_lr = Quaternion.identity;
        [NonSerialized] internal Vector3 m_ls = Vector3.one;
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get => m_lp; set => m_lp = value; }
        public Quaternion localRotation { get => m_lr; set => m_lr = Quaternion.Normalize(value); }
        public Vector3 localScale { get => m_ls; set => m_ls = value; }
        public Vector3 localEulerAngles { get => m_lr.eulerAngles; set => m_lr = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => m_parent == null ? m_lp : m_parent.TransformPoint(m_lp);
            set => m_lp = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? m_lr : m_parent.rotation * m_lr;
            set => m_lr = Quaternion.Normalize(m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_parent == null ? m_ls : Vector3.Scale(m_parent.lossyScale, m_ls);
        public Vector3 forward => rotation * Vector3.forward;
        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public int childCount => m_children.Count;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            for (var t = p; t != null; t = t.m_parent) if (t == this) { Debug.LogError("Can't parent a transform to itself or its child"); return; }
            var wp = position; var wr = rotation; var ws = lossyScale;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                m_ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (p != null && p.m_go.m_isAsset && !m_go.m_isAsset) foreach (var g in Cloner.Tree(m_go)) g.m_isAsset = true;
            EngineLoop.RefreshTree(m_go);
        }
        static float Div(float a, float b) => Math.Abs(b) < 1e-9f ? a : a / b;

        public Transform GetChild(int index) => m_children[index];
        internal Transform FindChild(string n) { foreach (var c in m_children) if (c.m_go.name == n) return c; return null; }
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/')) { if (part.Length == 0) continue; t = t.FindChild(part); if (t == null) return null; }
            return t;
        }
        /// <summary>
        /// Iterates a copy of the child list taken when the loop starts, so children reparented or
        /// destroyed during a foreach are still visited. Unity's enumerator reads children by index
        /// live, so such changes there shift or skip children.
        /// </summary>
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        public Vector3 TransformPoint(Vector3 p)
        {
            var l = m_lp + m_lr * Vector3.Scale(m_ls, p);
            return m_parent == null ? l : m_parent.TransformPoint(l);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var l = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(m_lr) * (l - m_lp);
            return new Vector3(Div(v.x, m_ls.x), Div(v.y, m_ls.y), Div(v.z, m_ls.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 t, Space relativeTo) { if (relativeTo == Space.World) position += t; else position += TransformDirection(t); }
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);

        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(Vector3 euler, Space relativeTo)
        {
            var q = Quaternion.Euler(euler);
            if (relativeTo == Space.Self) localRotation = m_lr * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }

    // ---- coroutine yields ----
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_seconds; public WaitForSeconds(float seconds) { m_seconds = seconds; } }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal double m_resumeAt;
        internal int m_lastFrame = -1;
    }
}
