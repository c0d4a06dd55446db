/*
 * Laser attack that shows four EnemyLaser lines together for 3 s and then hides them. IsAttacking
 * stays set for a further 2 s, so a new attack can begin at most every 5 s. OnEnable hides the
 * lines so that an enemy re-enabled mid-attack starts with them off.
 */
using Sydelio.Common;
using System.Collections;
using UnityEngine;

public class Enemy12Attack : EnemyAttack
{
    #region INSPECTOR
    [SerializeField]
    private EnemyLaser _line1;
    [SerializeField]
    private EnemyLaser _line2;
    [SerializeField]
    private EnemyLaser _line3;
    [SerializeField]
    private EnemyLaser _line4;
    #endregion

    #region CONSTANT
    #endregion

    #region VARIABLE
    #endregion

    #region PROPERTIES
    #endregion

    private void OnEnable()
    {
        _line1.gameObject.SetActive(false);
        _line2.gameObject.SetActive(false);
        _line3.gameObject.SetActive(false);
        _line4.gameObject.SetActive(false);
    }

    #region PUBLIC_METHOD
    public override void Attack()
    {
        if (IsAttacking)
        {
            return;
        }
        // IsAttacking is set inside the coroutine, which starts running right away within
        // StartCoroutine, so a second call in the same frame is still refused.
        StartCoroutine(SpawnNormalBullet());
    }
    #endregion

    #region PRIVATE_METHOD
    private IEnumerator SpawnNormalBullet()
    {
        IsAttacking = true;
        _line1.ShowLaser();
        _line2.ShowLaser();
        _line3.ShowLaser();
        _line4.ShowLaser();
        // Lasers stay visible for 3 s before being switched off.
        yield return Yielders.Get(3f);
        _line1.gameObject.SetActive(false);
        _line2.gameObject.SetActive(false);
        _line3.gameObject.SetActive(false);
        _line4.gameObject.SetActive(false);
        // Cooldown after the lasers go off and before IsAttacking clears.
        yield return Yielders.Get(2f);
        IsAttacking = false;
    }
    #endregion

    #region CALLBACK
    #endregion
}
