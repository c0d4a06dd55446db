/*
 * Base behaviour for pooled bullets. Each frame it checks whether the bullet has left a box
 * centred on the origin, with half-sizes BulletMoveRangX and BulletMoveRangY from GameConfig, and
 * if so returns it to BulletPool.
 */
using Sydelio.Common;
using UnityEngine;

public class BulletMove : MonoBehaviour
{
    [HideInInspector] public Transform Trans;
    public float MoveSpeed = 5.0f;

    public virtual void Awake()
    {
        Trans = transform;
    }

    /// <summary>
    /// Subclasses move the bullet first and then call this method, so the bounds check sees the
    /// position for this frame.
    /// </summary>
    public virtual void Update()
    {
        if (Trans.position.x > GameConfig.Instance.BulletMoveRangX || Trans.position.x < -GameConfig.Instance.BulletMoveRangX
            || Trans.position.y > GameConfig.Instance.BulletMoveRangY || Trans.position.y < -GameConfig.Instance.BulletMoveRangY)
        {
            Singleton<BulletPool>.Instance.Pool.Despawn(Trans);
        }
    }
}
