/*
 * Handles a bullet's trigger contact: it calls HitPlayer when the collider has the player tag, and
 * it returns the bullet to the pool whatever it touched.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public float Dam = 1;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // This guard stops a contact on an inactive object from hitting or despawning a second
        // time.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (coll.tag.Equals(GameTag.PlayerTag))
        {
            //  check attack player
            PlayerController.Instance.HitPlayer();
        }
        EnemyBulletPool.Instance.Pool.Despawn(transform);
    }
}
