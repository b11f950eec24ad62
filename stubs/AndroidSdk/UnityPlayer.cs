// Stands in for com.unity3d.player.UnityPlayer, the Java side of the Unity player on a phone: its
// currentActivity and UnitySendMessage, by which native code answers the game. A message is queued and
// delivered on the main thread at the next frame (after a delay if one is given) to the scripts on the
// GameObject with that name (failing that, the one carrying the script of that class name), as
// Unity's SendMessage would; until then it counts as a pending request, so the host keeps running
// frames until the answer is in.
using System;
using UnityEngine;

namespace AndroidSdk
{
    public class UnityPlayer
    {
        public static MainActivity currentActivity => MainActivity.instance;

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnitySendMessage(gameObjectName, methodName, message, 0f);
        }

        // delay is in seconds of real (unscaled) game time.
        internal static void UnitySendMessage(string gameObjectName, string methodName, string message, float delay)
        {
            WorldRunner.Post(delay, () =>
            {
                GameObject receiver = GameObject.Find(gameObjectName);
                if (receiver == null)
                {
                    // Scenes that name the object differently: the script of that class name.
                    foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
                    {
                        if (script.GetType().Name == gameObjectName)
                        {
                            receiver = script.gameObject;
                            break;
                        }
                    }
                }
                if (receiver == null)
                {
                    Debug.LogWarning("UnitySendMessage: object " + gameObjectName + " not found!");
                    return;
                }
                receiver.SendMessage(methodName, message ?? "");
            });
        }
    }
}
