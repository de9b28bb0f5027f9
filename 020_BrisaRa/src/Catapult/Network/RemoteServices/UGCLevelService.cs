/*
 * Fetches the player's played UGC level history and keeps the latest copy in
 * LatestPlayedUgcLevelDto as each response passes through the returned observable.
 */
using System;
using System.Collections.Generic;
using Catapult.Network;
using Catapult.Network.Requests;
using Catapult.Protocol;
using BrisaRa.CatapultServices;
using FallGuys.Player.Protocol.Client.Episodes;
using UniRx;

namespace Catapult.Network.RemoteServices {
    public class UGCLevelService : BaseConnectionRemoteService, IUGCLevelService, IConnectionRemoteService {
        public List<PlayedUgcLevelDto> LatestPlayedUgcLevelDto { get; private set; }

        public IObservable<Result<PlayedUgcLevelsResponse>> GetPlayedUgcLevels() {
            var json = new GetPlayedUgcLevelsQuery().ToMessage();
            return SendRequest<GetPlayedUgcLevelsQuery, PlayedUgcLevelsResponse>(CatapultServicesManager
                .CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, json).Do(HandlePlayedUgcLevelsResponse);
        }

        /// <summary>
        /// A successful response with a body stores its History; anything else stores an empty
        /// list. Before any response the property is null.
        /// </summary>
        private void HandlePlayedUgcLevelsResponse(Result<PlayedUgcLevelsResponse> result) {
            if (result.IsSuccess && result.Body != null) {
                LatestPlayedUgcLevelDto = result.Body.History;
            } else {
                LatestPlayedUgcLevelDto = new List<PlayedUgcLevelDto>();
            }
        }
    }
}
