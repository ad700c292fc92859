// Part of the plain stand-in for the Unity engine API (not Unity itself): the frame loop the host drives
// (EngineLoop), script messages, Invoke/coroutines, Destroy, Instantiate copying, scenes and Resources.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Host side: runs frames the way Unity's player loop would.</summary>
    public static class EngineLoop
    {
        /// <summary>While true, new GameObjects are asset/prefab templates (never awake, never found).</summary>
        public static bool CreatingAssets { get; set; }

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<GameObject> s_pending = new List<GameObject>();
        static int s_suspend;
        static bool s_inFrame;
        static readonly List<(Object obj, double due)> s_destroys = new List<(Object, double)>();
        class InvokeEntry { public MonoBehaviour target; public string method; public double due; public float rate; public long seq; }
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static long s_invokeSeq;
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static string s_pendingScene;
        internal static bool InFrame => s_inFrame;

        // ---------------- frame ----------------
        public static void Step(float dt)
        {
            s_inFrame = true;
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();
                var list = s_behaviours.ToArray();
                foreach (var b in list)
                    if (!b.m_started && b.m_enableSent && !b.m_destroyed)
                    {
                        b.m_started = true;
                        SendMessageTo(b, "Start", null, false);
                    }
                foreach (var b in list)
                    if (b.m_started && b.m_enableSent && !b.m_destroyed) SendMessageTo(b, "Update", null, false);
                RunInvokes();
                RunCoroutines();
                // Physics.Simulate runs once per frame with that frame's delta in this stub. Unity
                // instead steps physics on its fixed timestep, which can run zero or several times
                // within one rendered frame.
                Physics.Simulate(Time.deltaTime);
                if (Input.GetMouseButtonDown(0)) MouseDown();
                foreach (var b in s_behaviours.ToArray())
                    if (b.m_started && b.m_enableSent && !b.m_destroyed) SendMessageTo(b, "LateUpdate", null, false);
                ProcessDestroys();
                if (s_pendingScene != null) { var s = s_pendingScene; s_pendingScene = null; SceneManager.DoLoad(s); }
            }
            finally { s_inFrame = false; }
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            if (dt <= 0f) throw new ArgumentException("dt must be positive");
            int n = (int)Math.Round(seconds / dt);
            if (n == 0 && seconds > 0f) n = 1;
            for (int i = 0; i < n; i++) Step(dt);
        }

        public static void Reset()
        {
            foreach (var go in s_objects.ToArray())
            {
                go.m_destroyed = true;
                foreach (var c in go.m_comps) c.m_destroyed = true;
            }
            s_objects.Clear(); s_behaviours.Clear(); s_pending.Clear(); s_suspend = 0; s_inFrame = false;
            s_destroys.Clear(); s_invokes.Clear(); s_coroutines.Clear(); s_pendingScene = null;
            Time.ResetAll(); Input.ResetAll(); Physics.ResetAll(); SceneManager.s_active = default; Camera.s_enabled.Clear();
            Application.QuitRequested = false;
            EventSystems.EventSystem.ResetStatics();
            RenderSettings.ResetAll();
        }

        static void MouseDown()
        {
            var cam = Camera.main;
            if (cam == null) return;
            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit) && hit.collider != null)
                SendToGameObject(hit.collider.gameObject, "OnMouseDown", null);
        }

        // ---------------- activation / messages ----------------
        internal static void QueueIfSuspended(GameObject go)
        {
            if (s_suspend > 0 && !go.m_queued) { go.m_queued = true; s_pending.Add(go); }
        }
        internal static void Suspend() => s_suspend++;
        internal static void Resume()
        {
            if (--s_suspend > 0) return;
            s_suspend = 0;
            while (s_pending.Count > 0)
            {
                var batch = s_pending.ToArray();
                s_pending.Clear();
                foreach (var go in batch) go.m_queued = false;
                foreach (var go in batch)
                    foreach (var c in go.m_comps.ToArray()) if (c is Behaviour b) Refresh(b);
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.m_go.m_isAsset) s_behaviours.Add(mb);
            if (c is Behaviour b) Refresh(b);
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (var go in Cloner.Tree(root))
                foreach (var c in go.m_comps.ToArray()) if (c is Behaviour b) Refresh(b);
        }

        /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Refresh(Behaviour b)
        {
            var go = b.m_go;
            if (go == null) return;
            if (go.m_isAsset) { if (b.m_enableSent) { b.m_enableSent = false; b.EngineMessage("OnDisable"); } return; }
            if (s_suspend > 0) { QueueIfSuspended(go); return; }
            for (int guard = 0; guard < 4; guard++)
            {
                bool live = !b.m_destroyed && !go.m_destroyed && go.activeInHierarchy;
                if (!live)
                {
                    if (b.m_enableSent)
                    {
                        b.m_enableSent = false;
                        b.EngineMessage("OnDisable");
                    }
                    if (b is MonoBehaviour mb && !go.activeInHierarchy) StopCoroutines(mb);
                    return;
                }
                if (!b.m_awoken) { b.m_awoken = true; b.EngineMessage("Awake"); continue; }
                if (b.enabled && !b.m_enableSent) { b.m_enableSent = true; b.EngineMessage("OnEnable"); continue; }
                if (!b.enabled && b.m_enableSent) { b.m_enableSent = false; b.EngineMessage("OnDisable"); continue; }
                return;
            }
        }

        static readonly Dictionary<(Type, string, Type, bool), MethodInfo> s_methods = new Dictionary<(Type, string, Type, bool), MethodInfo>();
        /// <summary>Finds a message method by name (private too, base classes too).</summary>
        internal static MethodInfo FindMethod(Type type, string name, Type argType, bool withArg)
        {
            var key = (type, name, argType, withArg);
            if (s_methods.TryGetValue(key, out var m)) return m;
            MethodInfo zero = null, one = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    var ps = mi.GetParameters();
                    if (ps.Length == 0 && zero == null) zero = mi;
                    else if (ps.Length == 1 && one == null && withArg && (argType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType))) one = mi;
                }
                if (zero != null || one != null) break;
            }
            m = one ?? zero;
            s_methods[key] = m;
            return m;
        }

        /// <summary>Calls a message on one behaviour; returns true when it has such a method.</summary>
        internal static bool SendMessageTo(MonoBehaviour b, string name, object arg, bool withArg)
        {
            var m = FindMethod(b.GetType(), name, arg?.GetType(), withArg);
            if (m == null) return false;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
            return true;
        }

        internal static bool SendToGameObject(GameObject go, string name, object arg)
        {
            bool any = false;
            foreach (var c in go.m_comps.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) any |= SendMessageTo(mb, name, arg, true);
            return any;
        }

        // ---------------- Invoke ----------------
        internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
        {
            if (FindMethod(b.GetType(), method, null, false) == null)
            {
                Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_invokes.Add(new InvokeEntry { target = b, method = method, due = Time.s_time + Math.Max(0f, time), rate = rate, seq = s_invokeSeq++ });
        }
        internal static void CancelInvoke(MonoBehaviour b, string method) => s_invokes.RemoveAll(e => e.target == (object)b && e.method == method);

        static void RunInvokes()
        {
            for (int guard = 0; guard < 1000; guard++)
            {
                InvokeEntry next = null;
                foreach (var e in s_invokes)
                    if (e.due <= Time.s_time + 1e-5 && (next == null || e.due < next.due || (e.due == next.due && e.seq < next.seq))) next = e;
                if (next == null) return;
                if (next.target.m_destroyed) { s_invokes.Remove(next); continue; }
                if (next.rate > 0f) next.due += next.rate; else s_invokes.Remove(next);
                if (next.rate == 0f) { next.due = Time.s_time + 1e-6; s_invokes.Add(next); }
                SendMessageTo(next.target, next.method, null, false);
            }
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null) return null;
            if (b.m_go == null || !b.m_go.activeInHierarchy || b.m_go.m_isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = b, m_routine = routine };
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (var c in s_coroutines) if (c.m_owner == (object)b) c.m_done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed || !co.m_owner.m_go.activeInHierarchy) { co.m_done = true; continue; }
                if (co.m_lastFrame == Time.frameCount) continue;
                if (co.m_resumeAt > Time.s_time + 1e-5) continue;
                Advance(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        static void Advance(Coroutine co)
        {
            co.m_lastFrame = Time.frameCount;
            co.m_resumeAt = 0;
            try
            {
                // Only a yielded WaitForSeconds delays the next step here. Any other yielded
                // value, including a nested IEnumerator or Coroutine, resumes on the next frame.
                // Unity, by contrast, waits for a yielded nested coroutine to finish and honours
                // its other yield instructions.
                if (!co.m_routine.MoveNext()) co.m_done = true;
                else if (co.m_routine.Current is WaitForSeconds w) co.m_resumeAt = Time.s_time + w.m_seconds;
            }
            catch (Exception ex) { co.m_done = true; Debug.LogException(ex); }
        }

        // ---------------- destroy ----------------
        internal static void QueueDestroy(Object obj, float t) => s_destroys.Add((obj, Time.s_time + Math.Max(0f, t)));

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_destroys.FindAll(d => d.due <= Time.s_time + 1e-5 || d.obj.m_destroyed);
                if (due.Count == 0) break;
                s_destroys.RemoveAll(d => d.due <= Time.s_time + 1e-5 || d.obj.m_destroyed);
                foreach (var d in due) if (!d.obj.m_destroyed) DestroyNow(d.obj, true);
            }
            Compact();
        }
        internal static void Compact()
        {
            s_objects.RemoveAll(g => g.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
            s_invokes.RemoveAll(e => e.target.m_destroyed);
        }

        internal static void DestroyNow(Object obj, bool messages)
        {
            if (obj.m_destroyed) return;
            var owner = obj as GameObject ?? (obj as Component)?.m_go;
            if (owner != null && owner.m_isAsset && !CreatingAssets)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is GameObject go)
            {
                var tree = Cloner.Tree(go);
                if (messages)
                {
                    foreach (var g in tree) foreach (var c in g.m_comps.ToArray())
                            if (c is Behaviour b && b.m_enableSent) { b.m_enableSent = false; b.EngineMessage("OnDisable"); }
                    foreach (var g in tree) foreach (var c in g.m_comps.ToArray())
                            if (c is Behaviour b && b.m_awoken && !b.m_destroyed) { b.m_awoken = false; b.EngineMessage("OnDestroy"); }
                }
                foreach (var g in tree) { g.m_destroyed = true; foreach (var c in g.m_comps) c.m_destroyed = true; }
                go.m_tr.m_parent?.m_children.Remove(go.m_tr);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component comp)
            {
                if (messages && comp is Behaviour b)
                {
                    if (b.m_enableSent) { b.m_enableSent = false; b.EngineMessage("OnDisable"); }
                    if (b.m_awoken) { b.m_awoken = false; b.EngineMessage("OnDestroy"); }
                }
                comp.m_destroyed = true;
                comp.m_go?.m_comps.Remove(comp);
            }
            else obj.m_destroyed = true;
        }

        internal static void DestroyScene()
        {
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed && go.m_tr.m_parent == null && !go.m_dontDestroy) DestroyNow(go, true);
            s_destroys.RemoveAll(d => d.obj.m_destroyed);
            Compact();
        }
    }

    /// <summary>Copies GameObject trees for Instantiate and fills serialized defaults for AddComponent.</summary>
    internal static class Cloner
    {
        internal static List<GameObject> Tree(GameObject root)
        {
            var l = new List<GameObject>();
            void Walk(GameObject g) { l.Add(g); foreach (var c in g.m_tr.m_children) Walk(c.m_go); }
            Walk(root);
            return l;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static bool IsStop(Type k) => k == null || k == typeof(object) || k == typeof(Object) || k == typeof(Component) || k == typeof(Behaviour)
            || k == typeof(MonoBehaviour) || k == typeof(Transform) || k == typeof(ValueType) || (k.Namespace != null && k.Namespace.StartsWith("System"));
        static FieldInfo[] Fields(Type t)
        {
            if (s_fields.TryGetValue(t, out var f)) return f;
            var l = new List<FieldInfo>();
            for (var k = t; !IsStop(k); k = k.BaseType)
                foreach (var fi in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(fi.FieldType)) continue;
                    if ((fi.Attributes & FieldAttributes.NotSerialized) != 0 && k.Assembly == typeof(Object).Assembly) continue;
                    l.Add(fi);
                }
            return s_fields[t] = l.ToArray();
        }

        /// <summary>As Unity's serializer leaves them: serialized string, array and List fields start empty.</summary>
        internal static void FillSerializedDefaults(object o, int depth = 0)
        {
            // Nested serializable objects are filled only down to depth 7 here. That is a
            // shallower cutoff than the ten levels of nesting Unity's serializer allows.
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                if (f.GetValue(o) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                         && (t.Namespace == null || !t.Namespace.StartsWith("System")) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var v = Activator.CreateInstance(t);
                    FillSerializedDefaults(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (original is null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.m_go;
            if (srcGo == null)
            {
                var a = original.CloneAsset();
                a.name = original.name + "(Clone)";
                return a;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            GameObject root;
            EngineLoop.Suspend();
            try
            {
                root = CopyTree(srcGo, map, pairs);
                root.name = srcGo.name + "(Clone)";
                foreach (var (s, d) in pairs)
                {
                    if (s is Behaviour sb) ((Behaviour)d).EnabledField = sb.EnabledField;
                    // Every instance field that Fields returns is copied, including private fields
                    // without SerializeField and fields a user script marks NonSerialized. Unity's
                    // Instantiate carries over only serialized fields, so in Unity the others
                    // start from their initial values in the copy.
                    foreach (var f in Fields(s.GetType())) f.SetValue(d, Copy(f.GetValue(s), map));
                }
                var rt = root.m_tr;
                if (parent != null)
                {
                    var lp = srcGo.m_tr.m_lp; var lr = srcGo.m_tr.m_lr;
                    var wp = srcGo.m_tr.position; var wr = srcGo.m_tr.rotation;
                    rt.SetParent(parent, false);
                    if (setPose) { rt.position = pos; rt.rotation = rot; }
                    else if (worldStays) { rt.position = wp; rt.rotation = wr; }
                    else { rt.m_lp = lp; rt.m_lr = lr; }
                }
                else
                {
                    rt.m_lp = setPose ? pos : srcGo.m_tr.position;
                    rt.m_lr = setPose ? Quaternion.Normalize(rot) : srcGo.m_tr.rotation;
                }
            }
            finally { EngineLoop.Resume(); }
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.m_tr.GetType(), true);
            go.tag = src.tag; go.layer = src.layer; go.m_active = src.m_active;
            map[src] = go; map[src.m_tr] = go.m_tr;
            go.m_tr.m_lp = src.m_tr.m_lp; go.m_tr.m_lr = src.m_tr.m_lr; go.m_tr.m_ls = src.m_tr.m_ls;
            pairs.Add((src.m_tr, go.m_tr));
            foreach (var c in src.m_comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_go = go;
                go.m_comps.Add(n);
                if (n is MonoBehaviour mb && !go.m_isAsset) EngineLoop.s_behaviours.Add(mb);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var ch in src.m_tr.m_children)
            {
                var cg = CopyTree(ch.m_go, map, pairs);
                cg.m_tr.m_parent = go.m_tr;
                go.m_tr.m_children.Add(cg.m_tr);
            }
            return go;
        }

        static readonly Dictionary<Type, bool> s_hasRefs = new Dictionary<Type, bool>();
        static bool HasRefs(Type t)
        {
            if (s_hasRefs.TryGetValue(t, out var r)) return r;
            s_hasRefs[t] = false;
            if (!t.IsPrimitive && !t.IsEnum && (t.Namespace == null || !t.Namespace.StartsWith("System")))
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.FieldType != typeof(string) && (!f.FieldType.IsValueType || HasRefs(f.FieldType))) { r = true; break; }
            return s_hasRefs[t] = r;
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (t.IsValueType)
            {
                if (!HasRefs(t)) return v;
                foreach (var f in Fields(t)) f.SetValue(v, Copy(f.GetValue(v), map)); // v is a boxed copy
                return v;
            }
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            if (v is Delegate del) // listeners aimed at objects of the copied tree follow the copy
                return del.Target != null && map.TryGetValue(del.Target, out var nt) && del.GetInvocationList().Length == 1 ? Delegate.CreateDelegate(t, nt, del.Method) : v;
            if (v is Array arr)
            {
                if (arr.Rank != 1) return arr.Clone();
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++) na.SetValue(Copy(arr.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v; var nl = (IList)Activator.CreateInstance(t, src.Count);
                map[v] = nl;
                foreach (var e in src) nl.Add(Copy(e, map));
                return nl;
            }
            if (v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in dict) nd[Copy(e.Key, map)] = Copy(e.Value, map);
                foreach (var f in Fields(t)) f.SetValue(nd, Copy(f.GetValue(v), map));
                return nd;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                for (var k = t.BaseType; k != null && k != typeof(object); k = k.BaseType)
                    if (k.Namespace != null && k.Namespace.StartsWith("System")) return v;
                var n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                foreach (var f in Fields(t)) f.SetValue(n, Copy(f.GetValue(v), map));
                return n;
            }
            return v;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scene holds only a name in this stub. Unity's Scene also reports its build index, path and
    /// whether it is loaded.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> s_scenes = new List<(string, Action)>();
        internal static Scene s_active;

        /// <summary>Host side: registers a scene builder; its index is the registration order.</summary>
        public static void RegisterScene(string name, Action build)
        {
            int i = s_scenes.FindIndex(s => s.name == name);
            if (i >= 0) s_scenes[i] = (name, build); else s_scenes.Add((name, build));
        }
        public static Scene GetActiveScene() => s_active;
        public static void LoadScene(string name)
        {
            if (s_scenes.FindIndex(s => s.name == name) < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered."); return; }
            if (EngineLoop.InFrame) EngineLoop.s_pendingScene = name; else DoLoad(name);
        }
        internal static void DoLoad(string name)
        {
            int i = s_scenes.FindIndex(s => s.name == name);
            if (i < 0) return;
            EngineLoop.DestroyScene();
            Time.s_timeSinceLevelLoad = 0;
            s_active = new Scene { name = name };
            EngineLoop.Suspend();
            try { s_scenes[i].build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { EngineLoop.Resume(); }
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        /// <summary>Host side: makes an asset loadable under a path.</summary>
        public static void Register(string path, Object asset) => s_assets[Norm(path)] = asset;
        static string Norm(string p) => (p ?? "").Replace('\\', '/').Trim('/');
        public static Object Load(string path) => s_assets.TryGetValue(Norm(path), out var a) && a ? a : null;
    }
}
