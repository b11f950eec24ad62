/*
 * A pooled floating damage number. Create spawns it from the "fightpool" pool, and Setup sets its
 * text, size, colour, draw order and starting velocity. Update moves it with a velocity that
 * decays, grows it for the first half of its one-second timer and then shrinks it. Once the timer
 * passes zero, Update fades the alpha and returns the object to the pool. Because instances are
 * reused, Setup resets every per-popup field on each spawn.
 */
using UnityEngine;
using PathologicalGames;
using CodeMonkey.Utils;
using TMPro;

public class DamagePopup : MonoBehaviour
{
    private SpawnPool fightpool;

    /// <summary>
    /// Setup is called without ismainplayer, so popups made here always get the ColorEnemy colour.
    /// </summary>
    public static DamagePopup Create(Transform pfDamagePopup, Vector3 position, string damageAmount, bool isCriticalHit)
    {
        Transform damagePopupTransform = PoolManager.Pools["fightpool"].Spawn(pfDamagePopup, position, Quaternion.identity);
        DamagePopup damagePopup = damagePopupTransform.GetComponent<DamagePopup>();
        damagePopup.Setup(damageAmount, isCriticalHit);
        return damagePopup;
    }

    /// <summary>
    /// This counter is shared by all popups, so each newly set-up popup draws above the ones before
    /// it.
    /// </summary>
    private static int sortingOrder;

    private const float DISAPPEAR_TIMER_MAX = 1f;

    private TextMeshPro textMesh;
    private float disappearTimer;
    private Color textColor;
    private Vector3 moveVector;
    private Color ColorMainPlayer;
    private Color ColorEnemy;
    private void Awake()
    {
        textMesh = transform.GetComponent<TextMeshPro>();
        // Parsed once in Awake, which runs only once for each pooled object and not on each
        // respawn.
        ColorMainPlayer = UtilsClass.GetColorFromString("E51919");
        ColorEnemy = UtilsClass.GetColorFromString("6EFF58");
    }

    public void Setup(string damageAmount, bool isCriticalHit, bool ismainplayer = false)
    {
        fightpool = PoolManager.Pools["fightpool"];
        textMesh.SetText(damageAmount);
        if (!isCriticalHit)
        {
            //normal hit
            textMesh.fontSize = 8;
        }
        else
        {
            textMesh.fontSize = 18;
        }

        textColor = ismainplayer ? ColorMainPlayer : ColorEnemy;
        textColor.a = 1f;
        textMesh.color = textColor;
        disappearTimer = DISAPPEAR_TIMER_MAX;

        sortingOrder++;
        textMesh.sortingOrder = sortingOrder;

        // The starting velocity is (42, 60, 0) units per second, since 0.7×60 = 42; the scale
        // restarts at 0.1 on each reuse.
        moveVector = new Vector3(.7f, 1f) * 60f;
        transform.localScale = 0.1f * Vector3.one;
    }

    private void Update()
    {
        transform.position += moveVector * Time.deltaTime;
        // Each frame the speed is scaled by (1 − 8·dt); at 60 fps that is about 0.867 per frame,
        // so the speed roughly halves within five frames.
        moveVector -= moveVector * 8f * Time.deltaTime;

        // With a one-second timer, the popup grows by 1 unit per second while the timer is above
        // 0.5 s, taking scale from 0.1 to about 0.6. It then shrinks back toward 0.1.
        if (disappearTimer > DISAPPEAR_TIMER_MAX * .5f)
        {
            // First half of the popup lifetime
            float increaseScaleAmount = 1f;
            transform.localScale += Vector3.one * increaseScaleAmount * Time.deltaTime;
        }
        else
        {
            // Second half of the popup lifetime
            float decreaseScaleAmount = 1f;
            transform.localScale -= Vector3.one * decreaseScaleAmount * Time.deltaTime;
        }


        disappearTimer -= Time.deltaTime;
        if (disappearTimer < 0)
        {
            // Start disappearing
            float disappearSpeed = 10f;
            // Alpha falls from 1 at 10 per second, so the fade lasts about 0.1 s; the object is
            // despawned once alpha drops below 0.
            textColor.a -= disappearSpeed * Time.deltaTime;
            textMesh.color = textColor;
            if (textColor.a < 0)
            {
                fightpool.Despawn(this.transform);
            }
        }
    }
}
