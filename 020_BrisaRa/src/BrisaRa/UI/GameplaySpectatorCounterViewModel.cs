/*
 * Shows how many people are spectating the local player, taking the count from server messages
 * raised through CGMDespatcher. Initialise resets the state and subscribes once. Cleanup hides the
 * counter and unsubscribes. ShouldShowSpectateCounter gates the display on the client setting, the
 * still-playing flag and a positive count.
 */
using FG.Common;
using MIVAREX.Utility;

namespace BrisaRa.UI
{
    public class GameplaySpectatorCounterViewModel : GameplayViewModel
    {
        private bool _isStillPlaying;
        /// <summary>
        /// Guards the static CGMDespatcher subscription so repeated register or unregister calls
        /// add or remove the handler at most once.
        /// </summary>
        private bool _isRegisteredToSpectateCounterUpdates;

        // Spectator counter
        private int _spectateCounter;

        public int SpectateCounter
        {
            get => _spectateCounter;
            set
            {
                if (_spectateCounter != value)
                {
                    _spectateCounter = value;
                    RaisePropertyChanged(nameof(SpectateCounter), null, false);
                    // Raised here as well because ShouldShowSpectateCounter depends on the count.
                    // For example, a change from 0 to 3 can make it turn true.
                    RaisePropertyChanged(nameof(ShouldShowSpectateCounter), null, false);
                }
            }
        }

        public bool ShouldShowSpectateCounter => GlobalGameStateClient.Instance.IsUserSpectatorCountEnabled() && _isStillPlaying && SpectateCounter > 0;

        // --- Initialisation and cleanup methods
        #region Initialisation and cleanup

        public override void Initialise( ClientGameManager clientGameManager )
        {
            base.Initialise( clientGameManager );

            _isStillPlaying = true;
            SpectateCounter = 0;
            TryRegisterSpectateCounterUpdates();
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // ShouldShowSpectateCounter has no setter, so clearing the flag needs the explicit
            // notification on the next line before the view will hide the counter.
            _isStillPlaying = false;
            RaisePropertyChanged(nameof(ShouldShowSpectateCounter), null, false);
            TryUnregisterSpectateCounterUpdates();
        }

        #region Spectate update events
        private void TryRegisterSpectateCounterUpdates()
        {
            if( !_isRegisteredToSpectateCounterUpdates )
            {
                _isRegisteredToSpectateCounterUpdates = true;
                CGMDespatcher.HandleUpdateSpectateCounter += UpdateSpectateCounter;
            }
        }

        private void TryUnregisterSpectateCounterUpdates()
        {
            if( _isRegisteredToSpectateCounterUpdates )
            {
                _isRegisteredToSpectateCounterUpdates = false;
                CGMDespatcher.HandleUpdateSpectateCounter -= UpdateSpectateCounter;
            }
        }

        /// <summary>
        /// Called by CGMDespatcher for each server counter message. The setter ignores a repeated
        /// value, so an unchanged count raises no notifications.
        /// </summary>
        private void UpdateSpectateCounter( GameMessageServerUpdateSpectateCounter msg ) => SpectateCounter = msg.Counter;
        #endregion Spectate update events
        #endregion Initialisation and cleanup
    }
}
