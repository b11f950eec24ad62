// Stands in for Unity Sample Assets' cross-platform input
// (UnitySampleAssets.CrossPlatformInput.CrossPlatformInputManager): virtual buttons and axes by
// name, set by on-screen controls (the game's ButtonHandler) and read back by name.
using System.Collections.Generic;

namespace UnitySampleAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetButtonDown(string name)
        {
            buttons[name] = true;
        }

        public static void SetButtonUp(string name)
        {
            buttons[name] = false;
        }

        public static void SetAxisPositive(string name)
        {
            axes[name] = 1f;
        }

        public static void SetAxisNegative(string name)
        {
            axes[name] = -1f;
        }

        public static void SetAxisZero(string name)
        {
            axes[name] = 0f;
        }

        public static bool GetButton(string name)
        {
            bool down;
            return buttons.TryGetValue(name, out down) && down;
        }

        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }
    }
}
