/*
 * A BasePool subtype with no members of its own; PlayerRocket despawns into it.
 */
using UnityEngine;

public class BulletPool : SpaceShooter.BasePool<BulletPool>
{
}
