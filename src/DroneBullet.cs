/*
 * Handles a drone projectile's hit. Any trigger contact deals Dam, chosen by the collider's tag,
 * to a shield, an enemy, an R-tagged EnemyBase or a gift box. It then spawns a hit effect and
 * either returns the bullet to the pool or, when OnDie has subscribers, leaves that cleanup to
 * them.
 */
using Sydelio.Common;
using UnityEngine;

public class DroneBullet : MonoBehaviour
{
    public float Dam;
    public GameObject HitEnemyEffect;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!gameObject.activeInHierarchy)
            return;
        if (coll.tag.Equals(GameTag.Shield))
            coll.GetComponent<BossShield>().TakeDamage(Dam);
        if (coll.tag.Equals(GameTag.EnemyTag))
            coll.GetComponent<EnemyTriggerDam>().EnemyBase.TakeDamage(Dam);
        if (coll.tag.Equals(GameTag.Rock))
            coll.GetComponent<EnemyBase>().TakeDamage(Dam);
        if (coll.tag.Equals(GameTag.GiftBoxTag))
            coll.GetComponent<GiftBox>().OnHitBullet(Dam);
        // The effect spawns and the bullet ends on every trigger contact, even one whose tag
        // matched none of the above.
        var hitEffect = EffectPool.Instance.Pool.Spawn(HitEnemyEffect).transform;
        hitEffect.position = transform.position;
        // DroneRocketBullet subscribes here to delay its own despawn after a hit.
        if (OnDie == null)
            DroneBulletPool.Instance.Pool.Despawn(transform);
        else
            OnDie();
    }

    public System.Action OnDie;
}
