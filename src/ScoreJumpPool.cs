/*
 * Pool for score objects: OnAwake, after the base creates Pool, ensures capacity 20, and
 * SpawnScore returns the spawned ScoreController.
 */
using UnityEngine;

public class ScoreJumpPool : SpaceShooter.BasePool<ScoreJumpPool>
{
    public GameObject scoreSpawnPrefab;

    public override void OnAwake()
    {
        base.OnAwake();
        Pool.GetPoolContainer(scoreSpawnPrefab, null).EnsureCapacity(20);
    }

    public ScoreController SpawnScore()
    {
        return Pool.Spawn(scoreSpawnPrefab, null).GetComponent<ScoreController>();
    }
}
