// Stands in for UnityEngine's small static services and plain types: attributes, asset types (Sprite,
// Texture, Texture2D, RenderTexture, AudioClip, Material, Font, TextAsset),
// PlayerPrefs, Application, RuntimePlatform, SystemInfo, Screen, Canvas, CanvasGroup, CanvasRenderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    // ---------- attributes ----------
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    /// <summary>
    /// The tooltip text is dropped. Unity's TooltipAttribute keeps it in its tooltip field.
    /// </summary>
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type constructor exists here. Unity's RequireComponent can also take two or
        /// three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    // ---------- asset types: plain Objects, placeholders named after their path ----------
    public class Texture : Object
    {
        public virtual int width { get; set; } = 64;
        public virtual int height { get; set; } = 64;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D() { }
    }
    public class RenderTexture : Texture
    {
        public int depth { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; name = "RenderTexture"; }
        internal RenderTexture() { }
    }
    public sealed class Sprite : Object
    {
        internal Texture2D m_Texture;
        internal Rect m_Rect = new Rect(0, 0, 64, 64);
        internal Sprite() { }
        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
    }
    public class Material : Object
    {
        internal Material() { }
    }
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; } = 1f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { m_Name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 1f };
    }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public struct CharacterInfo
    {
        public int advance { get; set; }
    }
    public sealed class Font : Object
    {
        public int fontSize { get; set; } = 14;
        /// <summary>
        /// Empty here: no font texture is filled, and GetCharacterInfo below answers for every
        /// character regardless.
        /// </summary>
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) => GetCharacterInfo(ch, out info, size, FontStyle.Normal);
        /// <summary>
        /// Always returns true, with an advance estimated by CharWidth. Unity returns false for a
        /// character not yet in the font texture.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            if (size <= 0) size = fontSize;
            info = new CharacterInfo { advance = CharWidth(ch, size) };
            return true;
        }
        /// <summary>Width the stand-in uses for one character: full size for wide (CJK) characters, about half for others.</summary>
        internal static int CharWidth(char ch, int size)
        {
            if (ch == '\n') return 0;
            bool wide = ch >= 0x2E80;
            return wide ? size : (int)Math.Round(size * 0.55);
        }
    }
    public class TextAsset : Object
    {
        internal string m_Text;
        internal byte[] m_Bytes;
        internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; m_Name = name; }
        public string text => m_Text ?? (m_Bytes != null ? Encoding.UTF8.GetString(m_Bytes) : "");
        public override string ToString() => text;
    }

    // ---------- PlayerPrefs: a JSON file in EngineHost.DataPath ----------
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Data;
        static readonly object s_Lock = new object();
        internal static string FilePath => Path.Combine(EngineHost.DataPath, "playerprefs.json");

        static Dictionary<string, object> Data
        {
            get
            {
                if (s_Data != null) return s_Data;
                s_Data = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                    {
                        var jo = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(FilePath));
                        foreach (var p in jo.Properties())
                        {
                            switch (p.Value.Type)
                            {
                                case Newtonsoft.Json.Linq.JTokenType.Integer: s_Data[p.Name] = (int)(long)p.Value; break;
                                case Newtonsoft.Json.Linq.JTokenType.Float: s_Data[p.Name] = (float)(double)p.Value; break;
                                default: s_Data[p.Name] = (string)p.Value; break;
                            }
                        }
                    }
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
                return s_Data;
            }
        }
        internal static void Unload() { lock (s_Lock) s_Data = null; }

        /// <summary>
        /// Each setter writes the whole file at once through Save. Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { lock (s_Lock) { Data[key] = value; Save(); } }
        public static void SetString(string key, string value) { lock (s_Lock) { Data[key] = value ?? ""; Save(); } }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { lock (s_Lock) return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) { lock (s_Lock) return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { lock (s_Lock) return Data.ContainsKey(key); }
        public static void Save()
        {
            lock (s_Lock)
            {
                try
                {
                    Directory.CreateDirectory(EngineHost.DataPath);
                    File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot write " + FilePath + ": " + e.Message); }
            }
        }
    }

    // ---------- Application / platform ----------
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        /// <summary>
        /// Taken from the UNITY_PLATFORM environment variable by enum name, ignoring case, and
        /// Android otherwise. Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform
        {
            get
            {
                var s = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
                if (!string.IsNullOrEmpty(s) && Enum.TryParse<RuntimePlatform>(s, true, out var p)) return p;
                return RuntimePlatform.Android;
            }
        }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        // Raised by Debug.LogError / LogException (and so for exceptions caught in the player loop).
        public static event LogCallback logMessageReceived;
        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
        internal static void ClearLogHandlers() => logMessageReceived = null;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Comes from UNITY_DEVICE_ID, else a fixed string. Unity derives it from the device.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? "standin-device-0001";
    }

    /// <summary>
    /// Empty here. Unity's Screen has width, height, resolution and orientation members.
    /// </summary>
    public static class Screen
    {
    }

    // ---------- Canvas family (UnityEngine namespace in Unity) ----------
    public sealed class Canvas : Behaviour
    {
    }
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;
        [SerializeField] bool m_IgnoreParentGroups;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; set => m_IgnoreParentGroups = value; }
    }
    public sealed class CanvasRenderer : Component
    {
    }
}
