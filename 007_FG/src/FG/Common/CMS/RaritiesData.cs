/*
 * A dictionary of rarity groups keyed by string, adding no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class RaritiesData : Dictionary<string, CMSRaritySchema>
    {
    }
}
