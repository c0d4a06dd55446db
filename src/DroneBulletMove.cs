/*
 * Base movement for drone bullets, which moves nothing itself. Each frame, after a subclass has
 * moved the bullet, it returns the bullet to the drone pool once it leaves the rectangle of
 * ±BulletMoveRangX by ±BulletMoveRangY around the origin.
 */
using Sydelio.Common;
using UnityEngine;

public class DroneBulletMove : MonoBehaviour
{
    [HideInInspector] public Transform Trans;
    public float MoveSpeed = 5;

    public virtual void Awake()
    {
        Trans = transform;
    }

    public virtual void Update()
    {
        if (Trans.position.x > GameConfig.Instance.BulletMoveRangX ||
            Trans.position.x < -GameConfig.Instance.BulletMoveRangX
            || Trans.position.y > GameConfig.Instance.BulletMoveRangY ||
            Trans.position.y < -GameConfig.Instance.BulletMoveRangY)
            DroneBulletPool.Instance.Pool.Despawn(Trans);
    }
}
