/*
 * Wraps another onboarding service and forwards every member to it unchanged, adding one debug
 * hook. When a DebugResetPlayerTutorial event is broadcast, the decorator resets the tutorial
 * through the wrapped service. It registers for that event in its constructor and deregisters in
 * its finalizer.
 */
using System;
using Catapult;
using Catapult.Network.Connections.Decorator;
using Events;
using FallGuys.Player.Protocol.Client.Settings;
using FGDebug;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class PlayerOnboardingServiceCheatDecorator : IPlayerOnboardingService
    {
        private IPlayerOnboardingService _playerOnboardingService;

        public PlayerOnboardingServiceCheatDecorator(IPlayerOnboardingService playerOnboardingService)
        {
            _playerOnboardingService = playerOnboardingService;

            Broadcaster.Instance.Register<GlobalDebug.DebugResetPlayerTutorial>(OnDebugResetPlayerTutorial);
        }

        ~PlayerOnboardingServiceCheatDecorator()
        {
            Broadcaster.Instance.Deregister<GlobalDebug.DebugResetPlayerTutorial>(OnDebugResetPlayerTutorial);
        }

        /// <summary>
        /// The state stays in the wrapped service, and this property only reads it.
        /// </summary>
        public bool IsTrainingDone => _playerOnboardingService.IsTrainingDone;

        public bool CanSendRequests => _playerOnboardingService.CanSendRequests;

        public IObservable<Catapult.Protocol.Result<SettingsDto>> CompleteTraining()
        {
            return _playerOnboardingService.CompleteTraining();
        }

        public IObservable<Catapult.Protocol.Result<SettingsDto>> GetTrainingState()
        {
            return _playerOnboardingService.GetTrainingState();
        }

        public void Init(NetConnectionDecorator owner)
        {
            _playerOnboardingService.Init(owner);
        }

        public IObservable<Catapult.Protocol.Message> Load()
        {
            return _playerOnboardingService.Load();
        }

        public void OnDisconnected()
        {
            _playerOnboardingService.OnDisconnected();
        }

        public IObservable<Catapult.Protocol.Result<SettingsDto>> ResetTraining()
        {
            return _playerOnboardingService.ResetTraining();
        }
        
        /// <summary>
        /// The reset observable is subscribed here because no caller receives it. Errors go to the
        /// Unity log.
        /// </summary>
        private void OnDebugResetPlayerTutorial(GlobalDebug.DebugResetPlayerTutorial e)
        {
            ResetTraining().SubscribeWithOnError(error => Debug.LogError(error));
        }
    }
}
