namespace Localisation
{
    /// <summary>
    /// Language names for the locales whose content bundles are keyed by language rather than by
    /// locale code.
    /// </summary>
    public static class Language
    {
        public const string ChineseTraditional = "ChineseTraditional";
        public const string SpanishLatinAmerica = "SpanishLatinAmerica";
    }
}
