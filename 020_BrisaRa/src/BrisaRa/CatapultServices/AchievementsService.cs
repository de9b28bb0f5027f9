/*
 * Fetches the player's achievements from the server and republishes them on the global event
 * broadcaster. There are three routes: completion notifications pushed by the server, which the
 * constructor subscribes to, and the on-demand GetAchievements and GetCompletedAchievements
 * queries. All three funnel into BroadcastEvent. It logs each achievement id and raises
 * CatapultCompletedAchievementsUpdatedEvent when the list is non-empty. Load is the startup entry
 * and fetches only the completed set.
 */
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Protocol;
using Events;
using FallGuys.Player.Protocol.Client.Achievements;
using System;
using System.Collections.Generic;
using UniRx;

namespace BrisaRa.CatapultServices
{
    public class AchievementsService : BaseConnectionRemoteService, IAchievementsService
    {
        public IObservable<Message<AchievementsCompletedNotificationDto>> OnAchievementsCompletedNotificationReceieved =>
            OnIncomingMessage<Message<AchievementsCompletedNotificationDto>>();

        public AchievementsService()
        {
            // Subscribed in the constructor, so server pushes are broadcast without any caller
            // having to subscribe.
            OnAchievementsCompletedNotificationReceieved.Subscribe(HandleAchievementsCompleted);
        }
        
        public IObservable<Message> Load()
        {
            return GetCompletedAchievements();
        }

        public IObservable<Result<AchievementsDto>> GetAchievements()
        {
            var query = new GetAchievementsQuery();
            var message = query.ToMessage();
            var sender = CatapultServicesManager.CreateDefaultRequestSender();
            // Do runs BroadcastEvent on every result as it passes to the subscriber, so the caller
            // gets the result and the broadcast happens alongside.
            return SendRequest<GetAchievementsQuery, AchievementsDto>(sender, RequestSenderConfig.Defaults.Config, message).Do(BroadcastEvent);
        }

        public IObservable<Result<AchievementsDto>> GetCompletedAchievements()
        {
            var query = new GetCompletedAchievementsQuery();
            var message = query.ToMessage();
            var sender = CatapultServicesManager.CreateDefaultRequestSender();
            return SendRequest<GetCompletedAchievementsQuery, AchievementsDto>(sender, RequestSenderConfig.Defaults.Config, message).Do(BroadcastEvent);
        }

        private void HandleAchievementsCompleted(Message<AchievementsCompletedNotificationDto> message)
        {
            // A notification with a missing message, body or achievement list is dropped without
            // any event.
            if (message?.Body?.Achievements != null)
            {
                BroadcastEvent(message.Body.Achievements);
            }
        }

        private void BroadcastEvent(Result<AchievementsDto> result)
        {
            // Failed results are ignored, so a failed fetch raises no event.
            if (result.IsSuccess && result?.Body?.Achievements != null)
            {
                var collection = result.Body.Achievements;
                BroadcastEvent(collection);
            }
        }

        private void BroadcastEvent(List<AchievementDto> completedAchievements)
        {
            foreach (var achievement in completedAchievements)
            {
                UnityEngine.Debug.Log("Received achievement from Catapult: " + achievement.AchievementId);
            }
            
            // An empty list raises no event; the log loop above does nothing for zero items.
            if (completedAchievements != null && completedAchievements.Count > 0)
            {
                Broadcaster.Instance.Broadcast(
                    new CatapultCompletedAchievementsUpdatedEvent
                    {
                        Completed = completedAchievements
                    }
                );
            }
        }

        /// <summary>
        /// Treats achievements as equal when their AchievementId matches, and hashes that same
        /// field so equal ids share a hash.
        /// </summary>
        struct AchievementEqualityComparer : IEqualityComparer<AchievementDto>
        {
            public bool Equals(AchievementDto x, AchievementDto y) => x.AchievementId == y.AchievementId;
            public int GetHashCode(AchievementDto obj) => obj.AchievementId.GetHashCode();
        }
    }
}
