using FallGuys.Store.Protocol.Client.Dtos.Symphony;

namespace BrisaRa
{
    /// <summary>
    /// What the tier skip screen hands each slot: the store bundle, section and option the skip
    /// item comes from, its index within the option and across all slots, whether it would pass
    /// the last tier and whether it is the largest skip offered.
    /// </summary>
    public class TierSkipSlotData
    {
        public SymphonyStoreBundleDto SymphonyStoreBundleDto;
        public SymphonyStoreSectionDto SymphonyStoreSectionDto;
        public SeasonPassOptionDto SeasonPassOptionDto;
        public bool TireSkipOutOfRange;
        public bool TireSkipValuable;
        public TierSkipViewModel TierSkipVM;
        public int ItemIndex;
        public int GlobalIndex;
    }
}
