/*
 * Remote service contract for achievements. It combines a stream of completed-achievement
 * notification messages with a Load call and two queries. Both queries return AchievementsDto
 * results, one for all achievements and one for completed ones.
 */
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Achievements;
using System;

namespace BrisaRa.CatapultServices
{
    public interface IAchievementsService : IConnectionRemoteService
    {
        IObservable<Message<AchievementsCompletedNotificationDto>> OnAchievementsCompletedNotificationReceieved
        {
            get;
        }

        IObservable<Message> Load();

        IObservable<Result<AchievementsDto>> GetAchievements();

        IObservable<Result<AchievementsDto>> GetCompletedAchievements();
    }
}
