/*
 * Defines two broadcaster events. One carries the player's season progress and the other the
 * player's season passes, each set once through its constructor.
 */
using Events;
using FallGuys.Player.Protocol.Client.SeasonPasses;
using SeasonProgressDto = FallGuys.Player.Protocol.Client.Episodes.SeasonProgressDto;

namespace BrisaRa.CatapultServices
{
    public class PlayerSeasonProgressUpdateEvent : IEvent
    {
        public SeasonProgressDto SeasonProgress { get; }
        
        public PlayerSeasonProgressUpdateEvent(SeasonProgressDto seasonProgress)
        {
            SeasonProgress = seasonProgress;
        }
    }

    public class PlayerSeasonPassesUpdateEvent : IEvent
    {
        public SeasonPassesDto PlayerSeasonPasses { get; }

        public PlayerSeasonPassesUpdateEvent(SeasonPassesDto seasonPasses)
        {
            PlayerSeasonPasses = seasonPasses;
        }
    }
}
