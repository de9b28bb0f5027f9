/*
 * Event payload that carries the list of completed achievements as AchievementDto values.
 */
using Events;
using FallGuys.Player.Protocol.Client.Achievements;
using System.Collections.Generic;

namespace BrisaRa.CatapultServices
{
    public struct CatapultCompletedAchievementsUpdatedEvent : IEvent
    {
        public List<AchievementDto> Completed;
    }
}
