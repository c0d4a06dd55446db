/*
 * Prepares two item prefabs and hands out their ItemBase components. OnAwake calls the base first,
 * because that is where Pool is created, then ensures capacity 5 for each prefab's container.
 */
using UnityEngine;

public class ItemPool : SpaceShooter.BasePool<ItemPool>
{
    [SerializeField] private GameObject itemPrefab;
    [SerializeField] private GameObject halloweenItemPrefab;

    public override void OnAwake()
    {
        base.OnAwake();
        Pool.GetPoolContainer(itemPrefab, null).EnsureCapacity(5);
        Pool.GetPoolContainer(halloweenItemPrefab, null).EnsureCapacity(5);
    }

    public ItemBase SpawnHalloweenItem()
    {
        return Pool.Spawn(halloweenItemPrefab, null).GetComponent<ItemBase>();
    }

    public ItemBase SpawnItem()
    {
        return Pool.Spawn(itemPrefab, null).GetComponent<ItemBase>();
    }
}
