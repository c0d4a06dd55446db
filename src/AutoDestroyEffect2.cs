/*
 * Times an effect from each enable. After LiveTime seconds it stops every ParticleSystem on the
 * object and its descendants, then despawns it into the EffectPool _delayRemoveTime seconds later.
 * OnEnable resets the clock and the stop flag, so a pooled instance restarts its cycle.
 */
using Sydelio.Common;
using UnityEngine;

public class AutoDestroyEffect2 : MonoBehaviour
{
    [SerializeField] private float LiveTime = 1;
    [SerializeField] private float _delayRemoveTime = 2f;

    private float startTime = 0.0f;
    private bool _isStop = false;
    private void OnEnable()
    {
        startTime = Time.time;
        _isStop = false;
    }
    private void Update()
    {
        if (_isStop)
        {
            // Timed from enable, _delayRemoveTime after the stop: with LiveTime 1 and delay 2, it
            // stops at 1 s and despawns at 3 s.
            if(Time.time - startTime >= (_delayRemoveTime + LiveTime))        
                Singleton<EffectPool>.Instance.Pool.Despawn(transform);
            return;
        }

        if(Time.time - startTime >= LiveTime)
        {
            StopEffect(transform);
            _isStop = true;
        }
    }
    /// <summary>
    /// Walks depth-first through all descendants, stopping each ParticleSystem it finds.
    /// </summary>
    void StopEffect(Transform t)
    {
        ParticleSystem pa = t.GetComponent<ParticleSystem>();
        if (pa != null)
        {
            pa.Stop();
        }

        foreach (Transform child in t)
        {
            StopEffect(child);
        }
    }
}
