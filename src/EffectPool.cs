/*
 * Spawns the warning-wave prefab with a null second argument and moves it to plus or minus the
 * CameraService width on x, keeping y and z.
 */
using UnityEngine;
using Sydelio;
using Sydelio.Common;

public class EffectPool : SpaceShooter.BasePool<EffectPool>
{
    [SerializeField] private GameObject warningWavePrefab;

    public Transform ShowWarningWave(Vector3 position)
    {
        var tran = Pool.Spawn(warningWavePrefab, null).transform;
        var width = Service<CameraService>.Instance.GetWidth();

        // A negative x becomes -width and zero or positive becomes +width, so with width 5 an x of
        // -0.1 becomes -5.
        if (position.x < 0)
        {
            position.x = -width;
        }
        else
        {
            position.x = width;
        }

        tran.position = position;

        return tran;
    }
}
