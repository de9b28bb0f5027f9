/*
 * Maps string keys to ThemeableOverrideSchema entries from the CMS.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class ThemeableOverrideData : System.Collections.Generic.Dictionary<string, ThemeableOverrideSchema>
    {
    }
}
