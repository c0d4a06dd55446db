/*
 * Extra life of the Life card. Its value ("Enemy kill") is how many enemies the player must shoot
 * down to earn the life: when the ship is shot down with that many kills since the run started or
 * since the last revive, PlayerController revives it and UseLife starts the count again.
 */
using Sydelio.Common;

public static class LifeCard
{
    private static int _killCount;

    /// <summary>
    /// A new run starts with no kills.
    /// </summary>
    public static void ResetKill()
    {
        _killCount = 0;
    }

    public static void CountKill()
    {
        _killCount++;
    }

    public static bool IsCanRevive()
    {
        return _killCount >= MonoService<GameData>.Instance.GetNumeralCard(CardType.Life, 0);
    }

    public static void UseLife()
    {
        _killCount = 0;
    }
}
