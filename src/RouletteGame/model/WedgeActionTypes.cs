namespace RouletteGame.model
{
    /// <summary>
    /// What landing on a wedge does (see LandedOnWedgeRouletteGameCommand).
    /// </summary>
    public enum WedgeActionTypes
    {
        Bankrupt,
        ExtraCoins,
        ExtraMultiplier,
        ExtraSpins,
        GameOver,
        LoseSpins
    }
}
