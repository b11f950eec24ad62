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
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }
    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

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

        public int GetPersistentEventCount() => m_PersistentCalls.Count;
        public string GetPersistentMethodName(int index) => m_PersistentCalls[index].Method;
        public Object GetPersistentTarget(int index) => m_PersistentCalls[index].Target;
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }
        public abstract void RemoveAllListeners();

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
        public void RemoveListener(UnityAction call) => m_Calls.Remove(call);
        public override void RemoveAllListeners() => m_Calls.Clear();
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
        public void RemoveListener(UnityAction<T0> call) => m_Calls.Remove(call);
        public override void RemoveAllListeners() => m_Calls.Clear();
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var c in m_Calls.ToArray()) c(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> m_Calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { if (call != null) m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) => m_Calls.Remove(call);
        public override void RemoveAllListeners() => m_Calls.Clear();
        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(new object[] { arg0, arg1 });
            foreach (var c in m_Calls.ToArray()) c(arg0, arg1);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1, T2>> m_Calls = new List<UnityAction<T0, T1, T2>>();
        public void AddListener(UnityAction<T0, T1, T2> call) { if (call != null) m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) => m_Calls.Remove(call);
        public override void RemoveAllListeners() => m_Calls.Clear();
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            InvokePersistent(new object[] { arg0, arg1, arg2 });
            foreach (var c in m_Calls.ToArray()) c(arg0, arg1, arg2);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name;
        internal int m_Index;
        public string name => m_Name;
        public int buildIndex => m_Index;
        public string path => "Scenes/" + m_Name + ".json";
        public bool isLoaded => m_Name != null && m_Name == EngineHost.s_ActiveScene;
        public bool IsValid() => !string.IsNullOrEmpty(m_Name);
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects() => Lifecycle.s_Roots.Where(r => !r.m_DontDestroy && !r.m_Destroyed).ToArray();
        public static bool operator ==(Scene a, Scene b) => a.m_Name == b.m_Name;
        public static bool operator !=(Scene a, Scene b) => a.m_Name != b.m_Name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => m_Name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static string[] BuildScenes()
        {
            var dir = Path.Combine(EngineHost.ContentRoot, "Scenes");
            if (!Directory.Exists(dir)) return new string[0];
            return Directory.GetFiles(dir, "*.json").Select(Path.GetFileNameWithoutExtension).OrderBy(x => x, StringComparer.Ordinal).ToArray();
        }
        internal static int IndexOf(string name) => Array.IndexOf(BuildScenes(), name);
        internal static void RaiseSceneLoaded()
        {
            var s = GetActiveScene();
            try { sceneLoaded?.Invoke(s, LoadSceneMode.Single); } catch (Exception e) { Lifecycle.LogException(e); }
        }

        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => BuildScenes().Length;
        public static Scene GetActiveScene() => new Scene { m_Name = EngineHost.s_ActiveScene, m_Index = EngineHost.s_ActiveSceneIndex };
        public static Scene GetSceneByName(string name) => new Scene { m_Name = name, m_Index = IndexOf(name) };
        public static Scene GetSceneAt(int index) => GetActiveScene();
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineHost.LoadScene(sceneName);
        public static void LoadScene(int sceneBuildIndex)
        {
            var all = BuildScenes();
            if (sceneBuildIndex < 0 || sceneBuildIndex >= all.Length) { Debug.LogError("Scene index " + sceneBuildIndex + " not in build"); return; }
            EngineHost.LoadScene(all[sceneBuildIndex]);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            EngineHost.LoadScene(sceneName);
            var op = new SceneLoadOperation { m_Scene = sceneName };
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var all = BuildScenes();
            return LoadSceneAsync(sceneBuildIndex >= 0 && sceneBuildIndex < all.Length ? all[sceneBuildIndex] : "");
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { var a = new AsyncOperation(); a.SetDone(); return a; }
        public static bool SetActiveScene(Scene scene) => scene.name == EngineHost.s_ActiveScene;

        sealed class SceneLoadOperation : AsyncOperation
        {
            internal string m_Scene;
            public override bool isDone => EngineHost.s_ActiveScene == m_Scene;
        }
    }
}

namespace Unity.Collections
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class WriteOnlyAttribute : Attribute { }
    public enum Allocator { Invalid, None, Temp, TempJob, Persistent }
}
