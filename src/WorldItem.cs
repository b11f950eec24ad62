/*
 * A base class that turns the object each frame to match the main camera's forward direction, then
 * passes the frame time to subclasses through OnUpdate.
 */
using UnityEngine;

public class WorldItem : MonoBehaviour
{
    protected Camera camera;



    void Update()
    {
        // The camera is fetched once CameraController exists, then kept.
        if (camera == null && CameraController.Instance)
            camera = CameraController.Instance.maincam;
        if (camera != null)
        {
            transform.forward = camera.transform.forward;
        }

        OnUpdate(Time.deltaTime);
    }

    protected virtual void OnUpdate(float deltaTime)
    {

    }
}
