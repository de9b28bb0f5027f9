namespace BrisaRa
{
    /// <summary>The season pass bundle's option indices: 0 the plain pass, 1 the bundle tier.</summary>
    public enum SeasonPassPurchaseMode
    {
        SeasonPass = 0,
        SeasonPassBundle = 1,
    }
}
