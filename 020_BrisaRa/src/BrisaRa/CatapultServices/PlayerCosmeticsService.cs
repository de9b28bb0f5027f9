/*
 * Fetches and changes a player's cosmetics through backend requests and keeps the last successful
 * collection and loadout as cached properties. Queries, loadout changes and emote changes update
 * those caches through Do callbacks. Each successful update stamps a UTC time that feeds
 * LastUpdate. Item ownership is delegated to a CosmeticsCollectionItemHandler created with this
 * service, and the IOwnedCosmeticItemHandler members, including the item-added event, forward
 * straight to it. Load chains the collection query and then the loadout query.
 */
using System;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Protocol;
using static CatapultAnalyticsClient.Avatar;
using FallGuys.Player.Protocol.Client.Cosmetics;
using UniRx;
using Debug = UnityEngine.Debug;

namespace BrisaRa.CatapultServices
{
    public class PlayerCosmeticsService : BaseConnectionRemoteService, IPlayerCosmeticsService
    {
        public CosmeticsCollectionDto CosmeticsCollection { get; private set; }
        public LoadoutDto Loadout { get; private set; }

        /// <summary>
        /// Holds the per-item state; every item query and change in the region below goes through
        /// it.
        /// </summary>
        private CosmeticsCollectionItemHandler _itemHandler;
        /// <summary>
        /// Time of the last successful loadout fetch or change; until then it holds the default
        /// DateTime.
        /// </summary>
        private DateTime _lastConfigureLoadout;
        private DateTime _lastRefreshWithCatapult;

        public PlayerCosmeticsService()
        {
            _itemHandler = new CosmeticsCollectionItemHandler(this);
        }

        /// <summary>
        /// GetLoadout() is called as soon as Load runs, and its observable is continued into after
        /// the collection request, so a single Load refreshes both caches.
        /// </summary>
        public IObservable<Message> Load()
        {
            return GetCosmeticsCollection().ContinueWith(GetLoadout());
        }

        public IObservable<Result<CosmeticsCollectionDto>> GetCosmeticsCollection()
        {
            var query = new GetCosmeticsCollectionQuery();
            var message = query.ToMessage();

            return SendRequest<GetCosmeticsCollectionQuery, CosmeticsCollectionDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, message)
                .Do(UpdateCosmeticsCollectionCache);
        }

        /// <summary>
        /// A failed result leaves both the cached collection and its timestamp unchanged, so the
        /// last good data stays in place.
        /// </summary>
        private void UpdateCosmeticsCollectionCache(Result<CosmeticsCollectionDto> result)
        {
            if (result.IsSuccess)
            {
                CosmeticsCollection = result.Body;
                _lastRefreshWithCatapult = DateTime.UtcNow;
            }
        }

        public IObservable<Result<LoadoutDto>> GetLoadout()
        {
            var query = new GetLoadoutQuery();
            var message = query.ToMessage();

            return SendRequest<GetLoadoutQuery, LoadoutDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, message)
                .Do(UpdateLoadoutCache);
        }

        /// <summary>
        /// Shared by GetLoadout, ConfigureLoadout and ConfigureEmotes, since all three return the
        /// resulting LoadoutDto.
        /// </summary>
        private void UpdateLoadoutCache(Result<LoadoutDto> result)
        {
            if (result.IsSuccess)
            {
                Loadout = result.Body;
                _lastConfigureLoadout = DateTime.UtcNow;
            }
        }

        public IObservable<Result<LoadoutDto>> ConfigureLoadout(ConfigureLoadoutCommand command)
        {
            // The analytics edit event is tracked before the request is sent, so it is recorded
            // even if the request later fails.
            AvatarEditEvent.TrackEvent(command);
            
            var message = command.ToMessage();

            return SendRequest<ConfigureLoadoutCommand, LoadoutDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, message)
                .Do(UpdateLoadoutCache);
        }
        
        public IObservable<Result<LoadoutDto>> ConfigureEmotes(ConfigureEmotesCommand command)
        {
            // An empty slot list fails at once with an error observable, and no request is sent.
            if (command.Slots.Count == 0)
            {
                return Observable.Throw<Result<LoadoutDto>>(new Exception("ConfigureEmotesCommand doesn't have data!"));
            }
            
            var message = command.ToMessage();

            return SendRequest<ConfigureEmotesCommand, LoadoutDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, message)
                .Do(UpdateLoadoutCache);
        }

        /// <summary>
        /// Returns a plain Result, so no cache or timestamp is updated.
        /// </summary>
        public IObservable<Result> ConfigureFavourites(UpdateFavouriteCosmeticsCommand command)
        {
            var message = command.ToMessage();

            return SendRequest(CreateRequestSender(), RequestSenderConfig.Defaults.Config, message);
        }

        /// <summary>
        /// DEBUG ONLY - Grants all cosmetic items to a given player (useful for test accounts)
        /// </summary>
        public IObservable<Result<ItemsLeftToGrantDto>> Debug_GrantAllCosmetics(string accountId)
        {
            var command = new GrantAllCosmeticsToPlayerCommand {PlayerId = accountId};
            var message = command.ToMessage();
            
            return SendRequest<GrantAllCosmeticsToPlayerCommand, ItemsLeftToGrantDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, message)
                .Do(AddItemsGrantedByUnlockAllItems);
        }

        /// <summary>
        /// Granted items are fed into the item handler one by one.
        /// </summary>
        private void AddItemsGrantedByUnlockAllItems(Result<ItemsLeftToGrantDto> result)
        {
            // A failed result or a null ItemsGranted list adds nothing to the handler.
            if (!result.IsSuccess || result.Body.ItemsGranted == null)
            {
                return;
            }

            foreach (var itemAdded in result.Body.ItemsGranted)
            {
                _itemHandler.TryAddItem(itemAdded);
            }
        }

        private IRequestSender CreateRequestSender()
        {
            var errorHandlingPolicy = CatapultServicesManager.CreateDefaultErrorHandlingPolicy();
            return new RequestSenderWithErrorHandling(errorHandlingPolicy);
        }

        #region IOwnedCosmeticItemHandler

        /// <summary>
        /// Takes the latest of the three timestamps; if a loadout change came after both the last
        /// collection refresh and the last item change, the loadout time is returned.
        /// </summary>
        public DateTime LastUpdate => MathUtils.Max(_lastConfigureLoadout, _lastRefreshWithCatapult, _itemHandler.LastUpdate);

        // Subscribers are attached directly to the item handler, so items the handler adds are
        // raised through this service's subscribers.
        public event ItemAddedEventHandler OnItemAdded
        {
            add { _itemHandler.OnItemAdded += value; }
            remove { _itemHandler.OnItemAdded -= value; }
        }

        /// <summary>
        /// Each member from here on passes its arguments straight to the item handler and returns
        /// its result.
        /// </summary>
        public bool CanHandleItem(string contentType, string contentId)
        {
            return _itemHandler.CanHandleItem(contentType, contentId);
        }

        public bool TryAddItem(Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto itemAdded)
        {
            return _itemHandler.TryAddItem(itemAdded);
        }

        public bool TrySetItem(Catapult.Modules.Items.Protocol.Dtos.ItemDto itemDto)
        {
            return _itemHandler.TrySetItem(itemDto);
        }

        public bool TryRemoveItem(Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto itemRemoved)
        {
            return _itemHandler.TryRemoveItem(itemRemoved);
        }

        public bool TryGetQuantity(string contentType, string contentId, out int quantity)
        {
            return _itemHandler.TryGetQuantity(contentType, contentId, out quantity);
        }

        public IOwnedCosmeticDto FindOwnedCosmetic(string contentType, string contentId)
        {
            return _itemHandler.FindOwnedCosmetic(contentType, contentId);
        }

        #endregion
    }
}
