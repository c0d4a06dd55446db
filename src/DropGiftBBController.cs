/*
 * Reward drop shown when a boss-battle boss dies. BossBattleController clones it at the boss and
 * calls DropGift (a chest kind 1 Bad, 2 Normal, 3 Good, and how many) or DropCurrency (gems, and
 * gold in hundreds). It scatters one icon per reward (at most maxIcon) within radius of the boss
 * over scatterTime, then flies them all to the target over flyTime and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

public class DropGiftBBController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _iconTemplate;
    /// <summary>
    /// Chest sprites for kinds 1, 2 and 3.
    /// </summary>
    [SerializeField] private Sprite[] _giftSprites;
    [SerializeField] private Sprite _gemSprite;
    [SerializeField] private Sprite _coinSprite;

    private void Awake()
    {
        _iconTemplate.gameObject.SetActive(false);
    }

    public void DropGift(Transform target, int kindOfGift, int count, float scatterTime, float radius, int maxIcon, float flyTime)
    {
        var sprite = kindOfGift >= 1 && kindOfGift <= _giftSprites.Length ? _giftSprites[kindOfGift - 1] : null;
        var icons = new List<Sprite>();
        AddIcons(icons, sprite, count, maxIcon);
        StartCoroutine(Drop(target, icons, scatterTime, radius, flyTime));
    }

    public void DropCurrency(Transform target, int gem, int goldHundreds, float scatterTime, float radius, int maxIcon, float flyTime)
    {
        var icons = new List<Sprite>();
        AddIcons(icons, _gemSprite, gem, maxIcon);
        AddIcons(icons, _coinSprite, goldHundreds, maxIcon);
        StartCoroutine(Drop(target, icons, scatterTime, radius, flyTime));
    }

    private static void AddIcons(List<Sprite> icons, Sprite sprite, int count, int maxIcon)
    {
        for (var i = 0; i < count && i < maxIcon; i++)
        {
            icons.Add(sprite);
        }
    }

    private IEnumerator Drop(Transform target, List<Sprite> sprites, float scatterTime, float radius, float flyTime)
    {
        var icons = new List<Transform>();
        foreach (var sprite in sprites)
        {
            var icon = Instantiate(_iconTemplate, transform);
            icon.sprite = sprite;
            icon.gameObject.SetActive(true);
            icon.transform.position = transform.position;
            var spot = transform.position + new Vector3(Random.Range(-radius, radius), Random.Range(-radius, radius));
            icon.transform.DOMove(spot, scatterTime).SetEase(Ease.OutCubic);
            icons.Add(icon.transform);
        }
        yield return Yielders.Get(scatterTime);

        foreach (var icon in icons)
        {
            icon.DOMove(target.position, flyTime).SetEase(Ease.InBack);
        }
        yield return Yielders.Get(flyTime);

        foreach (var icon in icons)
        {
            icon.DOKill();
        }
        Destroy(gameObject);
    }
}
