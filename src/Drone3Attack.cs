/*
 * Fires one pooled bullet per base-class fire tick, spawned at the drone, turned to 90 degrees
 * about z and given the drone's current Damage.
 */
using Sydelio.Common;
using UnityEngine;

public class Drone3Attack : DroneAttack
{
    [SerializeField] private GameObject _bulletPrefab;
    private Transform _bullet;

    public override void Attack()
    {
        _bullet = DroneBulletPool.Instance.Pool.Spawn(_bulletPrefab).transform;
        _bullet.position = transform.position;
        _bullet.transform.eulerAngles = new Vector3(0, 0, 90);
        _bullet.GetComponent<DroneBullet>().Dam = Damage;
    }
}
