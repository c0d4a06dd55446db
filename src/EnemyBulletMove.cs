/*
 * Serves as the base for pooled enemy bullets. Awake caches the transform and records the
 * inspector MoveSpeed, and each OnEnable restores that speed so changes from an earlier use don't
 * carry over. Update returns the bullet to the pool once it leaves the origin-centred rectangle
 * ±BulletMoveRangX by ±BulletMoveRangY. Both SetDirect overloads only log an error unless a
 * subclass overrides them.
 */
using UnityEngine;

public class EnemyBulletMove : MonoBehaviour
{
    [HideInInspector] public Transform Trans;
    private float _baseSpeed;
    public float MoveSpeed = 5f;
    public virtual void OnEnable()
    {
        // On first activation, Unity runs Awake before OnEnable, so _baseSpeed is already set
        // here.
        MoveSpeed = _baseSpeed;
    }

    public virtual void Awake()
    {
        _baseSpeed = MoveSpeed;
        Trans = transform;
    }

    public virtual void Update()
    {
        if (Trans.position.x > GameConfig.Instance.BulletMoveRangX ||
            Trans.position.x < -GameConfig.Instance.BulletMoveRangX ||
            Trans.position.y > GameConfig.Instance.BulletMoveRangY ||
            Trans.position.y < -GameConfig.Instance.BulletMoveRangY)
        {
            EnemyBulletPool.Instance.Pool.Despawn(Trans);
        }
    }

    public virtual void SetDirect(Vector2 direction, bool isNorimalLize = true)
    {
        Sydelio.Common.Logs.LogError("Havent override yet");
    }

    public virtual void SetDirect(float angle)
    {
        Sydelio.Common.Logs.LogError("Havent override yet");
    }

    /// <summary>
    /// This gives the same reset as OnEnable and can be called while the bullet stays active.
    /// </summary>
    public virtual void ResetMoveSpeed()
    {
        MoveSpeed = _baseSpeed;
    }
}
