/*
 * An event carrying whether the local player is carried, plus the carrier and carried characters.
 * Init sets all three and returns the same instance, so it can be filled and raised in one
 * expression.
 */
namespace FG.Common
{
    public class OnLocalRollingBallCarriedEvent : Events.IEvent
    {
        // Is the local player being carried
        public bool IsCarried { get; private set; }

        public FallGuysCharacterController CarrierPlayer { get; private set; }
        public FallGuysCharacterController CarriedPlayer { get; private set; }

        public OnLocalRollingBallCarriedEvent Init(bool isCarried, FallGuysCharacterController carrierPlayer, FallGuysCharacterController carriedPlayer)
        {
            IsCarried     = isCarried;
            CarrierPlayer = carrierPlayer;
            CarriedPlayer = carriedPlayer;
            return this;
        }
    }
}
