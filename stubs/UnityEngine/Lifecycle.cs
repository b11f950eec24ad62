// Stands in for the Unity player loop's object lifecycle: Awake/OnEnable/OnDisable/OnDestroy dispatch by
// reflection, active state, parenting, AddComponent, Instantiate, Destroy, DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>(); // awoken components, in awake order
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<Object, float>> s_DelayedDestroy = new List<KeyValuePair<Object, float>>();

        // ---------- reflection ----------
        const BindingFlags Decl = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Parameterless instance method by name, any access, walking base classes.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            lock (s_Messages)
            {
                if (s_Messages.TryGetValue((type, name), out var m)) return m;
                m = FindMethod(type, name, 0);
                s_Messages[(type, name)] = m;
                return m;
            }
        }

        /// <summary>Method by name with the given parameter count (-1 = any), any access, walking base classes.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Decl))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    if (paramCount >= 0 && m.GetParameters().Length != paramCount) continue;
                    return m;
                }
            }
            return null;
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogException(e);
        }

        /// <summary>Calls a Unity message (no arguments) if the component's class declares it.</summary>
        internal static object Call(Component c, string message)
        {
            var m = FindMessage(c.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static bool Has(Component c, string message) => FindMessage(c.GetType(), message) != null;

        /// <summary>SendMessage-style call: method by name with 0 or 1 argument.</summary>
        internal static bool CallByName(Component c, string methodName, object value, bool hasValue)
        {
            MethodInfo m = null;
            if (hasValue) m = FindMethod(c.GetType(), methodName, 1);
            if (m == null) m = FindMethod(c.GetType(), methodName, 0);
            if (m == null && !hasValue) m = FindMethod(c.GetType(), methodName, 1);
            if (m == null) return false;
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                var pt = m.GetParameters()[0].ParameterType;
                object v = value;
                if (v != null && !pt.IsInstanceOfType(v))
                {
                    try { v = ViewLoader.ConvertPlain(v, pt); } catch { v = null; }
                }
                if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
                args = new[] { v };
            }
            try { m.Invoke(c, args); }
            catch (Exception e) { LogException(e); }
            return true;
        }

        internal static bool IsEnabled(Component c) => !(c is Behaviour b) || b.m_Enabled;

        // ---------- activation ----------
        internal static void Register(Component c)
        {
            if (c.m_Registered || c is Transform) return;
            c.m_Registered = true;
            s_Components.Add(c);
        }

        /// <summary>Runs Awake/OnEnable for a GameObject that has become active in the hierarchy, then its active children.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                ActivateComponent(c);
            }
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf) Activate(ch.m_GameObject);
        }

        internal static void ActivateComponent(Component c)
        {
            if (c.m_Destroyed || c is Transform) return;
            var go = c.m_GameObject;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Register(c);
                Call(c, "Awake");
            }
            if (!c.m_Destroyed && IsEnabled(c) && !c.m_EnableCalled && go.activeInHierarchy)
            {
                c.m_EnableCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_EnableCalled)
                {
                    c.m_EnableCalled = false;
                    Call(c, "OnDisable");
                }
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf) Deactivate(ch.m_GameObject);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value) return;
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value) return;
            b.m_Enabled = value;
            var go = b.m_GameObject;
            if (go == null || !go.activeInHierarchy || !b.m_Awoken) return;
            if (value && !b.m_EnableCalled) { b.m_EnableCalled = true; Call(b, "OnEnable"); }
            else if (!value && b.m_EnableCalled) { b.m_EnableCalled = false; Call(b, "OnDisable"); }
        }

        internal static void SetParent(Transform t, Transform p, bool worldPositionStays)
        {
            if (t.m_Parent == p) return;
            for (var a = p; a != null; a = a.m_Parent) if (a == t) { Debug.LogError("Cannot parent a transform to its own child"); return; }
            var go = t.m_GameObject;
            bool was = go.activeInHierarchy;
            Vector3 wp = t.position; Quaternion wr = t.rotation; Vector3 ws = t.lossyScale;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(go);
            t.m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(t);
                if (p.m_GameObject.m_InScene && !go.m_InScene) MarkInScene(go, true);
            }
            else if (go.m_InScene) s_Roots.Add(go);
            if (worldPositionStays)
            {
                t.position = wp; t.rotation = wr;
                var ps = p != null ? p.lossyScale : Vector3.one;
                t.m_LocalScale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
            }
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        internal static void MarkInScene(GameObject go, bool value)
        {
            go.m_InScene = value;
            foreach (var ch in go.m_Transform.m_Children) MarkInScene(ch.m_GameObject, value);
        }

        // ---------- components ----------
        internal static Component AddComponent(GameObject go, Type type, bool runLifecycle)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type + " is not a component type");
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && go.GetComponent(rt) == null) AddComponent(go, rt, runLifecycle);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.m_Transform)) return go.m_Transform;
                var rt = (Transform)Activator.CreateInstance(type, true);
                ReplaceTransform(go, rt);
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (runLifecycle && go.activeInHierarchy) ActivateComponent(c);
            return c;
        }

        internal static void ReplaceTransform(GameObject go, Transform nt)
        {
            var old = go.m_Transform;
            nt.m_GameObject = go;
            nt.m_LocalPosition = old.m_LocalPosition; nt.m_LocalRotation = old.m_LocalRotation; nt.m_LocalScale = old.m_LocalScale;
            nt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
            foreach (var ch in old.m_Children) { ch.m_Parent = nt; nt.m_Children.Add(ch); }
            old.m_Children.Clear();
            go.m_Components[go.m_Components.IndexOf(old)] = nt;
            go.m_Transform = nt;
            old.m_Destroyed = true;
        }

        // ---------- destroy ----------
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (t > 0) { s_DelayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); return; }
            if (obj is GameObject go) { if (go.m_DestroyPending) return; go.m_DestroyPending = true; }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                if (c.m_DestroyPending) return; c.m_DestroyPending = true;
            }
            s_PendingDestroy.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            for (int i = s_DelayedDestroy.Count - 1; i >= 0; i--)
            {
                if (s_DelayedDestroy[i].Value <= Time.time)
                {
                    var o = s_DelayedDestroy[i].Key;
                    s_DelayedDestroy.RemoveAt(i);
                    if (!o.m_Destroyed) s_PendingDestroy.Add(o);
                }
            }
            int guard = 0;
            // At most 10000 pending objects are destroyed per call, and any left over stay in
            // s_PendingDestroy for the next call, while Unity sets no such limit on its
            // end-of-frame destroys.
            while (s_PendingDestroy.Count > 0 && guard++ < 10000)
            {
                var o = s_PendingDestroy[0];
                s_PendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                var t = go.m_Transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                else s_Roots.Remove(go);
                t.m_Parent = null;
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                if (c.m_EnableCalled) { c.m_EnableCalled = false; Call(c, "OnDisable"); }
                if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
                if (c.m_Awoken) Call(c, "OnDestroy");
                c.m_Destroyed = true;
                c.m_GameObject?.m_Components.Remove(c);
                s_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
                if (c.m_Awoken && !(c is Transform)) Call(c, "OnDestroy");
                c.m_Destroyed = true;
                if (c.m_Registered) s_Components.Remove(c);
            }
            foreach (var ch in go.m_Transform.m_Children.ToArray()) DestroyTree(ch.m_GameObject);
            go.m_Destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go == null) return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            // Only a flag is set: the object stays in s_Roots and is still walked by
            // AllGameObjects, whereas Unity moves it into a separate DontDestroyOnLoad scene.
            go.m_DontDestroy = true;
        }

        // ---------- instantiate ----------
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcGo == null)
            {
                var copy = (Object)ViewLoader.CloneAsset(original);
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = ViewLoader.CloneTree(srcGo, map);
            clone.m_Name = srcGo.m_Name + "(Clone)";
            var t = clone.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (!position.HasValue && worldPositionStays)
                {
                    // keep the original's world values
                    t.position = srcGo.m_Transform.position; t.rotation = srcGo.m_Transform.rotation;
                }
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            bool inScene = parent == null || parent.m_GameObject.m_InScene;
            if (inScene)
            {
                MarkInScene(clone, true);
                if (parent == null) s_Roots.Add(clone);
                Activate(clone);
            }
            if (original is Component oc) return (Object)map[oc];
            return clone;
        }

        // ---------- queries ----------
        internal static IEnumerable<GameObject> AllGameObjects(bool includeInactive)
        {
            foreach (var r in s_Roots.ToArray())
                foreach (var g in Walk(r, includeInactive)) yield return g;
        }
        internal static IEnumerable<GameObject> AllActiveGameObjects() => AllGameObjects(false);
        static IEnumerable<GameObject> Walk(GameObject go, bool includeInactive)
        {
            if (go.m_Destroyed || (!includeInactive && !go.m_ActiveSelf)) yield break;
            yield return go;
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                foreach (var g in Walk(ch.m_GameObject, includeInactive)) yield return g;
        }
        internal static IEnumerable<Object> AllSceneObjects(Type type, bool includeInactive)
        {
            foreach (var go in AllGameObjects(includeInactive))
            {
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed && (includeInactive || IsEnabled(c))) yield return c;
            }
        }

        internal static GameObject FindActive(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                bool absolute = name.StartsWith("/");
                var parts = name.Trim('/').Split('/');
                if (absolute) return FindPath(parts);
                foreach (var go in AllActiveGameObjects())
                    if (go.m_Name == parts[0])
                    {
                        var r = FindPathFrom(go, parts, 1);
                        if (r != null) return r;
                    }
                return null;
            }
            foreach (var go in AllActiveGameObjects()) if (go.m_Name == name) return go;
            return null;
        }

        /// <summary>An active object by full path from a scene root ("Root/Child/Leaf").</summary>
        internal static GameObject FindPath(string[] parts)
        {
            foreach (var r in s_Roots.ToArray())
                if (r.m_Name == parts[0] && r.activeInHierarchy)
                {
                    var g = FindPathFrom(r, parts, 1);
                    if (g != null) return g;
                }
            return null;
        }
        static GameObject FindPathFrom(GameObject go, string[] parts, int i)
        {
            if (!go.activeInHierarchy) return null;
            if (i == parts.Length) return go;
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_Name == parts[i])
                {
                    var r = FindPathFrom(ch.m_GameObject, parts, i + 1);
                    if (r != null) return r;
                }
            return null;
        }

        internal static string PathOf(GameObject go)
        {
            var s = go.m_Name;
            for (var p = go.m_Transform.m_Parent; p != null; p = p.m_Parent) s = p.m_GameObject.m_Name + "/" + s;
            return s;
        }
    }
}
