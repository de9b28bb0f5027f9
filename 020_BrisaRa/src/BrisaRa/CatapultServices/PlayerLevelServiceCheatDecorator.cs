/*
 * Wraps an IPlayerLevelService so that debug events can set a fake crown count, and forwards all
 * real work to the wrapped service. Its PlayerLevel is the wrapped service's PlayerLevel, and the
 * override writes into that object before broadcasting a PlayerLevelUpdateEvent. A second debug
 * event ends the override by calling Load on the wrapped service. The constructor registers both
 * handlers with the global Broadcaster, and the finalizer deregisters them.
 */
using System;
using Catapult.Network;
using Catapult.Protocol;
using Events;
using FallGuys.Player.Protocol.Client.Episodes;
using static FGDebug.GlobalDebug.PlayerLevel;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class PlayerLevelServiceCheatDecorator : DecoratorRemoteService<IPlayerLevelService>, IPlayerLevelService
    {
        public FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto PlayerLevel => _remoteService.PlayerLevel;
        
        private bool _cheatEnabled;
        private EventSystem.Handle? _overrideCrownsCountHandle;
        private EventSystem.Handle? _disableCrownCountHandle;
        ~PlayerLevelServiceCheatDecorator()
        {
            Broadcaster.Instance.Deregister(_overrideCrownsCountHandle);
            Broadcaster.Instance.Deregister(_disableCrownCountHandle);
        }

        public PlayerLevelServiceCheatDecorator(IPlayerLevelService remoteService) : base(remoteService)
        {
            Debug.Log("Using PlayerLevelServiceCheatDecorator!");
            
            _overrideCrownsCountHandle = Broadcaster.Instance.Register<DebugOverrideCrownsCountEvent>(OnOverrideCrownsCount);
            _disableCrownCountHandle = Broadcaster.Instance.Register<DebugDisablePlayerLevelOverrideEvent>(_ => DisableCrownCountOverride());
        }
        
        public IObservable<Message> Load()
        {
            return _remoteService.Load();
        }

        public IObservable<Result<PlayerLevelProgressDto>> GetUnclaimedPlayerLevelRewards()
        {
            return _remoteService.GetUnclaimedPlayerLevelRewards();
        }

        public void AddProgress(int earnedCrowns, PlayerLevelProgressDto progress)
        {
            _remoteService.AddProgress(earnedCrowns, progress);
        }

        /// <summary>
        /// Sets the crown count and marks each level acknowledged when its CrownsRequired is at
        /// most that count; with 5 crowns, a level needing 3 is acknowledged and a level needing 8
        /// is not.
        /// </summary>
        private void OnOverrideCrownsCount(DebugOverrideCrownsCountEvent evt)
        {
            _cheatEnabled = true;

            PlayerLevel.EarnedCrowns = evt.CrownsCount;
            foreach (var level in PlayerLevel.Levels)
            {
                level.IsAcknowledged = level.CrownsRequired <= PlayerLevel.EarnedCrowns;
            }
            
            RaisePlayerLevelUpdateEvent();
        }
        
        /// <summary>
        /// Results of the reload are observed on the main thread, and any error is only logged.
        /// </summary>
        private void DisableCrownCountOverride()
        {
            // Clean up after cheat by reloading
            Load().ObserveOnMainThread().SubscribeAndLogAnyErrors("[PlayerLevelServiceCheatDecorator] Load observable failed");
        }

        private void RaisePlayerLevelUpdateEvent()
        {
            Broadcaster.Instance.Broadcast(new PlayerLevelUpdateEvent(PlayerLevel));
        }
    }

    /// <summary>
    /// Carries the level DTO in the broadcasts that the decorator's crown override raises.
    /// </summary>
    public readonly struct PlayerLevelUpdateEvent : IEvent
    {
        public FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto PlayerLevel { get; }

        public PlayerLevelUpdateEvent(FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto playerLevel)
        {
            PlayerLevel = playerLevel;
        }
    }
}
