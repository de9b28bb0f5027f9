/*
 * Maps string keys to CollectableSpawnSchema entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CollectableSpawnData : Dictionary<string, CollectableSpawnSchema>
    {
    }
}
