/*
 * Tracks whether the player has finished the tutorial. The main record is a server setting, and a
 * local PlayerPrefs flag acts as a backup. Every reply from the server passes through UpdateCache,
 * which copies the setting into IsTrainingDone when the setting is present. If the player still
 * counts as not done, SyncLocalTrainingState reads the local flag and, when that flag says done,
 * sends completion to the server again. CompleteTraining saves the local flag before it sends, so
 * a completion that never reached the server is resent after a later load.
 */
using System;
using System.Collections.Generic;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Settings;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class PlayerOnboardingService : BaseConnectionRemoteService, IPlayerOnboardingService
    {
        /// <summary>
        /// Settings key for the tutorial state. Its value is compared as text against
        /// bool.TrueString.
        /// </summary>
        private const string TrainingSetting = "tutorial_v1_completed";
        public bool IsTrainingDone { get; private set; }
        
        public IObservable<Message> Load()
        {
            return GetTrainingState();
        }
        
        public IObservable<Result<SettingsDto>> CompleteTraining() 
        {
            // Set and saved locally before the request, so the player stays marked done on this
            // device even if the send fails.
            IsTrainingDone = true;
            SaveLocalTrainingState();
            var request = new ConfigureSettingsCommand
            {
                Values = new Dictionary<string, string>
                {
                    {TrainingSetting, bool.TrueString}
                }
            };
            
            return SendRequest<ConfigureSettingsCommand, SettingsDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, request.ToMessage())
                .Do(result => UpdateCache(result));
        }
        
        public IObservable<Result<SettingsDto>> ResetTraining()
        {
            // The local flag is cleared first so that UpdateCache cannot push completion back to
            // the server. IsTrainingDone changes only if the reply's settings contain the key.
            PlayerPrefsUtils.SetBool("IsTrainingDone", false);
            PlayerPrefsWrapper.Save();

            var request = new ConfigureSettingsCommand
            {
                Values = new Dictionary<string, string>
                {
                    {TrainingSetting, bool.FalseString}
                }
            };
            
            return SendRequest<ConfigureSettingsCommand, SettingsDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, request.ToMessage())
                .Do(result => UpdateCache(result));
        }
        
        public IObservable<Result<SettingsDto>> GetTrainingState()
        {
            var request = new GetAllSettingsQuery();
            
            return SendRequest<GetAllSettingsQuery, SettingsDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, request.ToMessage())
                .Do(UpdateCache);
        }
        
        private IRequestSender CreateRequestSender()
        {
            return new RequestSenderWithErrorHandling(CatapultServicesManager.CreateDefaultErrorHandlingPolicy());
        }
        
        private void UpdateCache(Result<SettingsDto> result)
        {
            if (result.IsSuccess)
            {
                var isDone = result.Body?.Values;

                if (isDone != null && isDone.TryGetValue(TrainingSetting, out var trainingSetting))
                {
                    // The value must match "True" exactly. Any other value, including lowercase
                    // "true", counts as not done.
                    IsTrainingDone = trainingSetting == bool.TrueString;
                }
            }

            if (!IsTrainingDone)
            {
                SyncLocalTrainingState();
            }
        }

        private void SaveLocalTrainingState()
        {
            PlayerPrefsUtils.SetBool("IsTrainingDone", IsTrainingDone);
            PlayerPrefsWrapper.Save();
        }

        /// <summary>
        /// The reply is awaited but never passed to UpdateCache. IsTrainingDone was already set
        /// before the request was sent.
        /// </summary>
        private async void SyncLocalTrainingState()
        {
            var localIsTrainingDone = PlayerPrefsUtils.GetBool("IsTrainingDone");
            if (localIsTrainingDone && !IsTrainingDone)
            {
                IsTrainingDone = localIsTrainingDone;
                var request = new ConfigureSettingsCommand
                {
                    Values = new Dictionary<string, string>
                    {
                        {TrainingSetting, bool.TrueString}
                    }
                };

                await SendRequest<ConfigureSettingsCommand, SettingsDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, request.ToMessage()).GetAwaiter();
            }
        }
    }
}
