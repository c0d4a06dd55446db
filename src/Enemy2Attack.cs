/*
 * Attack that fires one straight-down bullet from each attack effect in turn. Each bullet comes
 * after its own 0.8 s wait, so the points fire 0.8 s apart.
 */
using Sydelio.Common;
using System.Collections;
using UnityEngine;

public class Enemy2Attack : EnemyAttack
{
    #region INSPECTOR
    #endregion

    #region CONSTANT
    #endregion

    #region VARIABLE
    #endregion

    #region PROPERTIES
    #endregion

    #region PUBLIC_METHOD
    /// <summary>
    /// There is no IsAttacking check here, so every call starts another sequence alongside any that
    /// is still running.
    /// </summary>
    public override void Attack()
    {
        ActiveAllEfx();
        if (BaseBulletPrefab != null)
        {
            StartCoroutine(SpawnNormalBullet());
        }
    }
    #endregion

    #region PRIVATE_METHOD
    private IEnumerator SpawnNormalBullet()
    {
        for (var i = 0; i < AttackEffect.Length; i++)
        {
            // The wait comes before each shot. Example: three attack points fire at 0.8 s, 1.6 s
            // and 2.4 s.
            yield return Yielders.Get(.8f);
            var bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(BaseBulletPrefab).transform;
            bullet.position = AttackEffect[i].transform.position;
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(Vector2.down);
        }
    }
    #endregion

    #region CALLBACK
    #endregion
}
