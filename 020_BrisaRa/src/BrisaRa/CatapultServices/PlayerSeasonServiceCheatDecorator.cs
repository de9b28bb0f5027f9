/*
 * Wraps an IPlayerSeasonService, passing every interface member straight to the wrapped service,
 * and adds debug handlers that edit its season data locally. The constructor registers four debug
 * events with the Broadcaster, and the finalizer deregisters them by their stored handles. The
 * fame, remaining-time and season-id handlers change the PlayerSeasonDto the wrapped service
 * exposes in place and broadcast PlayerSeasonUpdateEvent. The remaining-time and season-id
 * handlers also restart the refresh timer when the wrapped service is a PlayerSeasonService. The
 * restore handler asks the wrapped service to fetch the player season again.
 */
using System;
using System.Collections.Generic;

using Catapult.Network.Connections.Decorator;
using Catapult.Protocol;

using Events;

using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.Seasons;
using FallGuys.Player.Protocol.Client.SeasonPasses;

using BrisaRa.CatapultServices.Utils;

using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class PlayerSeasonServiceCheatDecorator : IPlayerSeasonService
    {
        public bool CanSendRequests => _seasonService.CanSendRequests;
        public PlayerSeasonDto PlayerSeason => _seasonService.PlayerSeason;
        public SeasonProgressDto SeasonProgress => _seasonService.SeasonProgress;
        public SeasonPassesDto PlayerSeasonPasses => _seasonService.PlayerSeasonPasses;

        public bool ShouldUpdate
        {
            get => _seasonService.ShouldUpdate;
            set => _seasonService.ShouldUpdate = value;
        }

        private readonly IPlayerSeasonService _seasonService;
        /// <summary>
        /// Handles returned by Register, kept so the finalizer can deregister each subscription.
        /// </summary>
        private EventSystem.Handle? _fameOverrideHandle = null;
        private EventSystem.Handle? _setRemainingTimeHandle = null;
        private EventSystem.Handle? _restoreStateHandle = null;
        private EventSystem.Handle? _overrideSeasonHandle = null;

        public PlayerSeasonServiceCheatDecorator(IPlayerSeasonService seasonService)
        {
            _seasonService = seasonService;
            // Each registration is tied to one private handler; the restore event ignores its
            // payload.
            _fameOverrideHandle = Broadcaster.Instance.Register<FGDebug.GlobalDebug.Season.DebugSeasonFameOverrideEvent>(Cheat_OverrideFame);
            _setRemainingTimeHandle = Broadcaster.Instance.Register<FGDebug.GlobalDebug.Season.DebugSeasonRemainingTimeOverrideEvent>(Cheat_SetRemainingTime);
            _restoreStateHandle = Broadcaster.Instance.Register<FGDebug.GlobalDebug.Season.DebugSeasonRestoreStateEvent>(_ => Cheat_RestoreSeasonState());
            _overrideSeasonHandle = Broadcaster.Instance.Register<FGDebug.GlobalDebug.Season.DebugOverrideSeasonIdEvent>(Cheat_OverrideSeason);
        }

        ~PlayerSeasonServiceCheatDecorator()
        {
            Broadcaster.Instance.Deregister(_fameOverrideHandle);
            Broadcaster.Instance.Deregister(_setRemainingTimeHandle);
            Broadcaster.Instance.Deregister(_restoreStateHandle);
            Broadcaster.Instance.Deregister(_overrideSeasonHandle);
        }

        public void Init(NetConnectionDecorator owner)
        {
            _seasonService.Init(owner);
        }

        public void OnDisconnected()
        {
            _seasonService.OnDisconnected();
        }

        public IObservable<Message> Load()
        {
            return _seasonService.Load();
        }

        public IObservable<Result<PlayerSeasonDto>> GetPlayerSeason()
        {
            return _seasonService.GetPlayerSeason();
        }

        public IObservable<Result<SeasonProgressDto>> GetSeasonProgress(string seasonId)
        {
            return _seasonService.GetSeasonProgress(seasonId);
        }

        public IObservable<Result<SeasonPassesDto>> GetPlayerSeasonPasses()
        {
            return _seasonService.GetPlayerSeasonPasses();
        }

        public void AddProgress(CompletedEpisodeDto completedEpisode)
        {
            _seasonService.AddProgress(completedEpisode);
        }

        public SeasonHistoryDto GetSeasonById(string seasonId)
        {
            return _seasonService.GetSeasonById(seasonId);
        }

        private void Cheat_OverrideFame(FGDebug.GlobalDebug.Season.DebugSeasonFameOverrideEvent evt)
        {
            // Only the current season is edited; with no player season or no current season the
            // event is ignored and nothing is broadcast.
            var season = PlayerSeason?.CurrentSeason;
            if (season == null)
            {
                return;
            }

            // Fame is overwritten, not added to: with tiers requiring 0, 500 and 1000 and an
            // override of 600, the first two become unlocked and the third locked.
            season.AccruedFame = evt.fameOverride;
            foreach (var tier in season.FameTiers)
            {
                // Unlock state is recomputed against the new fame. The rewards of unlocked tiers
                // move from locked to unlocked; they never move back, even when lowering fame
                // relocks a tier.
                tier.IsUnlocked = tier.FameRequired <= evt.fameOverride;
                // An unlocked list is created for every tier, locked or not, so the move below can
                // always append.
                if (tier.UnlockedRewards == null)
                {
                    tier.UnlockedRewards = new List<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>();
                }

                if (tier.IsUnlocked && tier.LockedRewards != null)
                {
                    foreach (var reward in tier.LockedRewards)
                    {
                        tier.UnlockedRewards.Add(reward.ConvertToUnlocked());
                    }

                    // Cleared after copying so a second override does not convert the same rewards
                    // twice.
                    tier.LockedRewards.Clear();
                }
            }
            // The broadcast carries the same PlayerSeason object, now edited.
            Broadcaster.Instance.Broadcast(new PlayerSeasonUpdateEvent(PlayerSeason));
        }

        private void Cheat_SetRemainingTime(FGDebug.GlobalDebug.Season.DebugSeasonRemainingTimeOverrideEvent evt)
        {
            var season = PlayerSeason?.CurrentSeason;

            if (season == null)
            {
                return;
            }

            // The end time is set on the CMS season entry matching the current season id; without
            // an entry, nothing is changed and no event is sent.
            if (FG.Common.CMS.CMSLoader.Instance.CMSData.Seasons.TryGetValue(season.SeasonId, out var cmsSeason))
            {
                cmsSeason.DebugSetEndTime(evt.endTime);
                Broadcaster.Instance.Broadcast(new PlayerSeasonUpdateEvent(PlayerSeason));
            }

            // The timer restarts whether or not the CMS entry was found, but only when the wrapped
            // service is the concrete PlayerSeasonService.
            if (_seasonService is PlayerSeasonService playerSeasonService)
            {
                playerSeasonService.RefreshTimer.Restart();
            }
        }

        private void Cheat_OverrideSeason(FGDebug.GlobalDebug.Season.DebugOverrideSeasonIdEvent evt)
        {
            // A season already in the player's history is preferred; only an id missing from the
            // history is built from CMS data, with zero fame.
            var seasonHistory = GetSeasonById(evt.seasonId);
            if (seasonHistory == null)
            {
                seasonHistory = BuildSeasonHistoryFromCMS(evt.seasonId);
            }
            // An id known to neither the history nor the CMS drops the override without any
            // change.
            if (seasonHistory == null)
            {
                return;
            }

            // The list is created on first use so the current season can be appended.
            if (PlayerSeason.PreviousSeasons == null)
            {
                PlayerSeason.PreviousSeasons = new List<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>();
            }

            //Move the current season into the "PreviousSeasons" history so that it doesn't get lost
            PlayerSeason.PreviousSeasons.Add(PlayerSeason.CurrentSeason);

            //Set our new seasonHistory as the current season
            PlayerSeason.CurrentSeason = seasonHistory;

            // Listeners get the edited PlayerSeason only after both the history append and the
            // swap are done.
            Broadcaster.Instance.Broadcast(new PlayerSeasonUpdateEvent(PlayerSeason));

            if (_seasonService is PlayerSeasonService playerSeasonService)
            {
                playerSeasonService.RefreshTimer.Restart();
            }
        }

        /// <summary>
        /// Builds a season snapshot purely from CMS tiers. Index follows CMS order from 0, and each
        /// tier gets only one reward list: unlocked when accruedFame reaches UnlocksAt, locked
        /// otherwise. With the default fame of 0, a tier unlocking at 0 starts unlocked and one
        /// unlocking at 200 starts locked.
        /// </summary>
        private static SeasonHistoryDto BuildSeasonHistoryFromCMS(string seasonId, int accruedFame = 0)
        {
            // Returns null when the season id has no CMS data, which the caller treats as no
            // season to switch to.
            if (!CMSUtils.TryGetSeasonCMSData(seasonId, out var cmsSeason))
            {
                return null;
            }

            var seasonHistory = new SeasonHistoryDto()
            {
                SeasonId = seasonId,
                AccruedFame = accruedFame,
                FameTiers = new List<SeasonFameTierDto>()
            };

            int currentIndex = 0;
            foreach (var fameTier in cmsSeason.FameTiers)
            {
                var seasonFameTier = new SeasonFameTierDto()
                {
                    Index = currentIndex,
                    FameRequired = fameTier.UnlocksAt,
                    IsUnlocked = accruedFame >= fameTier.UnlocksAt,
                    RewardId = null,
                    IsAcknowledged = false
                };

                if (seasonFameTier.IsUnlocked)
                {
                    seasonFameTier.UnlockedRewards = new List<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>();
                    foreach (var passReward in fameTier.Rewards)
                    {
                        seasonFameTier.UnlockedRewards.Add(passReward.ConvertToUnlockedRewardDto());
                    }
                }
                else
                {
                    seasonFameTier.LockedRewards = new List<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>();
                    foreach (var passReward in fameTier.Rewards)
                    {
                        seasonFameTier.LockedRewards.Add(passReward.ConvertToLockedRewardDto());
                    }
                }

                seasonHistory.FameTiers.Add(seasonFameTier);

                currentIndex++;
            }

            return seasonHistory;
        }

        private void Cheat_RestoreSeasonState()
        {
            // Fires a new GetPlayerSeason on the wrapped service and does not wait for it; any
            // error is only logged with this tag.
            _seasonService.GetPlayerSeason().SubscribeAndLogAnyErrors("[PlayerSeasonServiceCheatDecorator] Failed to get player season");
        }
    }
}
