/*
 * Event payload carrying the updated list of Symphony storefront data.
 */
using System.Collections.Generic;

namespace BrisaRa.Store
{
    public struct SymphonyStorefrontsUpdated : Events.IEvent
    {
        public List<SymphonyStorefrontData> Storefronts;
    }
}
