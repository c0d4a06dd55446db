/*
 * Attack that, after a 0.8 s wind-up, fires _shootTime volleys of one straight-down bullet per
 * attack effect, _fireRate apart. IsAttacking clears after the wait that follows the last volley.
 */
using Sydelio.Common;
using System.Collections;
using UnityEngine;

public class Enemy38Attack : EnemyAttack
{
    #region INSPECTOR
    /// <summary>
    /// Starts at 0 in code, and with 0 only the wind-up runs before IsAttacking clears.
    /// </summary>
    [SerializeField]
    private int _shootTime;
    [SerializeField]
    private float _fireRate = 0.2f;
    #endregion

    #region CONSTANT
    #endregion

    #region VARIABLE
    #endregion

    #region PROPERTIES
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
        yield return Yielders.Get(.8f);
        // Example: _shootTime 3 and _fireRate 0.2 give three volleys, with IsAttacking clearing
        // 0.8 + 0.6 = 1.4 s after Attack.
        for (var j = 0; j < _shootTime; j++)
        {
            for (var i = 0; i < AttackEffect.Length; i++)
            {//each shoot
                var bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(BaseBulletPrefab).transform;
                bullet.position = AttackEffect[i].transform.position;
                bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(Vector2.down);
            }
            yield return Yielders.Get(_fireRate);
        }
        IsAttacking = false;
    }
    #endregion

    #region CALLBACK
    #endregion
}
