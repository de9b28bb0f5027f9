/*
 * Serializable pair linking a CMS key string to a CollectableZone.
 */
using System;

namespace LiveOps.Collections
{
    [Serializable]
    public class CollectableZoneMapping
    {
        public string CMSKey;
        public CollectableZone Zone;
    }
}
