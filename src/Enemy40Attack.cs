/*
 * Attack that waits 0.8 s and then fires three straight-down bullets from the first attack effect.
 * IsAttacking blocks a new attack until then.
 */
using Sydelio.Common;
using System.Collections;
using UnityEngine;

public class Enemy40Attack : EnemyAttack
{
    #region INSPECTOR
    int NumberBullet;
    [SerializeField]
    private float _anglePerBullet = 15;
    #endregion

    #region CONSTANT
    #endregion

    #region VARIABLE
    #endregion

    #region PROPERTIES
    #endregion
    private void OnEnable()
    {
        NumberBullet = Mathf.FloorToInt(360 / _anglePerBullet);
    }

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
        var offset = new Vector3();
        // offset stays zero and there is no wait between spawns, so all three bullets appear at
        // the same point in the same frame.
        for (var i = 0; i < 3; i++)
        {
            var bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(BaseBulletPrefab).transform;
            bullet.position = AttackEffect[0].transform.position + offset;
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(Vector2.down);
        }
        // Cleared right after the spawns, with no cooldown after the wind-up.
        IsAttacking = false;
    }
    #endregion

    #region CALLBACK
    #endregion
}
