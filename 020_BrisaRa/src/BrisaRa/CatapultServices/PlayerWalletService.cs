/*
 * Keeps a local copy of the player's currency wallet, loaded from the server and then patched by
 * item events. Load and GetWallet send a GetWalletQuery through an error-handling sender and store
 * a successful body, and the item provider methods map currency ids onto Wallet fields. Every
 * setter writes one field of the shared Wallet, stamps LastUpdate and broadcasts a
 * WalletUpdateEvent carrying it. A debug event, registered in the constructor and deregistered in
 * the finalizer, can set kudos, crowns or gems directly. Wallet must be loaded before any setter
 * or quantity read runs, since each one dereferences it.
 */
using Catapult.Network;
using Catapult.Network.Requests;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using Events;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.Wallet;
using FallGuys.Store.Protocol.Client.Dtos;
using System;
using System.Collections.Generic;
using UniRx;

namespace BrisaRa.CatapultServices
{
    public class PlayerWalletService : BaseConnectionRemoteService, IPlayerWalletService, IWalletProvider
    {
        /// <summary>
        /// Nullable so the finalizer can tell whether registration happened, and can clear the
        /// handle after deregistering.
        /// </summary>
        private EventSystem.Handle? _setWalletItemDebugEventHandler;

        public WalletDto Wallet { get; private set; }

        public PlayerWalletService()
        {
            // Starts as the construction time; RaiseWalletUpdateEvent advances it on every later
            // change.
            LastUpdate = DateTime.UtcNow;

            _setWalletItemDebugEventHandler = Broadcaster.Instance.Register<SetWalletItemDebugEvent>(OnSetWalletItemDebugEventHandler);
        }

        ~PlayerWalletService()
        {
            if (_setWalletItemDebugEventHandler != null)
            {
                Broadcaster.Instance.Deregister(_setWalletItemDebugEventHandler);
                _setWalletItemDebugEventHandler = null;
            }
        }

        /// <summary>
        /// Only the three ids below are handled; any other ItemKey, including crown_shards, is
        /// ignored.
        /// </summary>
        private void OnSetWalletItemDebugEventHandler(SetWalletItemDebugEvent walletItem)
        {
            if (walletItem.ItemKey == "kudos")
            {
                SetKudos(walletItem.Amount);
            }
            else if (walletItem.ItemKey == "crowns")
            {
                SetCrowns(walletItem.Amount);
            }
            else if (walletItem.ItemKey == "gems")
            {
                SetGems(walletItem.Amount);
            }
        }

        public IObservable<Message> Load()
        {
            return GetWallet();
        }

        public IObservable<Result<WalletDto>> GetWallet()
        {
            var request = new GetWalletQuery().ToMessage();

            // Do runs UpdateCache as a side effect on each result without altering it. A failed
            // result keeps the previous Wallet but still broadcasts an update.
            return SendRequest<GetWalletQuery, WalletDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, request)
                .Do(UpdateCache);
        }

        private void UpdateCache(Result<WalletDto> result)
        {
            if (result.IsSuccess)
            {
                Wallet = result.Body;
            }

            RaiseWalletUpdateEvent();
        }

        private Catapult.Network.Requests.IRequestSender CreateRequestSender()
        {
            // A new sender is built for each request, and each one gets the default error-handling
            // policy from CatapultServicesManager.
            return new Catapult.Network.Requests.ErrorHandling.RequestSenderWithErrorHandling(CatapultServicesManager.CreateDefaultErrorHandlingPolicy());
        }

        /// <summary>
        /// Sums the kudos and the optional bonus kudos over all rounds. For example, rounds earning
        /// 10+5 and 20 (no bonus) add 35 to the current balance. A null list adds nothing but still
        /// raises an update.
        /// </summary>
        public void AddKudos(List<CompletedRoundDto> completedRounds)
        {
            int kudosEarned = 0;

            if (completedRounds != null)
            {
                foreach (var round in completedRounds)
                {
                    kudosEarned += round.KudosEarned.GetItemAddedQuantity();
                    kudosEarned += round.BonusKudos?.GetItemAddedQuantity() ?? 0;
                }
            }

            SetKudos(Wallet.Kudos + kudosEarned);
        }

        public event ItemAddedEventHandler OnItemAdded;

        /// <summary>
        /// Accepts only the currencies content type with one of four ids. Crown_shards is handled
        /// here, but not by the debug handler or by CheckIfEnoughCurrency.
        /// </summary>
        public bool CanHandleItem(string contentType, string contentId)
        {
            if (contentType != "currencies")
                return false;

            return contentId == "kudos" ||
                   contentId == "crowns" ||
                   contentId == "crown_shards" ||
                   contentId == "gems";
        }

        /// <summary>
        /// Uses the post-change quantity from the DTO as the new absolute value rather than adding
        /// to the local balance, so the local balance follows the server's total.
        /// </summary>
        public bool TryAddItem(Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto itemAdded)
        {
            if (!CanHandleItem(itemAdded.ContentType, itemAdded.ContentId))
                return false;

            switch (itemAdded.ContentId)
            {
                case "kudos":
                    SetKudos(itemAdded.GetQuantityAfterChanges());
                    break;
                case "crowns":
                    SetCrowns(itemAdded.GetQuantityAfterChanges());
                    break;
                case "crown_shards":
                    SetCrownShards(itemAdded.GetQuantityAfterChanges());
                    
                    // Shards can convert into crowns. The converted crowns total replaces the
                    // local one only when it is larger: local 3 with converted 4 sets 4, while
                    // converted 0 leaves 3.
                    int crownsConverted = itemAdded.GetQuantityAfterChangesForItemsConverted("crowns");
                    if (crownsConverted > Wallet.Crowns)
                    {
                        SetCrowns(crownsConverted);
                    }

                    break;
                case "gems":
                    SetGems(itemAdded.GetQuantityAfterChanges());
                    break;
            }

            // Raised only for added items, after the wallet broadcast from the setter; removals
            // and sets do not fire it.
            OnItemAdded?.Invoke(itemAdded);
            return true;
        }

        public bool TryRemoveItem(Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto itemRemoved)
        {
            if (!CanHandleItem(itemRemoved.ContentType, itemRemoved.ContentId))
                return false;

            switch (itemRemoved.ContentId)
            {
                case "kudos":
                    // Removal subtracts from the local balance, unlike TryAddItem, which takes the
                    // server's total; for example, 100 kudos minus 30 leaves 70.
                    SetKudos(Wallet.Kudos - itemRemoved.GetItemRemovedQuantity());
                    break;
                case "crowns":
                    SetCrowns(Wallet.Crowns - itemRemoved.GetItemRemovedQuantity());
                    break;
                case "crown_shards":
                    SetCrownShards(Wallet.CrownShards - itemRemoved.GetItemRemovedQuantity());
                    break;
                case "gems":
                    // Gems map to GemsGranted throughout this class.
                    SetGems(Wallet.GemsGranted - itemRemoved.GetItemRemovedQuantity());
                    break;
            }

            return true;
        }

        /// <summary>
        /// Takes the item's quantity as the new absolute value and, unlike TryAddItem, fires no
        /// OnItemAdded.
        /// </summary>
        public bool TrySetItem(Catapult.Modules.Items.Protocol.Dtos.ItemDto item)
        {
            if (!CanHandleItem(item.ContentType, item.ContentId))
                return false;

            switch (item.ContentId)
            {
                case "kudos":
                    SetKudos(item.Quantity);
                    break;
                case "crowns":
                    SetCrowns(item.Quantity);
                    break;
                case "crown_shards":
                    SetCrownShards(item.Quantity);
                    break;
                case "gems":
                    SetGems(item.Quantity);
                    break;
            }

            return true;
        }

        public bool TryGetQuantity(string contentType, string contentId, out int quantity)
        {
            // Zero is assigned before the check so the out value is defined when false is
            // returned.
            quantity = 0;
            if (!CanHandleItem(contentType, contentId))
                return false;

            switch (contentId)
            {
                case "kudos":
                    quantity = Wallet.Kudos;
                    break;
                case "crowns":
                    quantity = Wallet.Crowns;
                    break;
                case "crown_shards":
                    quantity = Wallet.CrownShards;
                    break;
                case "gems":
                    quantity = Wallet.GemsGranted;
                    break;
            }

            return true;
        }

        public DateTime LastUpdate { get; private set; }

        /// <summary>
        /// Each setter writes one field and broadcasts immediately, so a crown_shards add that also
        /// raises crowns broadcasts twice.
        /// </summary>
        private void SetKudos(int kudos)
        {
            Wallet.Kudos = kudos;

            RaiseWalletUpdateEvent();
        }

        private void SetCrowns(int crowns)
        {
            Wallet.Crowns = crowns;

            RaiseWalletUpdateEvent();
        }

        public void SetCrownShards(int crownShards)
        {
            Wallet.CrownShards = crownShards;

            RaiseWalletUpdateEvent();
        }

        public void SetGems(int gems)
        {
            Wallet.GemsGranted = gems;

            RaiseWalletUpdateEvent();
        }

        private void RaiseWalletUpdateEvent()
        {
            LastUpdate = DateTime.UtcNow;

            Broadcaster.Instance.Broadcast(new WalletUpdateEvent(Wallet));
        }

        /// <summary>
        /// Only kudos, crowns and gems are checked; any other payment id, crown_shards included,
        /// returns false. For example, 50 gems granted against a quantity of 50 returns true.
        /// </summary>
        public bool CheckIfEnoughCurrency(ItemPaymentLineDto itemPaymentLineDto)
        {
            bool hasEnoughCurrency = false;
            if (itemPaymentLineDto.Id == "kudos")
            {
                hasEnoughCurrency = Wallet.Kudos >= itemPaymentLineDto.Quantity;
            }
            else if (itemPaymentLineDto.Id == "crowns")
            {
                hasEnoughCurrency = Wallet.Crowns >= itemPaymentLineDto.Quantity;
            }
            else if (itemPaymentLineDto.Id == "gems")
            {
                hasEnoughCurrency = Wallet.GemsGranted >= itemPaymentLineDto.Quantity;
            }

            return hasEnoughCurrency;
        }
    }
}
