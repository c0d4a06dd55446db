/*
 * Declares a separate BasePool subtype with no members of its own.
 */
using UnityEngine;

public class EnemyBulletPool : SpaceShooter.BasePool<EnemyBulletPool>
{
}
