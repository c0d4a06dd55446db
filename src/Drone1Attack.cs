/*
 * A drone attack that fires one pooled bullet straight up from the drone's position, carrying the
 * drone's Damage. The pool container for the serialized prefab is looked up once in Start and
 * reused by every Attack call.
 */
using Sydelio.Common;
using UnityEngine;

public class Drone1Attack : DroneAttack
{
    [SerializeField]
    private GameObject _bulletPrefab;

    private Transform _bullet;
    private PoolContainer poolContainer;

    void Start()
    {
        poolContainer = Singleton<DroneBulletPool>.Instance.Pool.GetPoolContainer(_bulletPrefab.gameObject);
    }

    /// <summary>
    /// The direction is set on every spawn because a reused bullet keeps whatever direction it had
    /// during its previous use.
    /// </summary>
    public override void Attack()
    {
        _bullet = poolContainer.Spawn(null).transform;
        _bullet.position = transform.position;
        _bullet.GetComponent<DroneBulletMoveDirect>().SetDirect(Vector2.up);
        _bullet.GetComponent<DroneBullet>().Dam = Damage;
    }
}
