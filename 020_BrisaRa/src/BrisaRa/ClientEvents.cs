/*
 * Event payloads that carry server round progress to client listeners, with properties that mirror
 * the parameters of BannersSquad.HandleServerPlayerProgress and HandleServerEndRound.
 */
using Events;
using FG.Common;

namespace BrisaRa
{    
    public struct ServerPlayerProgressedEvent : IEvent
    {
        public NetworkPlayerDataCommon PlayerFinished { get; }
        
        public bool Succeeded { get; }

        public bool IsFinalRound { get; }

        /// <summary>
        /// Lets one event type carry every player's progress; BannersSquad caches and shows banners
        /// only for events where this is true.
        /// </summary>
        public bool IsLocalPlayer { get; }
        
        public ServerPlayerProgressedEvent(NetworkPlayerDataCommon playerFinished, bool succeeded, bool isFinalRound, bool isLocalPlayer)
        {
            PlayerFinished = playerFinished;
            Succeeded = succeeded;
            IsFinalRound = isFinalRound;
            IsLocalPlayer = isLocalPlayer;
        }
    }
    
    public struct ServerEndRoundEvent : IEvent
    {
        public NetworkPlayerDataClient LocalPlayerData { get; }
        
        public ServerEndRoundEvent(NetworkPlayerDataClient localPlayerData)
        {
            LocalPlayerData = localPlayerData;
        }
    }
}
