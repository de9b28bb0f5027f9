/*
 * Event payload pairing a Symphony store bundle with the list of ItemAddedDto entries granted with
 * it.
 */
using System.Collections.Generic;
using Catapult.Modules.Items.Protocol.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;

namespace BrisaRa.CatapultServices
{
    public struct SymphonyBundlePurchasedEvent : Events.IEvent
    {
        public SymphonyStoreBundleDto Bundle;
        public List<ItemAddedDto> Items;

    }
}
