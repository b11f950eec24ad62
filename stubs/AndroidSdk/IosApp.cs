// Stands in for the iPhone app's native side: once the Unity player has started, it hands the game the
// device id by UnitySendMessage to the object carrying IosCallUnityMethod (GetDevice), which signs in.
using UnityEngine;

namespace AndroidSdk
{
    public static class IosApp
    {
        public static void PlayerStarted()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                UnityPlayer.UnitySendMessage("IosCallUnityMethod", "GetDevice", MainActivity.instance.getDeviceId());
        }
    }
}
