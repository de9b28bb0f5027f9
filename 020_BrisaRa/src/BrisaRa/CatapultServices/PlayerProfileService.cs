/*
 * Fetches and caches the player's profile, and renames the player using names issued by the
 * server. GetProfile, which Load also runs, stores a successful body in Profile and broadcasts a
 * profile-changed event. Renaming takes two steps. First GetRandomName requests an English random
 * name. Then UpdatePlayerName sends back that name's token and, on success, writes the plain name
 * into the cached profile.
 */
using System;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Protocol;
using Events;
using FallGuys.Player.Protocol.Client.Profile;
using UniRx;

namespace BrisaRa.CatapultServices
{
    public class PlayerProfileService : BaseConnectionRemoteService, IPlayerProfileService
    {
        public const string VipTag = "Vip";
        public const string VideoCapturerTag = "Video Capturer";
        public ProfileDto Profile { get; private set; }

        public IObservable<Message> Load()
        {
            return GetProfile();
        }

        public IObservable<Result<ProfileDto>> GetProfile()
        {
            var request = new GetProfileQuery().ToMessage();

            return SendRequest<GetProfileQuery, ProfileDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, request)
                .Do(result => UpdateCache(result));
        }

        private void UpdateCache(Result<ProfileDto> result)
        {
            if (result.IsSuccess)
            {
                Profile = result.Body;
                
                // The event carries no data, so listeners read the new values from Profile.
                Broadcaster.Instance.Broadcast(default(OnPlayerProfileChangedEvent));
            }
        }

        public IObservable<Result<RandomNameDto>> GetRandomName()
        {
            var request = new GetRandomNameQuery
            {
                Language = PlayerNameLanguage.English
            };

            return SendRequest<GetRandomNameQuery, RandomNameDto>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, request.ToMessage());
        }

        public IObservable<Result> UpdatePlayerName(RandomNameDto randomNameDto)
        {
            var request = new UpdatePlayerNameCommand
            {
                RandomNameToken = randomNameDto.TokenisedName
            };

            return SendRequest<UpdatePlayerNameCommand>(CreateRequestSender(), RequestSenderConfig.Defaults.Config, request.ToMessage())
                .Do(result => UpdatePlayerNameCache(result, randomNameDto.PlayerNameDto.PlayerName));
        }

        /// <summary>
        /// Patching the cache avoids refetching the whole profile. Profile is dereferenced here, so
        /// a profile must already be loaded.
        /// </summary>
        private void UpdatePlayerNameCache(Result result, string playerName)
        {
            if (result.IsSuccess)
            {
                Profile.PlayerName = playerName;
            }
        }
        
        /// <summary>
        /// Each request gets a new sender that applies the default error-handling policy.
        /// </summary>
        private IRequestSender CreateRequestSender()
        {
            return new RequestSenderWithErrorHandling(CatapultServicesManager.CreateDefaultErrorHandlingPolicy());
        }
    }
}
