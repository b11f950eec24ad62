// Stands in for the Unity player itself: the frame loop (Tick), scene loading, and the host's view of the
// screen (Show/Click/Type/Wait) used by host/Program.cs and the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Folder for PlayerPrefs and persistentDataPath (setting UNITY_DATA, default ./.unitydata).</summary>
        public static string DataPath = Environment.GetEnvironmentVariable("UNITY_DATA") is string d && d.Length > 0
            ? Path.GetFullPath(d) : Path.Combine(Directory.GetCurrentDirectory(), ".unitydata");
        /// <summary>Folder holding Resources/ and Scenes/.</summary>
        public static string ContentRoot = AppContext.BaseDirectory;
        /// <summary>Real HTTP requests in flight (the networking stand-in increments/decrements it).</summary>
        public static int PendingRequests;
        /// <summary>Joystick value set by the host command "stick X Y".</summary>
        public static Vector2 Stick;
        /// <summary>Top-level JSON of the scene file last loaded.</summary>
        public static JObject SceneSettings;
        /// <summary>Where Debug.Log goes (standard error by default; null silences it).</summary>
        public static TextWriter Log = Console.Error;

        internal static bool s_InFrame;
        static string s_PendingScene;
        static float s_FixedAccum;

        // ---------------- frames ----------------
        /// <summary>One frame of dt seconds (unscaled).</summary>
        public static void Tick(float dt)
        {
            if (s_InFrame) throw new InvalidOperationException("EngineHost.Tick called from inside a frame");
            s_InFrame = true;
            try
            {
                Time.s_FrameCount++;
                Time.s_UnscaledDeltaTime = dt;
                Time.s_UnscaledTime += dt;
                Time.s_DeltaTime = Math.Min(dt, Time.maximumDeltaTime) * Time.s_TimeScale;
                // fixed steps (1/30 s of scaled time)
                s_FixedAccum += Time.s_DeltaTime;
                int steps = 0;
                // Fixed steps run before RunStarts, and Dispatch skips components that have not
                // started. So a component gets no FixedUpdate in the frame it starts, whereas
                // Unity calls Start before the first FixedUpdate.
                while (s_FixedAccum >= Time.fixedDeltaTime && steps++ < 10)
                {
                    s_FixedAccum -= Time.fixedDeltaTime;
                    Time.s_FixedTime += Time.fixedDeltaTime;
                    Time.s_InFixed = true;
                    try { Dispatch("FixedUpdate"); } finally { Time.s_InFixed = false; }
                }
                if (steps >= 10) s_FixedAccum = 0;
                Time.s_Time += Time.s_DeltaTime;

                RunStarts();
                Dispatch("Update");
                Invokes.Run();
                Coroutines.Run(false);
                Dispatch("LateUpdate");
                Coroutines.Run(true);
                Lifecycle.ProcessDestroys();
            }
            finally { s_InFrame = false; }
            if (s_PendingScene != null)
            {
                var s = s_PendingScene;
                s_PendingScene = null;
                LoadSceneNow(s);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 20; pass++)
            {
                bool any = false;
                foreach (var c in Lifecycle.s_Components.ToArray())
                {
                    if (c.m_Started || c.m_Destroyed || !c.m_Awoken || !Lifecycle.IsEnabled(c) || !c.m_GameObject.activeInHierarchy) continue;
                    c.m_Started = true;
                    any = true;
                    var r = Lifecycle.Call(c, "Start");
                    if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                }
                if (!any) break;
            }
        }

        static void Dispatch(string message)
        {
            foreach (var c in Lifecycle.s_Components.ToArray())
            {
                if (!c.m_Started || c.m_Destroyed || !Lifecycle.IsEnabled(c)) continue;
                if (!Lifecycle.Has(c, message)) continue;
                if (!c.m_GameObject.activeInHierarchy) continue;
                Lifecycle.Call(c, message);
            }
        }

        /// <summary>Frames of 1/30 s until nothing has been pending (HTTP request, scene load) for a few frames in a row.</summary>
        public static void RunUntilIdle(float maxSeconds = 30)
        {
            const float dt = 1f / 30f;
            var sw = System.Diagnostics.Stopwatch.StartNew();
            float simulated = 0;
            // a few quiet frames so results of finished requests reach the screen (and requests they start are awaited)
            for (int quiet = 0; quiet < 6 && simulated < maxSeconds && sw.Elapsed.TotalSeconds < maxSeconds; )
            {
                Tick(dt);
                simulated += dt;
                if (Volatile.Read(ref PendingRequests) > 0 || s_PendingScene != null)
                {
                    quiet = 0;
                    // while a request is in flight, frames keep pace with the clock so timers stay believable
                    int ahead = (int)((simulated - sw.Elapsed.TotalSeconds) * 1000);
                    Thread.Sleep(Math.Max(1, ahead));
                }
                else quiet++;
            }
        }

        /// <summary>Runs frames for the given number of (unscaled) seconds.</summary>
        public static void Wait(float seconds)
        {
            const float dt = 1f / 30f;
            int frames = Math.Max(1, (int)Math.Round(seconds / dt));
            for (int i = 0; i < frames; i++)
            {
                Tick(dt);
                if (Volatile.Read(ref PendingRequests) > 0) Thread.Sleep((int)(dt * 1000));
            }
        }

        // ---------------- scenes ----------------
        internal static string s_ActiveScene = "";
        internal static int s_ActiveSceneIndex;

        /// <summary>Loads Scenes/&lt;name&gt;.json (deferred to the end of the frame when called from game code).</summary>
        public static void LoadScene(string name)
        {
            if (s_InFrame) s_PendingScene = name;
            else LoadSceneNow(name);
        }

        static void LoadSceneNow(string name)
        {
            var file = Path.Combine(ContentRoot, "Scenes", name + ".json");
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded (no " + file + ")");
                return;
            }
            var jo = JObject.Parse(File.ReadAllText(file));
            // unload the previous scene
            foreach (var r in Lifecycle.s_Roots.ToArray())
                if (!r.m_DontDestroy) Lifecycle.DestroyNow(r);
            SceneSettings = jo;
            s_ActiveScene = (string)jo["name"] ?? name;
            s_ActiveSceneIndex = SceneManagement.SceneManager.IndexOf(s_ActiveScene);
            Time.s_LevelLoadTime = Time.s_Time;
            var roots = ViewLoader.BuildScene(jo, file);
            foreach (var r in roots)
            {
                Lifecycle.MarkInScene(r, true);
                Lifecycle.s_Roots.Add(r);
            }
            foreach (var r in roots) if (!r.m_Destroyed) Lifecycle.Activate(r);
        }

        /// <summary>Destroys everything (DontDestroyOnLoad objects too) and clears time, invokes, coroutines.</summary>
        public static void Reset()
        {
            s_InFrame = false;
            foreach (var r in Lifecycle.s_Roots.ToArray()) Lifecycle.DestroyNow(r);
            Lifecycle.s_Roots.Clear();
            Lifecycle.s_Components.Clear();
            Lifecycle.s_PendingDestroy.Clear();
            Lifecycle.s_DelayedDestroy.Clear();
            Coroutines.s_All.Clear();
            Invokes.s_All.Clear();
            Resources.ClearCache();
            Time.Reset();
            s_FixedAccum = 0;
            s_PendingScene = null;
            s_ActiveScene = "";
            SceneSettings = null;
            Stick = Vector2.zero;
            PendingRequests = 0;
            EventSystem.current = null;
            PlayerPrefs.Unload();
            Application.ClearLogHandlers();
        }

        // ---------------- what a person sees ----------------
        /// <summary>Every visible thing on screen, one line per object with its full path, indented by depth;
        /// then what the main camera shows of the world: each object with a renderer in its view.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (var r in Lifecycle.s_Roots.ToArray()) ShowTree(r, 0, sb, Segment(Lifecycle.s_Roots, r));
            var cam = Camera.main;
            if (cam == null) return sb.ToString();
            foreach (var r in Object.FindObjectsOfType<Renderer>())
            {
                var go = r.gameObject;
                Vector3 p = go.transform.position, sp = cam.WorldToScreenPoint(p);
                if (!r.enabled || sp.z <= 0 || sp.x < 0 || sp.x > cam.pixelWidth || sp.y < 0 || sp.y > cam.pixelHeight) continue;
                sb.Append(PathOf(go)).Append(" (").Append(F(p.x)).Append(", ").Append(F(p.z)).Append(')').Append(Hp(go));
                foreach (var ch in Children(go)) if (ch.activeInHierarchy && Describe(ch) is string d && d.Length > 0) sb.Append(' ').Append(d);
                sb.Append('\n');
            }
            return sb.ToString();
        }

        // The head-top hp bar of a hero or soldier: the hp the game keeps on its role script.
        static string Hp(GameObject go)
        {
            foreach (var c in go.m_Components)
            {
                var cur = c.GetType().GetField("Cur_hp");
                var max = c.GetType().GetField("Max_hp");
                if (cur != null && max != null) return " hp " + F(Convert.ToSingle(cur.GetValue(c))) + "/" + F(Convert.ToSingle(max.GetValue(c)));
            }
            return "";
        }

        // A path segment: the name, with "#k" for the k-th (k > 1) of same-named siblings.
        static string Segment(IEnumerable<GameObject> siblings, GameObject go)
        {
            int k = 0;
            foreach (var o in siblings) { if (o.m_Name == go.m_Name && !o.m_Destroyed && o.activeInHierarchy) k++; if (o == go) break; }
            return k > 1 ? go.m_Name + "#" + k : go.m_Name;
        }
        static string PathOf(GameObject go)
        {
            var parent = go.m_Transform.m_Parent?.m_GameObject;
            return parent == null ? Segment(Lifecycle.s_Roots, go) : PathOf(parent) + "/" + Segment(Children(parent), go);
        }
        static IEnumerable<GameObject> Children(GameObject go) { foreach (var ch in go.m_Transform.m_Children.ToArray()) yield return ch.m_GameObject; }

        static bool ShowTree(GameObject go, int depth, StringBuilder sb, string path)
        {
            if (go.m_Destroyed || !go.activeInHierarchy || go.GetComponent<Renderer>() != null) return false; // world objects: see Show
            if (DanielLochner.Assets.SimpleScrollSnap.SimpleScrollSnap.OffScreen(go)) return false;
            var cg = go.GetComponent<CanvasGroup>();
            if (cg != null && cg.enabled && cg.alpha <= 0f) return false;
            string desc = Describe(go);
            var sub = new StringBuilder();
            foreach (var ch in Children(go)) ShowTree(ch, depth + 1, sub, path + "/" + Segment(Children(go), ch));
            if (desc.Length == 0 && sub.Length == 0) return false;
            sb.Append(' ', depth * 2).Append(path);
            if (desc.Length > 0) sb.Append(' ').Append(desc);
            sb.Append('\n').Append(sub);
            return true;
        }

        static string Quote(string s) => "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n") + "\"";

        static string Describe(GameObject go)
        {
            var parts = new List<string>();
            foreach (var c in go.m_Components)
            {
                if (c.m_Destroyed) continue;
                switch (c)
                {
                    case Graphic g when g.enabled && g.color.a <= 0f:
                        break;
                    case Text t when t.enabled:
                        if (!string.IsNullOrEmpty(t.text)) parts.Add(Quote(t.text));
                        break;
                    case InputField f when f.enabled:
                        parts.Add("[input " + Quote(f.text) + (IsPressable(f) ? "" : " disabled") + "]");
                        break;
                    case Button b when b.enabled:
                        parts.Add(IsPressable(b) ? "[button]" : "[button disabled]");
                        break;
                    case Toggle tg when tg.enabled:
                        parts.Add("[toggle " + (tg.isOn ? "on" : "off") + (IsPressable(tg) ? "" : " disabled") + "]");
                        break;
                    case Slider s when s.enabled:
                        parts.Add("[slider " + F(s.value) + "/" + F(s.maxValue) + "]");
                        break;
                    case Image im when im.enabled:
                        if (im.activeSprite != null) parts.Add("<img " + im.activeSprite.name + (im.type == Image.Type.Filled && im.fillAmount < 1f ? " fill=" + F(im.fillAmount) : "") + ">");
                        break;
                    case RawImage ri when ri.enabled:
                        parts.Add("<raw " + (ri.texture != null ? ri.texture.name : "none") + ">");
                        break;
                    default:
                        // plug-in texts (TextMeshPro and the like) that expose a string "text"
                        if (c.GetType().Name.StartsWith("TextMeshPro") && (!(c is Behaviour bh) || bh.enabled))
                        {
                            var p = c.GetType().GetProperty("text");
                            if (p != null && p.GetValue(c) is string ts && ts.Length > 0) parts.Add(Quote(ts));
                        }
                        break;
                }
            }
            return string.Join(" ", parts);
        }

        static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

        /// <summary>A selectable can be pressed if it is interactable, enabled, active, and its CanvasGroups allow it.</summary>
        internal static bool IsPressable(Selectable s)
        {
            if (s == null || !s.enabled || !s.gameObject.activeInHierarchy || !s.interactable) return false;
            for (var t = s.transform; t != null; t = t.parent)
            {
                foreach (var g in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable || !g.blocksRaycasts) return false;
                    if (g.ignoreParentGroups) return true;
                }
            }
            return true;
        }

        static GameObject FindByPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            IEnumerable<GameObject> level = Lifecycle.s_Roots.ToArray();
            GameObject found = null;
            foreach (var part in path.Trim().Trim('/').Split('/'))
            {
                found = null;
                foreach (var o in level)
                    if (!o.m_Destroyed && o.activeInHierarchy && Segment(level, o) == part) { found = o; break; }
                if (found == null) return null;
                level = Children(found);
            }
            return found;
        }

        static void EnsureEventSystem()
        {
            if (EventSystem.current == null)
            {
                var go = new GameObject("EventSystem");
                go.AddComponent<EventSystem>();
                if (EventSystem.current == null) EventSystem.current = go.GetComponent<EventSystem>();
            }
        }

        /// <summary>Selects and presses the object at the full path (a Button's onClick, a Toggle's switch).</summary>
        public static void Click(string path) => Click(path, Console.Out);

        static bool Click(string path, TextWriter output)
        {
            var go = FindByPath(path);
            if (go == null) { output.WriteLine("no such object: " + path); return false; }
            EnsureEventSystem();
            EventSystem.current.SetSelectedGameObject(go);
            bool done = false;
            var data = new PointerEventData(EventSystem.current) { pointerPress = go, pointerEnter = go };
            var button = go.GetComponent<Button>();
            var toggle = go.GetComponent<Toggle>();
            if (button != null)
            {
                if (!IsPressable(button)) { output.WriteLine("not pressable: " + path); return false; }
                button.Press();
                done = true;
            }
            else if (toggle != null)
            {
                if (!IsPressable(toggle)) { output.WriteLine("not pressable: " + path); return false; }
                toggle.Press();
                done = true;
            }
            else
            {
                foreach (var c in go.GetComponents<Component>())
                {
                    if (c is IPointerDownHandler d) { Safe(() => d.OnPointerDown(data)); done = true; }
                }
                foreach (var c in go.GetComponents<Component>())
                {
                    if (c is IPointerUpHandler u) { Safe(() => u.OnPointerUp(data)); done = true; }
                    if (c is IPointerClickHandler h) { Safe(() => h.OnPointerClick(data)); done = true; }
                }
                var sel = go.GetComponent<Selectable>();
                if (sel != null) done = true;
            }
            if (!done) { output.WriteLine("nothing to press at: " + path); return false; }
            Lifecycle.ProcessDestroys();
            return true;
        }

        static void Safe(Action a) { try { a(); } catch (Exception e) { Lifecycle.LogException(e); } }

        /// <summary>Sets an InputField's text and fires its value-changed and end-edit events.</summary>
        public static void Type(string path, string text) => Type(path, text, Console.Out);

        static bool Type(string path, string text, TextWriter output)
        {
            var go = FindByPath(path);
            if (go == null) { output.WriteLine("no such object: " + path); return false; }
            var f = go.GetComponent<InputField>();
            if (f == null) { output.WriteLine("no input field at: " + path); return false; }
            if (!IsPressable(f)) { output.WriteLine("not editable: " + path); return false; }
            EnsureEventSystem();
            EventSystem.current.SetSelectedGameObject(go);
            f.text = text;
            Safe(() => f.onEndEdit.Invoke(f.text));
            Safe(() => f.onSubmit?.Invoke(f.text));
            return true;
        }

        /// <summary>Reads commands (show, click PATH, type PATH TEXT, stick X Y, wait SECONDS, quit) until quit or end of input.</summary>
        public static void RunCommands(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int sp = line.IndexOf(' ');
                string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant();
                string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
                try
                {
                    switch (cmd)
                    {
                        case "quit":
                        case "exit":
                            return;
                        case "show":
                            output.Write(Show());
                            output.WriteLine("--");
                            break;
                        case "click":
                            Click(rest, output);
                            RunUntilIdle();
                            break;
                        case "type":
                            {
                                // PATH TEXT; a path with spaces may be quoted
                                string p, t;
                                if (rest.StartsWith("\"")) { int q = rest.IndexOf('"', 1); p = q > 0 ? rest.Substring(1, q - 1) : rest.Trim('"'); t = q > 0 ? rest.Substring(q + 1).Trim() : ""; }
                                else { int s2 = rest.IndexOf(' '); p = s2 < 0 ? rest : rest.Substring(0, s2); t = s2 < 0 ? "" : rest.Substring(s2 + 1); }
                                if (t.Length >= 2 && t.StartsWith("\"") && t.EndsWith("\"")) t = t.Substring(1, t.Length - 2);
                                Type(p, t, output);
                                RunUntilIdle();
                                break;
                            }
                        case "stick":
                            {
                                var a = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                if (a.Length < 2 || !float.TryParse(a[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                                    || !float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
                                { output.WriteLine("usage: stick X Y"); break; }
                                Stick = new Vector2(x, y);
                                RunUntilIdle();
                                break;
                            }
                        case "wait":
                            {
                                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var s)) { output.WriteLine("usage: wait SECONDS"); break; }
                                Wait(s);
                                RunUntilIdle();
                                break;
                            }
                        default:
                            output.WriteLine("unknown command: " + cmd + " (show, click PATH, type PATH TEXT, stick X Y, wait SECONDS, quit)");
                            break;
                    }
                }
                catch (Exception e)
                {
                    output.WriteLine("error: " + e.Message);
                }
                output.Flush();
            }
        }
    }
}
