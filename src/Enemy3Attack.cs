/*
 * Attack that, after a 0.8 s wind-up, fires three bullets from each attack effect: one straight
 * down and two turned 15° either side. It sets each bullet's z rotation to match its direction.
 * There is no IsAttacking check, so each call starts a new spread.
 */
using DG.Tweening;
using Sydelio.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy3Attack : EnemyAttack
{
    #region INSPECTOR
    #endregion

    #region CONSTANT
    #endregion

    #region VARIABLE
    Vector3 _direct1 = Vector3.down;
    /// <summary>
    /// The values set here are replaced in Awake.
    /// </summary>
    Vector3 _direct2 = new Vector3(-0.3f, 1);
    Vector3 _direct3 = new Vector3(0.3f, 1);
    #endregion

    #region PROPERTIES
    #endregion

    #region PUBLIC_METHOD
    private void Awake()
    {
        // GameHelper.Rotate turns the down vector by +15° and -15°, giving the two side
        // directions.
        _direct2 = GameHelper.Rotate(_direct1, 15);
        _direct3 = GameHelper.Rotate(_direct1, -15);
    }
    public override void Attack()
    {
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
        for (var i = 0; i < AttackEffect.Length; i++)
        {
            var bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(BaseBulletPrefab).transform;
            bullet.position = AttackEffect[i].transform.position;
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(_direct1);
            // Z rotations of -90°, -105° and -75° match down and down turned by ∓15°, paired with
            // _direct1, _direct3 and _direct2.
            bullet.eulerAngles = new Vector3(0, 0, -90);

            bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(BaseBulletPrefab).transform;
            bullet.position = AttackEffect[i].transform.position;
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(_direct3);
            bullet.eulerAngles = new Vector3(0, 0, -105);

            bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(BaseBulletPrefab).transform;
            bullet.position = AttackEffect[i].transform.position;
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(_direct2);
            bullet.eulerAngles = new Vector3(0, 0, -75);
        }
    }
    #endregion

    #region CALLBACK
    #endregion
}
