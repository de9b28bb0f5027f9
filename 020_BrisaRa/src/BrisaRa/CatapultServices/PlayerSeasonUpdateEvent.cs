/*
 * Broadcaster event that carries the player's season record, set once in the constructor.
 */
using Events;
using FallGuys.Player.Protocol.Client.Seasons;

namespace BrisaRa.CatapultServices
{
    public class PlayerSeasonUpdateEvent : IEvent
    {
        public PlayerSeasonDto PlayerSeason { get; }
        
        public PlayerSeasonUpdateEvent(PlayerSeasonDto playerSeason)
        {
            PlayerSeason = playerSeason;
        }
    }
}
