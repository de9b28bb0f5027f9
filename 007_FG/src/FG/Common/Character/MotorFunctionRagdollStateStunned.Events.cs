namespace FG.Common.Character
{
    public sealed partial class MotorFunctionRagdollStateStunned
    {
        /// <summary>Raised when the local player's character becomes stunned.</summary>
        public class LocalPlayerStunnedEvent : Events.IEvent
        {
        }

        /// <summary>Raised when the stunned local player rolls into another player.</summary>
        public class LocalPlayerStunnedCollideEvent : Events.IEvent
        {
        }
    }
}
