/*
 * A dictionary of rejected fraggle name pairs keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class FraggleRejectedLevelNamePairsData : Dictionary<string, CMSFraggleRejectedLevelNamePairs>
    {
    }
}
