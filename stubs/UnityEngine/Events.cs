// Stands in for UnityEngine.Events (UnityEvent, UnityEvent<T...>, UnityAction), UnityEngine.SceneManagement
// and Unity.Collections' [ReadOnly]. Persistent listeners come from the view files' event lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    internal sealed class PersistentCall
    {
        public GameObject Target;
        public string Method;
        public JToken Arg;
        public bool HasArg;
        public GameObject ArgRoot;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal UnityEventBase CloneWith(Dictionary<object, object> map)
        {
            var c = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var p in m_PersistentCalls)
                c.m_PersistentCalls.Add(new PersistentCall
                {
                    Target = p.Target != null && map.TryGetValue(p.Target, out var t) ? (GameObject)t : p.Target,
                    Method = p.Method,
                    Arg = p.Arg,
                    HasArg = p.HasArg,
                    ArgRoot = p.ArgRoot != null && map.TryGetValue(p.ArgRoot, out var r) ? (GameObject)r : p.ArgRoot,
                });
            return c;
        }

        /// <summary>Calls each persistent listener: the named method on the target's components (or the GameObject itself).</summary>
        internal void InvokePersistent(object[] eventArgs)
        {
            foreach (var pc in m_PersistentCalls.ToArray())
            {
                if (pc.Target == null) continue;
                // Unlike Unity, where a persistent call names one target object, the call here
                // goes to the first live component of the target GameObject that has a method of
                // that name with a fitting parameter count, or else to the GameObject itself.
                // Later components that have the same method are not called.
                var receivers = new List<object>();
                foreach (var c in pc.Target.m_Components) if (!c.m_Destroyed) receivers.Add(c);
                receivers.Add(pc.Target);
                bool called = false;
                foreach (var r in receivers)
                {
                    var rt = r.GetType();
                    System.Reflection.MethodInfo m = null;
                    object[] args = null;
                    if (pc.HasArg)
                    {
                        m = Lifecycle.FindMethod(rt, pc.Method, 1) ?? Lifecycle.FindMethod(rt, "set_" + pc.Method, 1);
                        if (m != null)
                        {
                            var pt = m.GetParameters()[0].ParameterType;
                            var ctx = new ViewLoader.Ctx { Root = pc.ArgRoot };
                            args = new[] { ViewLoader.ConvertToken(pc.Arg, pt, ctx) };
                        }
                    }
                    else
                    {
                        if (eventArgs.Length > 0)
                        {
                            m = Lifecycle.FindMethod(rt, pc.Method, eventArgs.Length) ?? Lifecycle.FindMethod(rt, "set_" + pc.Method, eventArgs.Length);
                            if (m != null)
                            {
                                var ps = m.GetParameters();
                                args = new object[ps.Length];
                                for (int i = 0; i < ps.Length; i++) args[i] = ViewLoader.ConvertPlain(eventArgs[i], ps[i].ParameterType);
                            }
                        }
                        if (m == null) { m = Lifecycle.FindMethod(rt, pc.Method, 0); args = null; }
                    }
                    if (m == null) continue;
                    try { m.Invoke(r, args); }
                    catch (Exception e) { Lifecycle.LogException(e); }
                    called = true;
                    break;
                }
                if (!called) Debug.LogError("UnityEvent: no method '" + pc.Method + "' on " + Lifecycle.PathOf(pc.Target));
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) m_Calls.Add(call); }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var c in m_Calls.ToArray()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { if (call != null) m_Calls.Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var c in m_Calls.ToArray()) c(arg0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;
        internal int m_Index;
        public string name => m_Name;
        /// <summary>
        /// Equality compares only the scene name, whereas Unity's Scene compares its handle, so two
        /// scenes with the same name count as equal here.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) => a.m_Name == b.m_Name;
        public static bool operator !=(Scene a, Scene b) => a.m_Name != b.m_Name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => m_Name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal static string[] BuildScenes()
        {
            var dir = Path.Combine(EngineHost.ContentRoot, "Scenes");
            if (!Directory.Exists(dir)) return new string[0];
            return Directory.GetFiles(dir, "*.json").Select(Path.GetFileNameWithoutExtension).OrderBy(x => x, StringComparer.Ordinal).ToArray();
        }
        internal static int IndexOf(string name) => Array.IndexOf(BuildScenes(), name);

        public static Scene GetActiveScene() => new Scene { m_Name = EngineHost.s_ActiveScene, m_Index = EngineHost.s_ActiveSceneIndex };
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
    }
}

namespace Unity.Collections
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute { }
}
