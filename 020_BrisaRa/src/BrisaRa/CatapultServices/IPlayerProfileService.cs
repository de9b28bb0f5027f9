/*
 * Declares a cached Profile and remote calls to load and fetch it. Renaming works as a pair:
 * UpdatePlayerName takes the RandomNameDto type that GetRandomName yields.
 */
using System;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Profile;

namespace BrisaRa.CatapultServices
{
    public interface IPlayerProfileService : IConnectionRemoteService
    {
        ProfileDto Profile { get; }

        IObservable<Message> Load();
        IObservable<Result<ProfileDto>> GetProfile();
        IObservable<Result<RandomNameDto>> GetRandomName();
        IObservable<Result> UpdatePlayerName(RandomNameDto randomNameDto);
    }
}
