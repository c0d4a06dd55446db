/*
 * Spawns enemies, bosses, gift boxes and random rocks through the singleton pool, and searches
 * everything spawned in it for the nearest object. Enemy and boss prefabs come by id from the
 * matching resource loader service. Rocks are drawn at random from the serialized array for the
 * requested size. Only gift boxes pass rockSpawnPosition to Spawn; the others pass null.
 */
using System;
using Sydelio;
using UnityEngine;
using Sydelio.Common;

public class EnemyPool : SpaceShooter.BasePool<EnemyPool>
{
    public enum RockType
    {
        Small,
        Normal,
        Big
    }

    [SerializeField] private Transform rockSpawnPosition;
    [SerializeField] private GameObject giftBoxPrefab; //Hộp quà
    [SerializeField] private GameObject[] smallRock;
    [SerializeField] private GameObject[] normalRock;
    [SerializeField] private GameObject[] bigRock;

    /// <summary>
    /// Scans every container's spawned objects and keeps the closest one that passes the predicate.
    /// A null predicate accepts all, and null comes back when nothing qualifies.
    /// </summary>
    public PoolBehaviour FindClosest(Vector3 position, Predicate<PoolBehaviour> predicate = null)
    {
        var containers = Pool.GetContainer();
        PoolBehaviour target = null;

        foreach (var item in containers)
        {
            var spawnedEnumerable = item.Value.GetSpawnedEnumerable();

            foreach (var e in spawnedEnumerable)
            {
                if (predicate == null || predicate(e))
                {
                    // Strict less-than keeps the first one found on ties; Vector2 distance ignores
                    // z.
                    if (target == null || Vector2.Distance(e.transform.position, position) <
                        Vector2.Distance(position, target.transform.position))
                        target = e;
                }
            }
        }

        return target;
    }


    public Transform SpawnGiftBox()
    {
        return Pool.Spawn(giftBoxPrefab, rockSpawnPosition).transform;
    }

    public Transform SpawnBoss(int id)
    {
        return Pool.Spawn(Service<BossResouceLoader>.Instance.GetById(id), null).transform;
    }

    public Transform SpawnEnemy(int id)
    {
        return Pool.Spawn(Service<EnemyResouceLoader>.Instance.GetById(id), null).transform;
    }

    public Transform SpawnRandomRock(RockType rockType)
    {
        switch (rockType)
        {
            case RockType.Small:
                // Integer Random.Range excludes its maximum, so any index from 0 to Length-1 can
                // be picked; an empty array makes index 0 throw.
                return Pool.Spawn(smallRock[UnityEngine.Random.Range(0, smallRock.Length)], null).transform;
            case RockType.Normal:
                return Pool.Spawn(normalRock[UnityEngine.Random.Range(0, normalRock.Length)], null).transform;
            case RockType.Big:
                return Pool.Spawn(bigRock[UnityEngine.Random.Range(0, bigRock.Length)], null).transform;
        }

        // Reached only for values outside the three enum members, such as a cast integer.
        return null;
    }
}
