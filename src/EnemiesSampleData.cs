/*
 * Holds enemy, boss and rock prefabs and returns them by zero-based list index; editor context
 * actions refill the enemy and boss lists from Resources.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[CreateAssetMenu(fileName = "EnemiesSampleData", menuName = "Datas/EnemiesSampleData")]
public class EnemiesSampleData : ScriptableObject
{
    public List<GameObject> Enemies;
    public List<GameObject> Bosses;
    public List<GameObject> Rocks;

    [ContextMenu("Load enemies")]
    private void LoadEnemies()
    {
        Enemies.Clear();
        // Loads Enemy1 to Enemy46 in order, so index 0 holds Enemy1; a prefab that is not found
        // still adds a null entry.
        int numberEnemies = 46;
        for (int i = 0; i < numberEnemies; i++)
        {
            var id = i + 1;
            Enemies.Add(Resources.Load<GameObject>("Prefabs/Enemies/Enemy" + id));
        }
    }

    [ContextMenu("Load boses")]
    private void LoadBosses()
    {
        Bosses.Clear();
        Bosses = Resources.LoadAll<GameObject>("Prefabs/Bosses").ToList();
    }

    public GameObject GetEnemyById(int id)
    {
        return Enemies[id];
    }

    public GameObject GetBossById(int id)
    {
        return Bosses[id];
    }
}
