/*
 * Decides whether mobile controls are visible from three inputs: whether the intro cameras have
 * finished, whether the round has moved to the victory or qualification screen, and whether the UI
 * manager reports spectating. Each game-state event sets its flag and then recomputes the combined
 * value. A spectator change only triggers a recompute, because the spectating state is read from
 * the UI manager. The handlers are subscribed in OnEnable and removed in OnDisable, and the flags
 * keep their values across disable and enable.
 */
using UnityEngine;
using Events;

namespace BrisaRa.UI
{
    /// <summary>
    /// Used to determine if mobile controls should be shown, based on the progress of the round and whether the player is spectating.
    /// </summary>
    public class MobileControlsViewModel : Rennelor.Tools.MVVM.ViewModel {

        [SerializeField] private InGameUiManager _inGameUiManager;

        /// <summary>
        /// Written only through ShouldShowMobileControls, so each change also notifies bindings.
        /// </summary>
        private bool _shouldShowMobileControls = false;

        // used for disabling mobile controls after game has ended
        private bool _hasPassedIntroCams = false;
        /// <summary>
        /// Once set it is never cleared here, so after either end screen the controls stay hidden
        /// for the life of this component.
        /// </summary>
        private bool _hasPassedEndGame = false;

        public bool ShouldShowMobileControls
        {
            get { return _shouldShowMobileControls; }
            set
            {
                _shouldShowMobileControls = value;
                // Raised on every assignment, even when the value is unchanged.
                RaisePropertyChanged(nameof(ShouldShowMobileControls));
            }
        }

        private void OnEnable()
        {
            MIVAREX.Utility.GDbg.assert(_inGameUiManager, "[MobileControlsViewModel] is missing reference to _inGameUiManager");

            // Evaluated before any events arrive, so on the first enable the result is false
            // because the intro cameras have not finished.
            UpdateMobileControlsVisibility();

            Broadcaster.Instance.Register<GameStateEvents.IntroCameraSequenceEndedEvent>(HandleIntroCamsEnded);
            Broadcaster.Instance.Register<OnTransitionToVictoryScreen>(HandleTransitionToVictory);
            Broadcaster.Instance.Register<FG.Common.CommonEvents.ClientGameManagerSpectatorModeChanged>(HandleSpectatorModeChanged);
            Broadcaster.Instance.Register<OnTransitionToQualificationScreen>(HandleTransitionToResults);
        }

        private void OnDisable()
        {
            Broadcaster.Instance.Deregister<GameStateEvents.IntroCameraSequenceEndedEvent>(HandleIntroCamsEnded);
            Broadcaster.Instance.Deregister<OnTransitionToVictoryScreen>(HandleTransitionToVictory);
            Broadcaster.Instance.Deregister<FG.Common.CommonEvents.ClientGameManagerSpectatorModeChanged>(HandleSpectatorModeChanged);
            Broadcaster.Instance.Deregister<OnTransitionToQualificationScreen>(HandleTransitionToResults);
        }

        private void UpdateMobileControlsVisibility()
        {
            // Example: with the intro finished, no end screen and not spectating, the result is
            // true; once spectating starts, the same flags give false.
            ShouldShowMobileControls = _hasPassedIntroCams && !_hasPassedEndGame && !_inGameUiManager.IsSpectating;
        }

        private void HandleIntroCamsEnded(GameStateEvents.IntroCameraSequenceEndedEvent evt)
        {
            _hasPassedIntroCams = true;

            UpdateMobileControlsVisibility();
        }

        private void HandleTransitionToVictory(OnTransitionToVictoryScreen evt)
        {
            _hasPassedEndGame = true;

            UpdateMobileControlsVisibility();
        }

        /// <summary>
        /// The victory path and the qualification path set the same flag, so either ending hides
        /// the controls.
        /// </summary>
        private void HandleTransitionToResults(OnTransitionToQualificationScreen evt)
        {
            _hasPassedEndGame = true;

            UpdateMobileControlsVisibility();
        }

        private void HandleSpectatorModeChanged(FG.Common.CommonEvents.ClientGameManagerSpectatorModeChanged evt)
        {
            // The event payload is ignored and IsSpectating is read directly from the UI manager.
            UpdateMobileControlsVisibility();
        }
    }
}
