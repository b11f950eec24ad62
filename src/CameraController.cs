/*
 * Keeps the camera at a fixed offset from the assigned player every frame and uses DOTween to
 * animate the field of view between a narrow and a wide value. Start sets the narrow value, then
 * schedules the widen 0.1 s later. Other code reaches the camera through the static Instance,
 * which is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour
{
    public GameObject mainplayer;
    public bool ispulling = false;

    /// <summary>
    /// Write-only property: assigning through it also passes the player to GuideModel when Is_guild
    /// is true, while writing the public mainplayer field directly skips that step.
    /// </summary>
    public GameObject Mainplayer
    {
        set
        {
            mainplayer = value;
            if (GuideModel.Instance.Is_guild)
            {
                GuideModel.Instance.Player = mainplayer;
            }
        }
    }

    public static CameraController Instance { get; private set; }

    private Vector3 offset = new Vector3(76.6F, 81.9F, 0F);
    private float fieldofviewmin = 13f;
    private float fieldofviewmax = 18f;
    private float followSpeed = 7f;
    private float _pointY = 0;
    private float enemyKillShakeDuration = 3f;
    private float enemyKillShakeStrength = 3f;
    private float enemyKillShakeVibratio = 2f;
    private float enemyKillShakeRandomness = 90f;
    [HideInInspector]
    public Camera maincam;


    private void Awake()
    {
        Instance = this;
        maincam = this.GetComponent<Camera>();
    }

    private void OnDestroy()
    {
        CameraController.Instance = null;
    }

    void Start()
    {
        maincam.fieldOfView = fieldofviewmin;
        // Invoke looks up the method by its string name, so renaming pullout makes this call
        // quietly do nothing.
        this.Invoke("pullout", 0.1f);
    }

    /// <summary>
    /// Runs after every Update, so the position uses where the player ended up this frame; Unity's
    /// null check stops the follow once the player object is destroyed.
    /// </summary>
    void LateUpdate()
    {
        if (mainplayer)
            this.transform.position = mainplayer.transform.position + offset;

    }

    public void pullin(float pullintime)
    {
        maincam.DOFieldOfView(fieldofviewmin, pullintime);
    }

    public void pullout()
    {
        maincam.DOFieldOfView(fieldofviewmax, 2f);
    }

    /// <summary>
    /// Requires a ShakeCamera component on this same object; enabling it starts the shake.
    /// </summary>
    public void shakingcamera()
    {
        this.GetComponent<ShakeCamera>().enabled = true;
    }

    public void zhendong()
    {
        // Vibration is requested only when shakeswitch is exactly 1.
        if (Gameconfig.Instance.shakeswitch == 1)
        {
            AdControl.Instance.zhendong(100);
        }
    }

    void OnDrawGizmos()
    {
    }
}
