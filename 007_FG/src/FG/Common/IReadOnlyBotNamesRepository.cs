/*
 * Gives bot name lists per region through a Try lookup, plus fallback names.
 */
using System.Collections.Generic;

namespace FG.Common
{
    public interface IReadOnlyBotNamesRepository
    {
        List<string> SupportedRegions { get; }
        IReadOnlyList<string> GetFallbackNames();
        bool TryGetNames(string region, out IReadOnlyList<string> names);
    }
}
