// Stands in for Unity's coroutine scheduler, Invoke/InvokeRepeating timers, yield instructions
// (WaitForSeconds, AsyncOperation), Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal object m_Wait;
        internal float m_ResumeTime;
        internal int m_ResumeFrame;
        internal bool m_Done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        public virtual bool isDone => m_IsDone;
        /// <summary>
        /// Progress is 0 until isDone and then 1 in this stub. Unity's AsyncOperation.progress also
        /// reports values in between.
        /// </summary>
        public virtual float progress => isDone ? 1f : 0f;
        public event Action<AsyncOperation> completed;
        /// <summary>Marks the operation finished and raises completed (for stand-ins deriving from this).</summary>
        protected internal void SetDone()
        {
            m_IsDone = true;
            var c = completed;
            completed = null;
            c?.Invoke(this);
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner == null || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            Step(co);
            if (!co.m_Done) s_All.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_Wait = null;
            while (co.m_Stack.Count > 0)
            {
                if (co.m_Done) return;
                var top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Lifecycle.LogException(e); co.m_Done = true; return; }
                if (!moved) { co.m_Stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = y;
                co.m_ResumeFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.m_ResumeTime = Time.time + w.m_Seconds;
                return;
            }
            co.m_Done = true;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.m_Wait;
            // Run(true) is the pass after LateUpdate, and it never resumes a coroutine. So, unlike
            // Unity's WaitForEndOfFrame, nothing resumes at the end of the frame. Any yielded
            // value not matched below, null included, resumes in the Run(false) pass of a later
            // frame.
            if (endOfFrame) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= co.m_ResumeTime;
                case AsyncOperation a: return a.isDone;
                case Coroutine other: return other.m_Done;
                default: return Time.frameCount > co.m_ResumeFrame;
            }
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (var co in s_All.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner == null || co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
                bool ready;
                try { ready = Ready(co, endOfFrame); }
                catch (Exception e) { Lifecycle.LogException(e); co.m_Done = true; continue; }
                if (ready) Step(co);
            }
            // A request whose coroutine was stopped (or died with its object) is no longer waited for.
            foreach (var co in s_All) if (co.m_Done) (co.m_Wait as Networking.UnityWebRequestAsyncOperation)?.Release();
            s_All.RemoveAll(c => c.m_Done);
        }

        internal static bool AnyWaitingOnOperation()
        {
            foreach (var co in s_All) if (!co.m_Done && co.m_Wait is AsyncOperation a && !a.isDone) return true;
            return false;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co) { if (co != null && co.m_Owner == owner) co.m_Done = true; }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_All) if (co.m_Owner == owner && co.m_Routine == routine) co.m_Done = true;
        }
        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (var co in s_All) if (co.m_Owner == owner && co.m_MethodName == name) co.m_Done = true;
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in s_All) if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }
    }

    internal static class Invokes
    {
        internal sealed class Entry { public MonoBehaviour Owner; public string Method; public float Time; public float Repeat; public bool Cancelled; }
        internal static readonly List<Entry> s_All = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (Lifecycle.FindMethod(owner.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_All.Add(new Entry { Owner = owner, Method = method, Time = UnityEngine.Time.time + Math.Max(0f, time), Repeat = repeat });
        }
        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (var e in s_All) if (ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method)) e.Cancelled = true;
            s_All.RemoveAll(e => e.Cancelled);
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (var e in s_All) if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method)) return true;
            return false;
        }
        internal static void Run()
        {
            float now = UnityEngine.Time.time;
            foreach (var e in s_All.ToArray())
            {
                if (e.Cancelled) continue;
                if (e.Owner == null || e.Owner.m_Destroyed) { e.Cancelled = true; continue; }
                if (e.Time > now) continue;
                if (e.Repeat > 0) e.Time += e.Repeat; else e.Cancelled = true;
                var m = Lifecycle.FindMethod(e.Owner.GetType(), e.Method, 0);
                try { m.Invoke(e.Owner, null); }
                catch (Exception ex) { Lifecycle.LogException(ex); }
            }
            s_All.RemoveAll(e => e.Cancelled);
        }
    }

    public static class Time
    {
        internal static float s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime, s_FixedTime, s_TimeScale = 1f;
        internal static int s_FrameCount;
        internal static bool s_InFixed;
        public static float time => s_InFixed ? s_FixedTime : s_Time;
        internal static float s_LevelLoadTime;
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        /// <summary>
        /// Defaults to 1/30 s here, and Reset restores 1/30. Unity's default fixed timestep is 0.02
        /// s.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 1f / 30f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale
        {
            get => s_TimeScale;
            set { if (value < 0) throw new ArgumentException("Time.timeScale must be >= 0"); s_TimeScale = value; }
        }
        public static int frameCount => s_FrameCount;

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_DeltaTime = s_UnscaledDeltaTime = s_FixedTime = s_LevelLoadTime = 0;
            s_TimeScale = 1f; s_FrameCount = 0; s_InFixed = false; fixedDeltaTime = 1f / 30f;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(string level, object message)
        {
            string text = ToText(message);
            var w = EngineHost.Log;
            if (w != null) lock (w) w.WriteLine(level == null ? text : level + ": " + text);
        }
        static string ToText(object message)
        {
            if (message == null) return "Null";
            if (message is string s) return s;
            return message.ToString();
        }
        /// <summary>
        /// Log and LogWarning only write the line, with a level prefix for warnings, and never
        /// reach Application.Raise. Unity reports every log type to Application.logMessageReceived.
        /// </summary>
        public static void Log(object message) => Write(null, message);
        /// <summary>
        /// With no arguments, the format is written as it stands, without string.Format, so braces
        /// in it are not parsed. Unity always formats it.
        /// </summary>
        public static void LogFormat(string format, params object[] args) => Write(null, args == null || args.Length == 0 ? format : string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message)
        {
            Write("Error", message);
            Application.Raise(ToText(message), "", LogType.Error);
        }
        public static void LogException(Exception exception)
        {
            Write("Exception", exception);
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
    }
}
