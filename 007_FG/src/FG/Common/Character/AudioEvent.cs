using Events;

namespace FG.Common.Character
{
    /// <summary>
    /// Description: Base class for audio events.
    /// </summary>
    public abstract class AudioEvent : IFallGuysCharacterEvent, IEvent
    {
        /// <summary>
        /// Does nothing by default; subclasses that hold data override it to reset their payload.
        /// </summary>
        public virtual void Clear()
        {
        }
    }
}
