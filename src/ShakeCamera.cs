using UnityEngine;

/// <summary>
/// 震屏: once enabled, jolts the camera around its place for duration seconds, then turns itself
/// off. It runs after CameraController has placed the camera for the frame.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    public float duration = 0.3f;
    public float strength = 0.4f;
    private float timer;

    private void OnEnable()
    {
        timer = duration;
    }

    private void LateUpdate()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            enabled = false;
            return;
        }
        // The jolt fades as the time runs out.
        float power = strength * timer / duration;
        transform.position += new Vector3(Random.Range(-power, power), Random.Range(-power, power), 0);
    }
}
