/*
 * Binds the definition of whichever item is being previewed, filtering by preview channel the same
 * way as BasePreviewHandler. A preview event sets the item, its premium flag and a display name,
 * which is prefixed with the quantity for currencies. A cancel clears all three and turns the
 * preview off. Both paths end with a full property refresh, since IsPreviewing, IsPremium and
 * IsObtainable have no change notification of their own.
 */
using FG.Common;
using UnityEngine;

namespace BrisaRa
{
    public class ItemPreviewHandler : ItemDefinitionViewModel
    {
        [SerializeField] PreviewEventId _previewId = PreviewEventId.Default;

        private string _displayNameWithQuantity;
        public string DisplayNameWithQuantity
        {
            get => _displayNameWithQuantity;
            set
            {
                _displayNameWithQuantity = value;
                RaisePropertyChangedDeferred(nameof(DisplayNameWithQuantity));
            }
        }

        public bool IsPreviewing { get; private set; }

        bool _isPremium = false;

        /// <summary>
        /// True only when the event flagged the item premium and the season pass is enabled. A
        /// missing SeasonPass, or a disabled pass, gives false.
        /// </summary>
        public bool IsPremium => SeasonPass.Instance != null && SeasonPass.Instance.IsCurrentSeasonPassEnabled && _isPremium;
        /// <summary>
        /// Non-premium items are always obtainable. A premium item is obtainable only when the
        /// player holds the current season pass.
        /// </summary>
        public bool IsObtainable => !IsPremium || (IsPremium && SeasonPass.Instance != null && SeasonPass.Instance.HasCurrentSeasonPass);

        private void OnEnable()
        {
            Events.Broadcaster.Instance.Register<PreviewItemEvent>(OnPreviewItem);
            Events.Broadcaster.Instance.Register<CancelPreviewItemEvent>(OnCancelPreviewItem);
        }

        private void OnDisable()
        {
            // Unlike BasePreviewHandler, this goes through the channel filter, so the item is
            // cleared only if a freshly made cancel event passes ShouldReact.
            OnCancelPreviewItem(new CancelPreviewItemEvent());
            Events.Broadcaster.Instance.Deregister<PreviewItemEvent>(OnPreviewItem);
            Events.Broadcaster.Instance.Deregister<CancelPreviewItemEvent>(OnCancelPreviewItem);
        }

        void OnPreviewItem(PreviewItemEvent evt)
        {
            if (ShouldReact(evt))
            {
                OnPreviewItemInternal(evt);
            }
        }

        void OnCancelPreviewItem(CancelPreviewItemEvent evt)
        {
            if (ShouldReact(evt))
            {
                OnCancelPreviewItemInternal();
            }
        }

        bool ShouldReact(PreviewItemEvent evt)
        {
            return (_previewId == evt.Id || _previewId == PreviewEventId.ALL) || evt.Id == PreviewEventId.ALL;
        }

        bool ShouldReact(CancelPreviewItemEvent evt)
        {
            return (_previewId == evt.Id || _previewId == PreviewEventId.ALL) || evt.Id == PreviewEventId.ALL;
        }

        void OnPreviewItemInternal(PreviewItemEvent evt)
        {
            IsPreviewing = true;
            
            SetItem(evt.Item);
            _isPremium = evt.IsPremium;

            // For example, Quantity 500 on an item in group "currencies" named "Kudos" gives "500
            // Kudos". Any other item shows its name alone.
            if (evt.Item != null && evt.Item.CMSGroupID == "currencies")
            {
                DisplayNameWithQuantity = $"{evt.Quantity} {DisplayName}";
            }
            else
            {
                DisplayNameWithQuantity = DisplayName;
            }

            // Follows the deferred notification from the DisplayNameWithQuantity setter and also
            // refreshes the properties that have no setter notification.
            RaiseAllPropertiesChanged();
        }

        void OnCancelPreviewItemInternal()
        {
            IsPreviewing = false;

            // The cast selects the IItemDefinition overload of SetItem for the null argument.
            SetItem((IItemDefinition)null);
            _isPremium = false;
            DisplayNameWithQuantity = "";

            RaiseAllPropertiesChanged();
        }
    }
}
