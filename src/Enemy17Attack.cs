/*
 * Attack that, after a 0.8 s wind-up, fires a fan of _numberBullet bullets from every attack
 * effect. The fan is centred on -90° and spans 2 × _diffAngle. IsAttacking then stays set for
 * another 2 s.
 */
using Sydelio.Common;
using System.Collections;
using UnityEngine;

public class Enemy17Attack : EnemyAttack
{
    #region INSPECTOR
    /// <summary>
    /// With the defaults, 5 bullets share 120°, so they sit 24° apart.
    /// </summary>
    [SerializeField]
    private int _numberBullet = 5;
    [SerializeField]
    private float _diffAngle = 60;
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
        // Example: (60 × 2) / 5 = 24°. A count of 0 gives infinity here, but then the inner loop
        // fires nothing.
        float anglePerBullet = (_diffAngle * 2) / _numberBullet;
        for (var i = 0; i < AttackEffect.Length; i++)
        {
            // Half a step in from -90 - _diffAngle, so the fan is centred on -90° for any count:
            // with the defaults it starts at -138° and ends at -42°.
            var angle = -90 - _diffAngle + anglePerBullet / 2;
            for (var j = 0; j < _numberBullet; j++)
            {
                // Every attack effect gets the same fan, so the total is _numberBullet times the
                // number of attack points.
                var bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(BaseBulletPrefab).transform;
                bulletTrans.position = AttackEffect[i].transform.position;
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(angle);
                angle += anglePerBullet;
            }

        }

        // Cooldown after the fans, before Attack is accepted again.
        yield return Yielders.Get(2f);
        IsAttacking = false;
    }
    #endregion

    #region CALLBACK
    #endregion
}
