/*
 * Event structs for showing an item preview and for cancelling one, both carrying a
 * PreviewEventId.
 */
using Events;

namespace FG.Common
{
    public struct PreviewItemEvent : IEvent
    {
        public PreviewEventId Id { get; private set; }
        public IItemDefinition Item { get; private set; }
        public int Quantity { get; private set; }
        public bool IsPremium { get; private set; }
        public bool ForceShowCostume { get; private set; }

        /// <summary>
        /// Starts with the Default id and with the premium and forced-costume flags off.
        /// </summary>
        public PreviewItemEvent(IItemDefinition item, int quantity = 1)
        {
            Item = item;
            Quantity = quantity;
            Id = PreviewEventId.Default;
            IsPremium = false;
            ForceShowCostume = false;
        }

        /// <summary>
        /// Because these are structs, each setter changes the value it is called on and returns a
        /// copy. Chain the calls and keep the final result, as in new
        /// PreviewItemEvent(item).SetId(id).SetPremium(true).
        /// </summary>
        public PreviewItemEvent SetId(PreviewEventId id)
        {
            Id = id;
            return this;
        }

        public PreviewItemEvent SetPremium(bool isPremium)
        {
            IsPremium = isPremium;
            return this;
        }

        public PreviewItemEvent SetForceShowCostume(bool showCostume)
        {
            ForceShowCostume = showCostume;
            return this;
        }
    }

    public struct CancelPreviewItemEvent : IEvent
    {
        public PreviewEventId Id { get; private set; }

        /// <summary>
        /// Uses the same copy-returning pattern; without SetId, Id holds the enum's default value.
        /// </summary>
        public CancelPreviewItemEvent SetId(PreviewEventId id)
        {
            Id = id;
            return this;
        }
    }
}
