/*
 * Provides the shared base for gameplay view models. Initialise stores the client game manager and
 * creates a fresh list for broadcaster handles. Cleanup deregisters every handle that subclasses
 * added to that list.
 */
using FG.Common;
using Rennelor.Tools.MVVM;
using System.Collections.Generic;

namespace BrisaRa.UI
{
    public class GameplayViewModel : ViewModel
    {
        protected ClientGameManager _clientGameManager;
        protected List<Events.EventSystem.Handle> _eventHandles;

        public virtual void Initialise( ClientGameManager clientGameManager )
        {
            _clientGameManager = clientGameManager;
            // Subclasses add to this list only after calling the base Initialise. Otherwise the
            // list is null.
            _eventHandles = new List<Events.EventSystem.Handle>();
        }

        private void DeregisterEvents()
        {
            for( int i = 0; i < _eventHandles.Count; ++i )
            {
                Events.Broadcaster.Instance.Deregister( _eventHandles[ i ] );
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();
            DeregisterEvents();
        }
    }
}
