namespace Sydelio
{
    /// <summary>
    /// How a run is scored; GameController toggles between the two.
    /// </summary>
    public enum TypeGame
    {
        CombatPower,
        HitRate
    }
}
