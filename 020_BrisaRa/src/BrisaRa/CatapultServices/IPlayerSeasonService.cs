/*
 * Declares the cached season, season progress and season passes, with a remote fetch for each.
 * AddProgress applies a completed episode, and GetSeasonById returns season history directly
 * rather than as an observable. ShouldUpdate is writable as well as readable.
 */
using System;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.Seasons;
using FallGuys.Player.Protocol.Client.SeasonPasses;

namespace BrisaRa.CatapultServices
{
  public interface IPlayerSeasonService : IConnectionRemoteService
  {
    PlayerSeasonDto PlayerSeason { get; }
    SeasonProgressDto SeasonProgress { get; }
    SeasonPassesDto PlayerSeasonPasses { get; }
    bool ShouldUpdate { get; set; }

    IObservable<Message> Load();
    IObservable<Result<PlayerSeasonDto>> GetPlayerSeason();
    IObservable<Result<SeasonProgressDto>> GetSeasonProgress(string seasonId);
    IObservable<Result<SeasonPassesDto>> GetPlayerSeasonPasses();

    void AddProgress(CompletedEpisodeDto completedEpisode);
    SeasonHistoryDto GetSeasonById(string seasonId);
  }
}
