/*
 * Declares a separate BasePool subtype with no members of its own.
 */
using UnityEngine;

public class DroneBulletPool : SpaceShooter.BasePool<DroneBulletPool>
{
}
