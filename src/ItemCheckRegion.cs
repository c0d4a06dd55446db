/*
 * Collects pickups by distance rather than by collision. Every frame it scans every spawned object
 * in every item pool, applies each one within _radius of this object, and despawns the collected
 * ones once the scan ends. An I-tagged item's id picks the effect: 1 raises the bullet level up to
 * 10, 0 calls SetSuper, and 3 counts a Halloween item by its type. Any other id switches the ship
 * to index id minus 2.
 */
using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;

public class ItemCheckRegion : MonoBehaviour
{
    private Transform _transform;

    [SerializeField] private float _radius = 2f;

    private List<PoolBehaviour> itemPoolBehaviours = new List<PoolBehaviour>();

    private void Awake()
    {
        _transform = transform;
    }

    void Update()
    {
        itemPoolBehaviours.Clear();
        var poolDic = ItemPool.Instance.Pool.GetContainer();
        foreach (var item in poolDic)
        {
            foreach (var child in item.Value.GetSpawnedEnumerable())
            {
                if (Vector2.Distance(_transform.position, child.transform.position) <= _radius)
                {
                    HitItem(child.transform);
                    // Objects in range are collected even when they are not tagged I, so such an
                    // object disappears without any effect.
                    itemPoolBehaviours.Add(child);
                }
            }
        }

        // Despawns wait until enumeration ends, so the spawned collections are never changed while
        // they are being walked.
        if (poolDic.Count > 0)
        {
            foreach (var poolBehaviour in itemPoolBehaviours)
            {
                poolBehaviour.Despawn();
            }
        }
    }

    private void HitItem(Transform item)
    {
        if (item.CompareTag(GameTag.ItemTag))
        {
            SoundController.PlaySoundEffect(SoundController.Instance.EatItem);
            var itemData = item.GetComponent<ItemBase>();
            var type = itemData.GetId();
            if (type == (int)ItemType.LevelUp)
            {
                if (PlayerController.Instance.PlayerBulletLevel < 10)
                    PlayerController.Instance.PlayerBulletLevel += 1;
                PlayerController.Instance.ShowLevelUpEffect();
            }
            else if (type == (int)ItemType.Power)
            {
                PlayerController.Instance.SetSuper();
                PlayerController.Instance.ShowPowerEffect();
            }
            else if (type == (int)ItemType.Halloween)
            {
                var halloweenItem = item.GetComponent<HalloweenItem>();
                HalloweenModeController.Instance.halloweenItems[halloweenItem.type]++;
                PlayerController.Instance.ShowCollectHalloweenEffect();
            }
            else
            {
                // For example, id 4 selects ship index 2, which is saved in the play state,
                // swapped in and started at once.
                type = type - 2;
                GamePlayState.Instance.CurPlayerIndex = type;
                PlayerController.Instance.ChangePlayer(type);
                PlayerController.Instance.CurPlayer.StartAttack();
                PlayerController.Instance.ShowChangeShipEffect();
            }
        }
    }
}
