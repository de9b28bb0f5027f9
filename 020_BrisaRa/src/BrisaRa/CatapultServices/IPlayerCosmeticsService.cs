/*
 * Declares the player's cosmetics contract: a cached collection and loadout, plus remote calls
 * that fetch or reconfigure them. Loadout and emote configuration both yield a LoadoutDto,
 * favourites yield only a Result, and Load yields a Message. It also extends the
 * owned-cosmetic-item and item handler interfaces.
 */
using System;
using Catapult.Modules.Items.Protocol.Dtos;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Cosmetics;

namespace BrisaRa.CatapultServices
{
    public interface IPlayerCosmeticsService : IConnectionRemoteService, IOwnedCosmeticItemHandler, IItemHandler
    {
        CosmeticsCollectionDto CosmeticsCollection { get; }
        LoadoutDto Loadout { get; }

        IObservable<Message> Load();
        IObservable<Result<LoadoutDto>> GetLoadout();
        IObservable<Result<CosmeticsCollectionDto>> GetCosmeticsCollection();
        IObservable<Result<LoadoutDto>> ConfigureLoadout(ConfigureLoadoutCommand command);
        IObservable<Result<LoadoutDto>> ConfigureEmotes(ConfigureEmotesCommand command);

        IObservable<Result> ConfigureFavourites(UpdateFavouriteCosmeticsCommand command);
        IObservable<Result<ItemsLeftToGrantDto>> Debug_GrantAllCosmetics(string accountId);
    }
}
