/*
 * Carries a player shot's damage and owner index. On any trigger contact it applies that damage
 * according to the other collider's tag, spawns the owner's hit effect and returns itself to the
 * bullet pool.
 */
using System;
using Sydelio.Common;
using UnityEngine;

public class PlayerBullet : MonoBehaviour
{
    public Transform Trans;
    public int PlayerId;
    public GameObject HitEnemyEffect;
    public float Dam;
    public SpriteRenderer Render;
    public Action OnDie;

    [SerializeField] private TrailRenderer _trail;

    void Awake()
    {
        Trans = transform;
    }

    private void OnEnable()
    {
        // Pooled bullets are reused, so the trail is cleared to avoid a streak from their last
        // position.
        if(_trail != null)
            _trail.Clear();
    }

    public void InitBullet(float dame, int playerIndex, Sprite sprite)
    {
        Dam = dame;
        // The sprite is swapped only when the owning ship changes, and a null sprite keeps the
        // current one.
        if (PlayerId != playerIndex)
        {
            if (sprite != null)
            {
                Render.sprite = sprite;
            }
            PlayerId = playerIndex;
        }
    }

    public void SetDamage(float damage)
    {
        Dam = damage;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!gameObject.activeInHierarchy)
            return;

        if (coll.tag.Equals(GameTag.Shield))
        {
            coll.GetComponent<BossShield>().TakeDamage(Dam, false);
        }
        if (coll.tag.Equals(GameTag.EnemyTag))
        {
            coll.GetComponent<EnemyTriggerDam>().TakeDamage(Dam);
        }
        // The shield and enemy checks stand alone, while rock, boss and gift box form one chain in
        // which the boss tag applies no damage.
        if (coll.tag.Equals(GameTag.Rock))
        {
            coll.GetComponent<EnemyBase>().TakeDamage(Dam,false);
        }
        else if (coll.tag.Equals(GameTag.BossTag))
        {
            
        }
        else if(coll.tag.Equals(GameTag.GiftBoxTag))
        {
            coll.GetComponent<GiftBox>().OnHitBullet(Dam);
        }

        // This runs for every contact regardless of tag, so the bullet is consumed by whatever it
        // touches.
        Singleton<EffectPool>.Instance.Pool.Spawn(GameConfig.Instance.PlayerBulletHitEffects[PlayerId], transform.position);

        Singleton<BulletPool>.Instance.Pool.Despawn(Trans);
    }
}
