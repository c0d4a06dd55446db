/*
 * Attack that, after a 0.8 s wind-up, fires _shootTime volleys 0.1 s apart. In each volley every
 * attack effect fires a fan of _bulletNumber bullets centred on -90°, spanning 2 × _diffAngle. A 2
 * s cooldown follows before IsAttacking clears.
 */
using Sydelio.Common;
using System.Collections;
using UnityEngine;

public class Enemy46Attack : EnemyAttack
{
    #region INSPECTOR
    [SerializeField]
    private int _shootTime;
    [SerializeField]
    private int _bulletNumber;
    [SerializeField]
    private float _diffAngle;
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
            StartCoroutine(SpawnBullet());
        }
    }
    #endregion

    #region PRIVATE_METHOD
    private IEnumerator SpawnBullet()
    {
        yield return Yielders.Get(.8f);
        // Example: _diffAngle 30 and _bulletNumber 4 give a 15° step.
        var anglePerBullet = (_diffAngle * 2) / _bulletNumber;
        for (var i = 0; i < _shootTime; i++)
        {
            for (var j = 0; j < AttackEffect.Length; j++)
            {
                // Starts half a step in from the fan edge so the fan is centred on -90°. Example:
                // with a 15° step the bullets fire at -112.5°, -97.5°, -82.5° and -67.5°.
                var angle = -90 - _diffAngle + anglePerBullet / 2;
                for (var a = 0; a < _bulletNumber; a++)
                {
                    var bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(BaseBulletPrefab).transform;
                    bulletTrans.position = AttackEffect[j].transform.position;
                    bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(angle);
                    angle += anglePerBullet;
                }
            }
            // Gap between volleys, taken after every volley including the last.
            yield return Yielders.Get(0.1f);
        }
        yield return Yielders.Get(2f);
        IsAttacking = false;
    }

    #endregion

    #region CALLBACK
    #endregion
}
