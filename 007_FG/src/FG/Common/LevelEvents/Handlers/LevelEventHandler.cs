/*
 * Base class for networked event handlers. Subclasses must override RegisterRemoteMethods, because
 * the base version throws.
 */
using static FG.Common.Network.RMIBehaviourManager;

namespace FG.Common.LevelEvents.Handlers
{
    public abstract class LevelEventHandler : FG.Common.Network.RMIBehaviour
    {
        /// <summary>
        /// Stays -1 until LevelEventManager assigns this handler's slot.
        /// </summary>
        public int DefinitionIndex { get; set; } = -1;

        protected int _handleLevelEventIndex = -1;

        public abstract void SendLevelEvent(LevelEventHandlerData data);

        protected override void RegisterRemoteMethods()
        {
            throw new System.NotImplementedException();
        }
    }

    public abstract class LevelEventHandlerData
    {

    }
}
