namespace DRARITEC.CurrencySystem
{
    /// <summary>
    /// The game's currencies: coins and ore.
    /// </summary>
    public enum CurrencyId
    {
        Coins,
        Ore
    }
}
