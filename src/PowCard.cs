/*
 * POW card skill. Its values are the damage, the kills needed to charge it and the blast radius.
 * Once the player has shot down that many enemies, the POW icon shows (CardEffectController
 * activates this object); using it hits every enemy and gift box within the radius of the ship,
 * hides the icon and starts charging again.
 */
using System.Collections.Generic;
using System.Linq;
using Sydelio.Common;
using UnityEngine;

public class PowCard : MonoBehaviour
{
    [SerializeField] private GameObject _powEffect;

    /// <summary>
    /// The card of the current run; a destroyed scene's card compares equal to null.
    /// </summary>
    private static PowCard _current;

    private float _damage;
    private int _killNeeded;
    private float _radius;
    private int _killCount;

    /// <summary>
    /// Values are damage, kills needed and radius, e.g. 200, 15 and 2.5.
    /// </summary>
    public void SetData(List<float> cardNumeral)
    {
        _damage = cardNumeral.Count > 0 ? cardNumeral[0] : 0;
        _killNeeded = cardNumeral.Count > 1 ? Mathf.RoundToInt(cardNumeral[1]) : 0;
        _radius = cardNumeral.Count > 2 ? cardNumeral[2] : 0;
        _killCount = 0;
        _current = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called for every enemy the player shoots down; kills while the icon already shows do not
    /// count.
    /// </summary>
    public static void CountKill()
    {
        if (_current == null || _current._killNeeded <= 0 || _current.gameObject.activeSelf)
        {
            return;
        }

        _current._killCount++;
        var cardEffect = Singleton<CardEffectController>.Instance;
        if (_current._killCount >= _current._killNeeded && cardEffect)
        {
            cardEffect.ShowCanUsePOW();
        }
    }

    public void ActivePow()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        var center = PlayerController.Instance.transform.position;
        if (_powEffect)
        {
            Singleton<EffectPool>.Instance.Pool.Spawn(_powEffect, center);
        }

        foreach (var container in Singleton<EnemyPool>.Instance.Pool.GetContainer())
        {
            // Copied first, since the damage below may send enemies back to the pool.
            foreach (var enemy in container.Value.GetSpawnedEnumerable().ToList())
            {
                if (Vector2.Distance(enemy.transform.position, center) > _radius)
                {
                    continue;
                }
                if (enemy.CompareTag(GameTag.GiftBoxTag))
                {
                    enemy.GetComponent<GiftBox>().OnHitBullet(_damage);
                }
                else
                {
                    enemy.GetComponent<EnemyBase>().TakeDamage(_damage, true);
                }
            }
        }

        _killCount = 0;
        gameObject.SetActive(false);
    }
}
