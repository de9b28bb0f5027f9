/*
 * View model for one customiser item's favourite state. SetData takes an item definition, looks up
 * the matching owned cosmetic through the player cosmetics service and raises deferred change
 * notifications. OnFavouriteToggle flips that cosmetic's favourite flag locally and broadcasts the
 * new state to the nav options. OnButtonPressed does not toggle; it broadcasts a toggle event
 * carrying this view model.
 */
using FallGuys.Player.Protocol.Client.Cosmetics;
using BrisaRa.Customiser;
using Rennelor.Tools.MVVM;

namespace BrisaRa
{
    public class FavouriteOptionViewModel : ViewModel
    {
        private IItemDefinition _itemDefinition = null;
        private IOwnedCosmeticDto _itemDto = null;

        public bool IsNoneItemID => _itemDefinition != null && CustomiserScreenViewModel.IsANoneID(_itemDefinition.ItemId);
        public bool IsFavourite => _itemDto != null && _itemDto.IsFavourite ;
        /// <summary>
        /// Empty when no owned cosmetic was found.
        /// </summary>
        public string ItemID => _itemDto != null ? _itemDto.Item.Id : string.Empty;
        
        public override void SetData(object data)
        {
            // When favourites are disabled, nothing is stored and the fields keep their earlier
            // values.
            if (!PlayerTargetSettings.CosmeticFavouritesEnabled)
                return;
            
            base.SetData(data);
            
            // Data of any other type leaves _itemDefinition and _itemDto unchanged.
            if(!(data is IItemDefinition))
                return;

            _itemDefinition = (IItemDefinition)data;
            // Null when the item is not owned, so IsFavourite reads false and toggling is refused.
            _itemDto = CatapultServices.CatapultServices.Instance.PlayerCosmeticsService.FindOwnedCosmetic(_itemDefinition.CMSGroupID, _itemDefinition.ItemId);

            RaisePropertiesChangedDeferred(nameof(IsFavourite));
            RaisePropertiesChangedDeferred(nameof(IsNoneItemID));
        }

        public bool OnFavouriteToggle()
        {
            // Returns false with no change for an unowned item or a none item; true means the flag
            // was flipped.
            if (_itemDto == null)
                return false;
            
            if (IsNoneItemID)
                return false;
            
            // Invert the stored state
            _itemDto.IsFavourite = !_itemDto.IsFavourite;
            RaisePropertiesChangedDeferred(nameof(IsFavourite));
            
            // Notify the Load/Save buttons
            Events.Broadcaster.Instance.Broadcast<CustomiserFavouriteNavOptionsEvent>(new CustomiserFavouriteNavOptionsEvent(IsFavourite));

            return true;
        }

        public void OnButtonPressed()
        {
            Events.Broadcaster.Instance.Broadcast<CustomiserFavouriteToggleEvent>(new CustomiserFavouriteToggleEvent(this));
        }

        public void FavouriteBroadcast()
        {
            Events.Broadcaster.Instance.Broadcast(new CustomiserFavouriteNavOptionsEvent(IsFavourite));
        }
    }
}
