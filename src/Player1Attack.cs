/*
 * Uses the shared ship attack, and at start ensures a capacity of 100 in the bullet pool and 40 in
 * this ship's hit-effect pool, chosen by its sibling index.
 */
using Sydelio.Common;
using UnityEngine;

public class Player1Attack : PlayerAttack
{
    public override void Start()
    {
        base.Start();
        BulletPool.Instance.Pool.GetPoolContainer(BulletPrefab).EnsureCapacity(100);
        EffectPool.Instance.Pool.GetPoolContainer(GameConfig.Instance.PlayerBulletHitEffects[transform.GetSiblingIndex()]).EnsureCapacity(40);
    }
}
