/*
 * Splits read access from the remote service. IPlayerLevelProvider exposes only PlayerLevel, and
 * IPlayerLevelService adds loading, fetching unclaimed level rewards, and adding earned crowns
 * with a progress DTO.
 */
using System;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.PlayerLevel;
using UniRx;

namespace BrisaRa.CatapultServices
{
    public interface IPlayerLevelProvider
    {
        PlayerLevelDto PlayerLevel { get; }
    }

    public interface IPlayerLevelService : IPlayerLevelProvider, IConnectionRemoteService
    {
        IObservable<Message> Load();
        IObservable<Result<PlayerLevelProgressDto>> GetUnclaimedPlayerLevelRewards();
        void AddProgress(int earnedCrowns, PlayerLevelProgressDto progress);
    }
}
