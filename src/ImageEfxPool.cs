/*
 * Declares a separate BasePool subtype with no members of its own.
 */
using UnityEngine;
using Sydelio.Common;

public class ImageEfxPool : SpaceShooter.BasePool<ImageEfxPool>
{
}
