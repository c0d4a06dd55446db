/*
 * Despawns the effect into the EffectPool once the Yielders wait for LiveTime, started on every
 * enable, completes.
 */
using System.Collections;
using Sydelio.Common;
using UnityEngine;

public class AutoDestroyEffect : MonoBehaviour
{
    private float _startTime = 0.0f;

    [SerializeField] private float LiveTime = 1;

    private void OnEnable()
    {
        StartCoroutine(ShutDown());
    }

    private IEnumerator ShutDown()
    {
        yield return Yielders.Get(LiveTime);
        Singleton<EffectPool>.Instance.Pool.Despawn(transform);
    }
}
