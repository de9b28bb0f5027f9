/*
 * Maps string keys to CollectableSpawnOverrideSchema entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CollectableSpawnOverrideData : Dictionary<string, CollectableSpawnOverrideSchema>
    {
    }
}
