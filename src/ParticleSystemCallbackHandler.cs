/*
 * Returns finished effects for reuse: Awake sets the stop action to Callback so Unity calls
 * OnParticleSystemStopped. That method despawns the object named siwangkuloutou into the fightpool
 * pool and deactivates any other object.
 */
using PathologicalGames;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemCallbackHandler : MonoBehaviour
{
    private SpawnPool fightpool;

    private void Awake()
    {
        ParticleSystem.MainModule main = GetComponent<ParticleSystem>().main;
        main.stopAction = ParticleSystemStopAction.Callback;
        fightpool = PoolManager.Pools["fightpool"];
    }

    private void OnParticleSystemStopped()
    {
        if (gameObject.name == "siwangkuloutou")
        {
            fightpool.Despawn(transform);
            return;
        }
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
    }
}
