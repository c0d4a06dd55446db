/*
 * Damage part of an enemy: a child collider tagged "E" that passes the hits it takes to the
 * EnemyBase it belongs to. Boss parts (BossBase.Part) are these; IsPart marks a part that still
 * hangs on its boss and can be aimed at.
 */
using System;
using UnityEngine;

public class EnemyTriggerDam : MonoBehaviour
{
    [NonSerialized] public EnemyBase EnemyBase;
    [HideInInspector] public bool IsPart = true;

    /// <summary>
    /// The owner is the nearest EnemyBase on this object or above it.
    /// </summary>
    public virtual void Awake()
    {
        EnemyBase = GetComponentInParent<EnemyBase>();
    }

    /// <summary>
    /// Called by BossBase each time the boss is spawned, once the part is back under ViewObj.
    /// </summary>
    public virtual void Init()
    {
        if (!EnemyBase)
        {
            EnemyBase = GetComponentInParent<EnemyBase>();
        }
        IsPart = true;
    }

    public virtual void TakeDamage(float damage)
    {
        if (EnemyBase)
        {
            EnemyBase.TakeDamage(damage);
        }
    }
}
