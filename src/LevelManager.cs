/*
 * Gives the 1-based number of the selected level (CurrentLevelSelect 0 gives 1) and stops this
 * object's coroutines in StopGame; the other methods have empty bodies.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;

public class LevelManager : Singleton<LevelManager>
{
    public static int GetLevel => Service<GamePlayState>.Instance.CurrentLevelSelect + 1;

    public void StopGame()
    {
        StopAllCoroutines();
    }

    public void KillAllEnemies()
    { }

    public void ReplayCurentWave()
    { }

    public void PlayerPreviousWave()
    { }

    public override void OnAwake()
    {
    }
}
