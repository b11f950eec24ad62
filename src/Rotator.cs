/*
 * Spins the object around its local Y axis at Y_angle degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float Y_angle = 40;

    private void Update()
    {
        transform.Rotate(new Vector3(0, Y_angle, 0) * Time.deltaTime);
    }
}
