/*
 * Forwards UI events to CrossPlatformInputManager by virtual button or axis name, passed as a
 * string. The two button methods set pressed and released states, and the three axis methods set
 * an axis positive, zero or negative.
 */
namespace UnitySampleAssets.CrossPlatformInput
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class ButtonHandler : MonoBehaviour
    {
        public void SetDownState(string name)
        {
            CrossPlatformInputManager.SetButtonDown(name);

        }

        public void SetUpState(string name)
        {
            CrossPlatformInputManager.SetButtonUp(name);

        }

        public void SetAxisPositiveState(string name)
        {
            CrossPlatformInputManager.SetAxisPositive(name);
        }

        public void SetAxisNeutralState(string name)
        {
            CrossPlatformInputManager.SetAxisZero(name);
        }

        public void SetAxisNegativeState(string name)
        {
            CrossPlatformInputManager.SetAxisNegative(name);
        }
    }
}
