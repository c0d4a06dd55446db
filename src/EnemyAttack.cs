/*
 * Weapon of a regular enemy. The wave loader calls Attack on the enemies it picks each attack
 * round; subclasses fire their own bullet patterns from BaseBulletPrefab at the AttackEffect
 * points and use IsAttacking to refuse a new attack while one runs.
 */
using UnityEngine;

public abstract class EnemyAttack : MonoBehaviour
{
    #region INSPECTOR
    public GameObject BaseBulletPrefab;
    /// <summary>
    /// Muzzle effects; their positions are where the bullets start.
    /// </summary>
    public GameObject[] AttackEffect;
    #endregion

    #region VARIABLE
    [HideInInspector] public bool IsAttacking;
    #endregion

    #region PUBLIC_METHOD
    public virtual void Attack()
    {
    }
    #endregion

    #region PRIVATE_METHOD
    /// <summary>
    /// Restarts every muzzle effect by switching it off and on.
    /// </summary>
    protected void ActiveAllEfx()
    {
        for (var i = 0; i < AttackEffect.Length; i++)
        {
            if (AttackEffect[i] == null)
            {
                continue;
            }
            AttackEffect[i].SetActive(false);
            AttackEffect[i].SetActive(true);
        }
    }

    /// <summary>
    /// An enemy killed mid-attack stops its attack coroutine, so the flag is cleared here for the
    /// next use of the pooled enemy.
    /// </summary>
    private void OnDisable()
    {
        IsAttacking = false;
    }
    #endregion
}
