/*
 * Holds game-wide events. Payload structs such as OnStartGame and OnStartWave are sent through
 * EventDispatcher. Static Action delegates let subscribers hear about changes to move mode, music,
 * sound, gold, gem and fuel.
 */
using System;
using Sydelio.Common;

public static class GameEvent
{
    public struct OnStartGame
    {
        public int itemId;
        public int shipId;
        public int droneId;

        public OnStartGame(int itemId, int shipId, int droneId)
        {
            this.itemId = itemId;
            this.shipId = shipId;
            this.droneId = droneId;
        }
    }

    public struct OnStartWave
    {
        public int currentWave;
        public int totalWave;
        public float combatPower;

        public ModePlay modePlay;
        public WaveType waveType;

        public OnStartWave(int currentWave, int totalWave, float combatPower, ModePlay modePlay, WaveType waveType)
        {
            this.currentWave = currentWave;
            this.totalWave = totalWave;
            this.combatPower = combatPower;
            this.modePlay = modePlay;
            this.waveType = waveType;
        }
    }

    public struct OnStartAttack
    {
    }

    public struct OnStopGame
    {
    }

    public struct OnRevive
    {
    }

    public struct OnEndWave
    {
    }

    /// <summary>
    /// Static delegates are null until a handler is added, so invoking one needs a null check.
    /// </summary>
    public static Action OnMoveModeChanged;
    public static Action OnMusicStateChanged;
    public static Action OnSoundStateChanged;

    public static Action<int> OnGoldChanged;

    public static Action<int> OnGemChanged;

    public static Action<int, int> OnFuelChanged;

    /// <summary>
    /// Builds the OnChangeDrone payload so callers need not create the struct themselves.
    /// </summary>
    public static void ChangeDrone(int droneId)
        => EventDispatcher.Dispatch(new OnChangeDrone() { droneId = droneId }, false);

    public struct OnChangeDrone
    {
        public int droneId;
    }
}
