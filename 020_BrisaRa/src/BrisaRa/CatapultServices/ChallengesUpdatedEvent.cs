/*
 * Event payload that carries a ChallengeGroupsDto to listeners of challenge changes.
 */
using Events;
using FallGuys.Player.Protocol.Client.Challenges;

namespace BrisaRa.CatapultServices
{
    public struct ChallengesUpdatedEvent : IEvent
    {
        public ChallengeGroupsDto ChallengeGroups;
    }
}
