/*
 * Attack that, after a 0.8 s wind-up, fires three pairs of downward bullets from the first attack
 * effect, one pair on each side of it. IsAttacking blocks a new attack until the last pair has
 * fired and its wait has passed.
 */
using Sydelio.Common;
using System.Collections;
using UnityEngine;

public class Enemy10Attack : EnemyAttack
{
    #region INSPECTOR
    /// <summary>
    /// Horizontal distance of each bullet of a pair from the attack point.
    /// </summary>
    [SerializeField]
    private float _offsetX = 0.3f;
    [SerializeField]
    private float _fireRate = 0.2f;
    #endregion

    #region CONSTANT
    #endregion

    #region VARIABLE
    #endregion

    #region PUBLIC_METHOD
    public override void Attack()
    {
        if (IsAttacking)
        {
            return;
        }
        IsAttacking = true;
        ActiveAllEfx();
        if (BaseBulletPrefab != null)
        {
            StartCoroutine(SpawnNormalBullets());
        }
    }
    #endregion

    #region PRIVATE_METHOD
    private IEnumerator SpawnNormalBullets()
    {
        // Example with the defaults: pairs at x ±0.3 fire 0.2 s apart, and IsAttacking clears 0.8
        // + 3 × 0.2 = 1.4 s after Attack.
        yield return _windUpWait;
        var offset = new Vector3();
        for (var i = 0; i < 3; i++)
        {
            offset.x = -_offsetX;
            var bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(BaseBulletPrefab).transform;
            bullet.position = AttackEffect[0].transform.position + offset;
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(Vector2.down);

            offset.x = _offsetX;
            bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(BaseBulletPrefab).transform;
            bullet.position = AttackEffect[0].transform.position + offset;
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(Vector2.down);
            yield return Yielders.Get(_fireRate);

        }
        IsAttacking = false;
    }
    #endregion

    #region CALLBACK
    #endregion

    /// <summary>
    /// One cached wait shared by every instance, since a WaitForSeconds can be yielded many times.
    /// </summary>
    private static readonly WaitForSeconds _windUpWait = Yielders.Get(0.8f);
}
