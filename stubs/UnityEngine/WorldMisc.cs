// Stands in for small engine types with no behaviour of their own here: AssetBundle (a blank
// placeholder), Input and KeyCode (nothing is ever pressed: the host drives the game through its
// commands) and Gizmos (editor drawing, no-ops).
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
    }

    public enum KeyCode
    {
        None = 0,
        F12 = 293,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
