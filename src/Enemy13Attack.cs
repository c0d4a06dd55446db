/*
 * Laser attack that switches on four LaserScript lines and runs each one's ShowLaser coroutine,
 * then holds IsAttacking for 5 s. This component switches the lines off only in OnEnable; while an
 * attack runs, their display is left to the ShowLaser coroutines.
 */
using Sydelio.Common;
using System.Collections;
using UnityEngine;

public class Enemy13Attack : EnemyAttack
{
    #region INSPECTOR
    [SerializeField]
    private LaserScript _line1;
    [SerializeField]
    private LaserScript _line2;
    [SerializeField]
    private LaserScript _line3;
    [SerializeField]
    private LaserScript _line4;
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
        StartCoroutine(SpawnNormalBullet());
    }
    #endregion

    #region PRIVATE_METHOD
    private IEnumerator SpawnNormalBullet()
    {
        IsAttacking = true;
        // The lines are switched on before their ShowLaser coroutines start.
        _line1.gameObject.SetActive(true);
        _line2.gameObject.SetActive(true);
        _line3.gameObject.SetActive(true);
        _line4.gameObject.SetActive(true);
        // ShowLaser runs on this component, so it stops if this object is disabled, not just the
        // line.
        StartCoroutine(_line1.ShowLaser());
        StartCoroutine(_line2.ShowLaser());
        StartCoroutine(_line3.ShowLaser());
        StartCoroutine(_line4.ShowLaser());
        // A fixed 5 s before the next attack, whatever the lasers' own timing.
        yield return Yielders.Get(5f);
        IsAttacking = false;
    }
    #endregion

    #region CALLBACK
    #endregion
}
