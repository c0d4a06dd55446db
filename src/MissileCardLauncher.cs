/*
 * Missiles card skill. Its values are each missile's damage, the number of missiles and the time
 * over which they leave. The missile prefab is a homing player bullet (PlayerRocket with
 * PlayerBullet), spawned from the bullet pool at the launcher, which follows the ship.
 */
using System.Collections;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

public class MissileCardLauncher : MonoBehaviour
{
    [SerializeField] private GameObject _missilePrefab;

    private float _damage = 100f;
    private int _numberMissile = 5;
    private float _duration = 1f;

    /// <summary>
    /// Values are damage, number of missiles and duration, e.g. 150, 6 and 2.
    /// </summary>
    public void SetData(List<float> cardNumeral)
    {
        if (cardNumeral.Count > 0) _damage = cardNumeral[0];
        if (cardNumeral.Count > 1) _numberMissile = Mathf.RoundToInt(cardNumeral[1]);
        if (cardNumeral.Count > 2) _duration = cardNumeral[2];
    }

    /// <summary>
    /// Run by CardEffectController after it activates the launcher; the missiles leave evenly over
    /// the duration and the launcher hides at the end.
    /// </summary>
    public IEnumerator Lauchmissiles()
    {
        var wait = Yielders.Get(_numberMissile > 1 ? _duration / _numberMissile : 0f);
        for (var i = 0; i < _numberMissile; i++)
        {
            var missile = Singleton<BulletPool>.Instance.Pool.Spawn(_missilePrefab);
            missile.transform.position = transform.position;
            missile.transform.eulerAngles = Vector3.zero;
            var bullet = missile.GetComponent<PlayerBullet>();
            if (bullet)
            {
                bullet.SetDamage(_damage);
            }
            yield return wait;
        }

        gameObject.SetActive(false);
    }
}
