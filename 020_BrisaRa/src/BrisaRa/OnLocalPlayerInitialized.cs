/*
 * Read-only event payload pairing a character controller with a player id, both set only in the
 * constructor.
 */
using Events;

namespace BrisaRa
{
    public struct OnLocalPlayerInitialized : IEvent
    {
        public FallGuysCharacterController Character { get; }

        public uint PlayerId { get; }
        
        public OnLocalPlayerInitialized(FallGuysCharacterController character, uint playerId)
        {
            Character = character;
            PlayerId = playerId;
        }
    }
}
