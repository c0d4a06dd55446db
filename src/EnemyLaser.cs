/*
 * Laser of Enemy12Attack. ShowLaser switches it on: a thin warning line first, then a beam along
 * its local down axis that shoots the player down while he is inside it, until the attack hides
 * the laser again.
 */
using System.Collections;
using Sydelio.Common;
using UnityEngine;

public class EnemyLaser : MonoBehaviour
{
    [SerializeField] private LineRenderer _line;
    [SerializeField] private float _length = 15f;
    [SerializeField] private float _warningTime = 1f;
    [SerializeField] private float _warningWidth = 0.05f;
    [SerializeField] private float _width = 0.4f;

    public void ShowLaser()
    {
        gameObject.SetActive(true);
        StartCoroutine(Fire());
    }

    /// <summary>
    /// Runs on this object, so hiding the laser ends it.
    /// </summary>
    private IEnumerator Fire()
    {
        _line.SetPosition(0, Vector3.zero);
        _line.SetPosition(1, Vector3.down * _length);
        _line.startWidth = _warningWidth;
        _line.enabled = true;
        yield return Yielders.Get(_warningTime);

        _line.startWidth = _width;
        while (true)
        {
            if (LaserScript.IsHitPlayer(transform, _length, _width))
            {
                PlayerController.Instance.HitPlayer();
            }
            yield return null;
        }
    }
}
