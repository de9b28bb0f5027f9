/*
 * Supplies a sequence of PiiPatternMatcher objects through GetPatterns.
 */
using System.Collections.Generic;

namespace FG.Common.Utils
{
    public interface IPiiPatternProvider
    {
        IEnumerable<PiiPatternMatcher> GetPatterns();
    }
}
