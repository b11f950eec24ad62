// Stands in for zFrame's on-screen joystick (zFrame.UI.Joystick). Its value is the stick the
// host sets with the command `stick X Y` (UnityEngine.EngineHost.Stick), at most length 1;
// it reads zero while the joystick is inactive.
using UnityEngine;

namespace zFrame.UI
{
    public class Joystick : MonoBehaviour
    {
        public Vector2 Value { get; private set; }

        private void Update()
        {
            Vector2 v = EngineHost.Stick;
            float len = (float)System.Math.Sqrt(v.x * v.x + v.y * v.y);
            if (len > 1f) v = new Vector2(v.x / len, v.y / len);
            Value = v;
        }

        private void OnDisable()
        {
            Value = new Vector2(0f, 0f);
        }
    }
}
