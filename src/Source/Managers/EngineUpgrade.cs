namespace PhoenixForce.Source.Managers
{
    /// <summary>
    /// Holds index constants, so callers avoid bare slot numbers.
    /// </summary>
    public static class EngineUpgrade
    {
        // index of the speed gem in Auxiliar.gemsLevel
        public const int omniControlSpeedBoost = 0;
    }
}
