// Stands in for Unity's serialization: builds GameObject trees from the JSON view files (prefabs under
// Resources/, scenes under Scenes/), sets component fields by reflection, and deep-copies hierarchies for
// Instantiate (references inside the copy point into the copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        const BindingFlags Decl = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal sealed class Ctx
        {
            public string File;
            public GameObject Root;            // prefab file root
            public List<GameObject> Roots;     // scene roots
            public readonly List<KeyValuePair<object, JObject>> Pending = new List<KeyValuePair<object, JObject>>();
        }

        // ---------------- type lookup ----------------
        static Dictionary<string, Type> s_Types;
        static int s_AsmCount;
        static bool s_TriedGame;

        internal static Type ResolveType(string name)
        {
            if (!s_TriedGame)
            {
                s_TriedGame = true;
                try { Assembly.Load("GameScripts"); } catch { }
            }
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (s_Types == null || asms.Length != s_AsmCount)
            {
                s_AsmCount = asms.Length;
                var map = new Dictionary<string, Type>();
                var stubs = typeof(Object).Assembly;
                // game assemblies first, so their names win over stand-ins with the same short name
                foreach (var a in asms.OrderBy(a => a == stubs ? 1 : 0))
                {
                    if (a != stubs && !a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name)) continue;
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types)
                    {
                        if (t.FullName == null) continue;
                        map.TryAdd(t.FullName, t);
                        if (!map.TryGetValue(t.Name, out var old) || (!typeof(Component).IsAssignableFrom(old) && typeof(Component).IsAssignableFrom(t)))
                            map[t.Name] = t;
                    }
                }
                s_Types = map;
            }
            return s_Types.TryGetValue(name, out var r) ? r : null;
        }

        // ---------------- building ----------------
        internal static GameObject LoadPrefab(JObject jo, string file, string defaultName)
        {
            var ctx = new Ctx { File = file };
            if (jo["name"] == null) jo["name"] = defaultName;
            var root = BuildObject(jo, null, ctx, false);
            ctx.Root = root;
            Rectify(root, false);
            ApplyPending(ctx);
            return root;
        }

        internal static List<GameObject> BuildScene(JObject jo, string file)
        {
            var ctx = new Ctx { File = file, Roots = new List<GameObject>() };
            if (jo["roots"] is JArray arr)
                foreach (var r in arr.OfType<JObject>()) ctx.Roots.Add(BuildObject(r, null, ctx, false));
            foreach (var r in ctx.Roots) Rectify(r, false);
            ApplyPending(ctx);
            return ctx.Roots;
        }

        static void ApplyPending(Ctx ctx)
        {
            foreach (var p in ctx.Pending)
            {
                try { SetFields(p.Key, p.Value, ctx); }
                catch (Exception e) { Debug.LogError(ctx.File + ": " + p.Key + ": " + e.Message); }
            }
        }

        static bool IsUiType(Type t) => typeof(EventSystems.UIBehaviour).IsAssignableFrom(t) || t == typeof(Canvas) || t == typeof(CanvasGroup) || t == typeof(CanvasRenderer) || t == typeof(RectTransform);

        static GameObject BuildObject(JObject j, Transform parent, Ctx ctx, bool parentRect)
        {
            GameObject go;
            var comps = j["components"] as JArray;
            if (j["prefab"] != null)
            {
                string path = (string)j["prefab"];
                var asset = Resources.Load<GameObject>(path);
                if (asset == null)
                {
                    Debug.LogError(ctx.File + ": prefab '" + path + "' not found");
                    go = new GameObject(path.Split('/').Last(), false, parentRect);
                }
                else go = CloneTree(asset, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            }
            else
            {
                bool rect = j["rect"] != null ? (bool)j["rect"] : parentRect;
                var types = new List<Type>();
                if (comps != null)
                    foreach (var c in comps.OfType<JObject>())
                    {
                        var t = ResolveType((string)c["type"] ?? "");
                        if (t != null && IsUiType(t)) rect = true;
                    }
                go = new GameObject((string)j["name"] ?? "GameObject", false, rect);
            }
            if (j["name"] != null) go.m_Name = (string)j["name"];
            if (j["active"] != null) go.m_ActiveSelf = (bool)j["active"];
            if (j["tag"] != null) go.m_Tag = (string)j["tag"];
            if (j["layer"] != null) go.m_Layer = (int)j["layer"];
            var tr = go.m_Transform;
            if (j["position"] != null) tr.m_LocalPosition = (Vector3)ConvertToken(j["position"], typeof(Vector3), ctx);
            if (j["rotation"] != null) tr.m_LocalRotation = Quaternion.Euler((Vector3)ConvertToken(j["rotation"], typeof(Vector3), ctx));
            if (j["scale"] != null) tr.m_LocalScale = (Vector3)ConvertToken(j["scale"], typeof(Vector3), ctx);
            if (parent != null) { tr.m_Parent = parent; parent.m_Children.Add(tr); }

            if (comps != null)
                foreach (var c in comps.OfType<JObject>())
                {
                    string tn = (string)c["type"];
                    var t = ResolveType(tn ?? "");
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError(ctx.File + ": unknown component type '" + tn + "' on " + go.name); continue; }
                    Component comp;
                    if (typeof(Transform).IsAssignableFrom(t))
                    {
                        if (!t.IsInstanceOfType(go.m_Transform)) Lifecycle.ReplaceTransform(go, (Transform)Activator.CreateInstance(t, true));
                        comp = go.m_Transform;
                    }
                    else if (j["prefab"] != null && go.GetComponent(t) is Component existing && existing.GetType() == t) comp = existing;
                    else comp = Lifecycle.AddComponent(go, t, false);
                    if (comp != null) ctx.Pending.Add(new KeyValuePair<object, JObject>(comp, c));
                }
            if (j["children"] is JArray kids)
                foreach (var k in kids.OfType<JObject>()) BuildObject(k, go.m_Transform, ctx, go.m_Transform is RectTransform);
            return go;
        }

        /// <summary>UI objects get a RectTransform: those under a UI parent and those holding UI below them.</summary>
        static bool Rectify(GameObject go, bool parentRect)
        {
            bool rect = parentRect || go.m_Transform is RectTransform;
            bool below = false;
            foreach (var ch in go.m_Transform.m_Children.ToArray()) below |= Rectify(ch.m_GameObject, rect);
            if ((rect || below) && !(go.m_Transform is RectTransform) && go.m_Transform.GetType() == typeof(Transform))
            {
                Lifecycle.ReplaceTransform(go, new RectTransform());
                foreach (var ch in go.m_Transform.m_Children.ToArray()) Rectify(ch.m_GameObject, true);
            }
            return go.m_Transform is RectTransform;
        }

        // ---------------- fields ----------------
        internal static void SetFields(object target, JObject jo, Ctx ctx)
        {
            foreach (var p in jo.Properties())
            {
                if (p.Name == "type") continue;
                if (!SetMember(target, p.Name, p.Value, ctx))
                    Debug.LogWarning((ctx?.File ?? "") + ": " + target.GetType().Name + " has no field or property '" + p.Name + "'");
            }
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var f = t.GetField(name, Decl);
                if (f != null) return f;
            }
            return null;
        }
        static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var p = t.GetProperty(name, Decl);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        static bool SetMember(object target, string name, JToken value, Ctx ctx)
        {
            var f = FindField(target.GetType(), name);
            Type mt; Func<object> get; Action<object> set;
            if (f != null) { mt = f.FieldType; get = () => f.GetValue(target); set = v => f.SetValue(target, v); }
            else
            {
                var p = FindProperty(target.GetType(), name);
                if (p == null) return false;
                mt = p.PropertyType;
                get = p.GetGetMethod(true) != null ? () => p.GetValue(target) : (Func<object>)(() => null);
                set = p.GetSetMethod(true) != null ? v => p.SetValue(target, v) : (Action<object>)null;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(mt))
            {
                var ev = get() as UnityEventBase;
                if (ev == null)
                {
                    ev = (UnityEventBase)Activator.CreateInstance(mt, true);
                    set?.Invoke(ev);
                }
                AddPersistentCalls(ev, value, ctx);
                return true;
            }
            if (set == null) return false;
            set(ConvertToken(value, mt, ctx));
            return true;
        }

        static void AddPersistentCalls(UnityEventBase ev, JToken value, Ctx ctx)
        {
            var items = value is JArray a ? a.ToList() : new List<JToken> { value };
            foreach (var it in items.OfType<JObject>())
            {
                string tp = (string)it["target"] ?? "";
                var go = ResolvePath(tp, ctx);
                if (go == null) { Debug.LogError((ctx?.File ?? "") + ": event target '" + tp + "' not found"); continue; }
                ev.m_PersistentCalls.Add(new PersistentCall
                {
                    Target = go,
                    Method = (string)it["method"],
                    Arg = it["arg"],
                    HasArg = it["arg"] != null,
                    ArgRoot = ctx?.Root,
                });
            }
        }

        internal static GameObject ResolvePath(string path, Ctx ctx)
        {
            if (ctx == null) return path.Length > 0 ? GameObject.Find(path) : null;
            path = path ?? "";
            if (ctx.Roots != null)
            {
                var parts = path.Trim('/').Split(new[] { '/' }, 2);
                foreach (var r in ctx.Roots)
                    if (r.m_Name == parts[0])
                    {
                        if (parts.Length == 1) return r;
                        var t = r.m_Transform.Find(parts[1]);
                        if (t != null) return t.m_GameObject;
                    }
                return null;
            }
            if (ctx.Root == null) return null;
            if (path.Length == 0) return ctx.Root;
            var found = ctx.Root.m_Transform.Find(path);
            if (found == null)
            {
                var parts = path.Split(new[] { '/' }, 2);
                if (parts[0] == ctx.Root.m_Name) found = parts.Length == 1 ? ctx.Root.m_Transform : ctx.Root.m_Transform.Find(parts[1]);
            }
            return found?.m_GameObject;
        }

        static float[] Floats(JToken t)
        {
            if (t is JArray a) return a.Select(x => (float)x).ToArray();
            if (t is JObject o)
            {
                var keys = new[] { "x", "y", "z", "w", "r", "g", "b", "a", "width", "height" };
                var l = new List<float>();
                foreach (var k in keys) if (o[k] != null) l.Add((float)o[k]);
                return l.ToArray();
            }
            if (t.Type == JTokenType.Float || t.Type == JTokenType.Integer) return new[] { (float)t };
            return new float[0];
        }
        static float At(float[] f, int i, float d = 0) => i < f.Length ? f[i] : d;

        internal static object ConvertToken(JToken tok, Type t, Ctx ctx)
        {
            if (tok == null || tok.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            var nt = Nullable.GetUnderlyingType(t);
            if (nt != null) return ConvertToken(tok, nt, ctx);
            if (t == typeof(string)) return tok.Type == JTokenType.String ? (string)tok : tok.ToString(Newtonsoft.Json.Formatting.None);
            if (t.IsEnum)
            {
                if (tok.Type == JTokenType.String) return Enum.Parse(t, (string)tok, true);
                return Enum.ToObject(t, (long)tok);
            }
            if (t.IsPrimitive || t == typeof(decimal)) return tok.ToObject(t);
            if (t == typeof(Vector2)) { var f = Floats(tok); return new Vector2(At(f, 0), At(f, 1)); }
            if (t == typeof(Vector3)) { var f = Floats(tok); return new Vector3(At(f, 0), At(f, 1), At(f, 2)); }
            if (t == typeof(Quaternion)) { var f = Floats(tok); return f.Length == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(At(f, 0), At(f, 1), At(f, 2)); }
            if (t == typeof(Rect)) { var f = Floats(tok); return new Rect(At(f, 0), At(f, 1), At(f, 2), At(f, 3)); }
            if (t == typeof(Color) || t == typeof(Color32))
            {
                Color c;
                if (tok.Type == JTokenType.String) { if (!ColorUtility.TryParseHtmlString((string)tok, out c)) c = Color.white; }
                else
                {
                    var f = Floats(tok);
                    bool bytes = f.Any(x => x > 1f);
                    float s = bytes ? 1f / 255f : 1f;
                    c = new Color(At(f, 0) * s, At(f, 1) * s, At(f, 2) * s, f.Length > 3 ? f[3] * s : 1f);
                }
                return t == typeof(Color32) ? (object)(Color32)c : c;
            }
            if (typeof(GameObject) == t || typeof(Component).IsAssignableFrom(t) || t.IsInterface && tok.Type == JTokenType.String)
            {
                string path = (string)tok;
                GameObject go;
                if (path.StartsWith("res:")) go = Resources.Load<GameObject>(path.Substring(4));
                else go = ResolvePath(path, ctx);
                if (go == null) { Debug.LogWarning((ctx?.File ?? "") + ": reference '" + path + "' not found"); return null; }
                if (t == typeof(GameObject)) return go;
                var comp = t == typeof(Transform) ? go.m_Transform : (object)go.m_Components.FirstOrDefault(c => t.IsInstanceOfType(c));
                if (comp == null) Debug.LogWarning((ctx?.File ?? "") + ": '" + path + "' has no " + t.Name);
                return comp;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                string path = (string)tok;
                if (path.StartsWith("res:")) path = path.Substring(4);
                return Resources.Load(path, t);
            }
            if (t.IsArray && tok is JArray arr)
            {
                var et = t.GetElementType();
                var a = Array.CreateInstance(et, arr.Count);
                for (int i = 0; i < arr.Count; i++) a.SetValue(ConvertToken(arr[i], et, ctx), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && tok is JArray larr)
            {
                var et = t.GetGenericArguments()[0];
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in larr) l.Add(ConvertToken(x, et, ctx));
                return l;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(t))
            {
                var ev = (UnityEventBase)Activator.CreateInstance(t, true);
                AddPersistentCalls(ev, tok, ctx);
                return ev;
            }
            if (tok is JObject jo && (t.IsClass || t.IsValueType) && t.Namespace?.StartsWith("System") != true && t.Namespace?.StartsWith("Newtonsoft") != true)
            {
                object inst = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null || t.IsValueType
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                SetFields(inst, jo, ctx);
                return inst;
            }
            return tok.ToObject(t);
        }

        /// <summary>Converts a plain value (SendMessage argument, event value) to a parameter type.</summary>
        internal static object ConvertPlain(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return v is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, v);
            if (t == typeof(string)) return Convert.ToString(v, CultureInfo.InvariantCulture);
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        // ---------------- copying ----------------
        internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneGo(src, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
            return root;
        }

        static GameObject CloneGo(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var st = src.m_Transform;
            var dst = new GameObject(src.m_Name, false, st is RectTransform);
            if (st.GetType() != typeof(Transform) && st.GetType() != typeof(RectTransform))
                Lifecycle.ReplaceTransform(dst, (Transform)Activator.CreateInstance(st.GetType(), true));
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.m_Tag = src.m_Tag;
            dst.m_Layer = src.m_Layer;
            var dt = dst.m_Transform;
            dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && dt is RectTransform dr)
            {
                dr.m_SizeDelta = sr.m_SizeDelta; dr.m_AnchorMin = sr.m_AnchorMin; dr.m_AnchorMax = sr.m_AnchorMax; dr.m_Pivot = sr.m_Pivot;
            }
            map[src] = dst;
            map[st] = dt;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = dst;
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                dst.m_Components.Add(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var ch in st.m_Children)
            {
                if (ch.m_Destroyed) continue;
                var cc = CloneGo(ch.m_GameObject, map, pairs);
                cc.m_Transform.m_Parent = dt;
                dt.m_Children.Add(cc.m_Transform);
            }
            return dst;
        }

        static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);

        /// <summary>
        /// Every instance field that is not readonly, const, NonSerialized or a delegate is copied,
        /// private fields included. Unity's Instantiate carries over only serialized fields (public
        /// ones, or those marked SerializeField).
        /// </summary>
        internal static void CopyFields(object s, object d, Dictionary<object, object> map, int depth)
        {
            for (var t = s.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Decl))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (TryClone(f.GetValue(s), map, depth, out var v)) f.SetValue(d, v);
                }
            }
        }

        static bool TryClone(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return true;
            if (t.IsValueType) return true;
            if (depth > 8) return false;
            if (v is UnityEventBase ev) { result = ev.CloneWith(map); return true; }
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { if (!TryClone(a.GetValue(i), map, depth + 1, out var e)) return false; na.SetValue(e, i); }
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) { if (!TryClone(x, map, depth + 1, out var e)) return false; nl.Add(e); }
                result = nl;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass && t.Namespace?.StartsWith("System") != true && !typeof(Delegate).IsAssignableFrom(t))
            {
                object inst = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, inst, map, depth + 1);
                result = inst;
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is a shallow MemberwiseClone, so reference-type fields stay shared with the source
        /// asset. Unity's Instantiate of an asset copies its serialized data instead.
        /// </summary>
        internal static object CloneAsset(Object o)
        {
            var mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return mc.Invoke(o, null);
        }
    }

    // ---------------- Resources ----------------
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        internal static void ClearCache()
        {
            s_Prefabs.Clear();
            s_Assets.Clear();
        }

        static string Find(string path, params string[] exts)
        {
            foreach (var e in exts)
            {
                var f = Path.Combine(EngineHost.ContentRoot, "Resources", path + e);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            var type = systemTypeInstance ?? typeof(Object);
            string json = Find(path, ".json");
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = json != null ? LoadPrefab(path, json) : null;
                if (go == null) { Debug.LogWarning("Resources.Load: no prefab " + path); return null; }
                return type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string txt = Find(path, ".txt", ".bytes", ".csv", ".xml");
                if (type == typeof(Object) && json != null && txt == null && LooksLikeView(json)) return LoadPrefab(path, json);
                var file = json != null && txt == null ? json : txt ?? json;
                if (file == null) return null;
                string key = "TextAsset:" + path;
                if (!s_Assets.TryGetValue(key, out var ta))
                    s_Assets[key] = ta = new TextAsset(File.ReadAllBytes(file), path.Split('/').Last());
                return ta;
            }
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
            // art: a blank placeholder named after its path
            string k = type.FullName + ":" + path;
            // Unity's Resources.Load returns null when nothing exists at the path. Here a blank
            // instance is made even when no file exists, and it is cached per type and path, so
            // later loads return that same object.
            if (!s_Assets.TryGetValue(k, out var asset))
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.m_Name = path;
                s_Assets[k] = asset;
            }
            return asset;
        }

        static bool LooksLikeView(string file)
        {
            try
            {
                var tok = JToken.Parse(File.ReadAllText(file));
                return tok is JObject o && (o["components"] != null || o["children"] != null || o["prefab"] != null);
            }
            catch { return false; }
        }

        static GameObject LoadPrefab(string path, string file)
        {
            if (s_Prefabs.TryGetValue(path, out var go) && !go.m_Destroyed) return go;
            JObject jo;
            try { jo = JObject.Parse(File.ReadAllText(file)); }
            catch (Exception e) { Debug.LogError("Resources.Load: bad JSON in " + file + ": " + e.Message); return null; }
            s_Prefabs[path] = null;
            go = ViewLoader.LoadPrefab(jo, file, path.Split('/').Last());
            s_Prefabs[path] = go;
            return go;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(EngineHost.ContentRoot, "Resources", path ?? "");
            var list = new List<Object>();
            if (!Directory.Exists(dir)) return list.ToArray();
            foreach (var f in Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal))
            {
                var rel = (path.Trim('/') + "/" + Path.GetFileNameWithoutExtension(f)).Trim('/');
                var o = Load(rel, type);
                if (o != null && type.IsInstanceOfType(o)) list.Add(o);
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        /// <summary>
        /// The load runs synchronously and the request is marked done before it is returned. In
        /// Unity the request finishes in the background, so isDone starts false.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { m_Asset = Load(path, type) };
            r.SetDone();
            return r;
        }
        /// <summary>
        /// The body is empty, so nothing is released. Unity's UnloadAsset frees the asset's loaded
        /// data from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// Nothing is freed, and the returned operation is already done. Unity's version unloads
        /// unreferenced assets and finishes over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var a = new AsyncOperation(); a.SetDone(); return a; }
    }
}
