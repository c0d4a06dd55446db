/*
 * Base drone behaviour. It holds the fire rate and damage set from upgrade data, and while
 * IsAttacking its Update calls Attack at most once per FireRate, which subclasses override to
 * fire. StartAttack also activates the object, and Hide both stops and deactivates it.
 */
using UnityEngine;

public class DroneAttack : MonoBehaviour
{
    public bool IsAttacking;
    protected float AttackTime;
    public float FireRate;
    public float Damage = 0.5f;

    public void SetAttackData(float fireRate, float damage)
    {
        FireRate = fireRate;
        Damage = damage;
    }

    public virtual void StartAttack()
    {
        gameObject.SetActive(true);
        IsAttacking = true;
    }

    public virtual void StopAttack()
    {
        IsAttacking = false;
    }

    public void Hide()
    {
        StopAttack();
        gameObject.SetActive(false);
    }

    public virtual void Update()
    {
        if (!IsAttacking)
        {
            return;
        }

        // The comparison is strict, so with FireRate 0.5 and a last shot at 2.0, the next shot
        // fires on the first frame after 2.5.
        if (Time.time - AttackTime > FireRate)
        {
            AttackTime = Time.time;
            Attack();
        }
    }

    public virtual void Attack()
    {
    }
}
