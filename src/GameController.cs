/*
 * Drives one game session. Awake sets the frame rate, publishes Instance and resets the game type
 * to CombatPower. Start reads the shared GamePlayState and calls StartGame, which starts music and
 * broadcasts OnStartGame. After a 1.5 s delay, StartGame starts the controller for the current
 * ModePlay. A revive event reruns the delayed start but only re-dispatches OnStartAttack. StopGame
 * broadcasts OnStopGame, drops the revive listener and despawns every pool.
 */
using System.Collections;
using Sydelio;
using Sydelio.Common;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController Instance;
    private int _touchIndex = -1;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        Instance = this;
        Service<GamePlayState>.Instance.TypeGame = TypeGame.CombatPower;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            // On iOS and Android this becomes 0; on every other platform it stays -1.
            _touchIndex = 0;
        }
    }

    private void Start()
    {
        var gamePlayState = Service<GamePlayState>.Instance;
        if (Service<GamePlayState>.Instance.ModePlay == ModePlay.Halloween)
        {
            // Halloween ignores the stored selections and always uses item -2, ship 6 and drone
            // -1.
            StartGame(-2, 6, -1);
        }
        else
        {
            StartGame(gamePlayState.ItemUse, gamePlayState.ShipIndex, gamePlayState.DroneIndex);
        }
    }

    public void StartGame(int itemUse = -2, int shipUse = -2, int droneUse = -2)
    {
        SoundController.PlayBackgroundSound(SoundController.Instance.GamePlay, true);
        // IsStarting stays false during the 1.5 s delay in StartNewLevel and turns true only when
        // that delay ends on a first start.
        Service<GamePlayState>.Instance.IsStarting = false;
        EventDispatcher.Dispatch(new GameEvent.OnStartGame(itemUse, shipUse, droneUse), true);
        StartCoroutine(StartNewLevel());
    }

    private IEnumerator StartNewLevel(bool isRevive = false)
    {
        yield return Yielders.Get(1.5f);

        Debug.Log("Start level by revive?: " + isRevive);
        
        // On a revive, neither the mode controller nor the listener is set up again; after the
        // delay only OnStartAttack is dispatched.
        if (!isRevive)
        {
            Service<GamePlayState>.Instance.IsStarting = true;
            // Added once per first start; StopGame and OnDestroy both remove it.
            EventDispatcher.AddListener<GameEvent.OnRevive>(CallOnRevive);

            PlayerController.Instance.StartAttack();
            switch (Service<GamePlayState>.Instance.ModePlay)
            {
                case (ModePlay.Normal):
                {
                    Singleton<NormalModeControler>.Instance.StartGame();
                    break;
                }
                case (ModePlay.Endless):
                {
                    Singleton<EndlessModeControler>.Instance.StartGame();
                    break;
                }
                case (ModePlay.Boss):
                {
                    Singleton<BossBattleController>.Instance.StartGame();
                    break;
                }
                case (ModePlay.Halloween):
                {
                    Singleton<HalloweenModeController>.Instance.StartGame();
                    break;
                }
            }
        }

        EventDispatcher.Dispatch<GameEvent.OnStartAttack>();
    }

    private void CallOnRevive()
    {
        // A destroyed Unity object compares equal to null, so no coroutine is started on a
        // controller that is already gone.
        if (gameObject == null)
        {
            return;
        }

        StartCoroutine(StartNewLevel(true));
    }

    public void StopGame()
    {
        EventDispatcher.Dispatch<GameEvent.OnStopGame>();
        EventDispatcher.RemoveListener<GameEvent.OnRevive>(CallOnRevive);
        Singleton<ItemPool>.Instance.Pool.DespawnAll();
        Singleton<EffectPool>.Instance.Pool.DespawnAll();
        Singleton<EnemyPool>.Instance.Pool.DespawnAll();
        Singleton<BulletPool>.Instance.Pool.DespawnAll();
        Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();
        Singleton<DroneBulletPool>.Instance.Pool.DespawnAll();
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener<GameEvent.OnRevive>(CallOnRevive);
        // Clears every score-change subscriber at once, including any added by other objects.
        Service<GamePlayState>.Instance.OnInGameScoreChanged = null;
    }

    [ContextMenu("Change type game")]
    public void ChangeTypeGame()
    {
        // Flips between the two types; any other value becomes CombatPower.
        Service<GamePlayState>.Instance.TypeGame = Service<GamePlayState>.Instance.TypeGame == TypeGame.CombatPower
            ? TypeGame.HitRate
            : TypeGame.CombatPower;
        Debug.Log("Change to type: " + Service<GamePlayState>.Instance.TypeGame);
    }
}
