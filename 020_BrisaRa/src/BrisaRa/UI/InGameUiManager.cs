/*
 * Drives the in-game HUD by switching a SwitchableView between the views named by InGameState as
 * broadcast game events arrive. Initialise must run first: it hands the ClientGameManager to every
 * state and gameplay view model, gives the TagManager to the intro camera state, and registers the
 * event handlers whose handles Cleanup later removes. A round moves from intro camera to
 * countdown, then to playing or spectating, with time-attack end-of-run views and banners switched
 * in between. A transition to the results or victory screen calls Shutdown, which closes the
 * options menu, cleans up every view model and hides this screen.
 */
using DG.Tweening;
using Events;
using FG.Common;
using FG.Common.UI;
using BrisaRa.UI.Core;
using static GameStateEvents;
using Levels.Tag;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa.UI
{
    public class InGameUiManager : ScreenViewModel
    {
        /// <summary>
        /// SwitchToState casts a member to int and passes it to SwitchableView.SetView, so this
        /// order must match the order of views in the switcher; Banners, for example, selects view
        /// 5.
        /// </summary>
        private enum InGameState
        {
            IntroCamera,
            Countdown,
            Playing,
            TimeAttackEndOfRun,
            Spectating,
            Banners
        }

        [Header("State Switcher")]
        [SerializeField] private SwitchableView _switchableView = null;
        /// <summary>
        /// Receives this screen's focus gain and loss from OnGainFocus and OnLoseFocus.
        /// </summary>
        [SerializeField] private SwitchableViewFocusHandler _focusHandler = null;

        [Header("State View Models")]
        [SerializeField] private InGameUiState[] _inGameUiStates = null;
        [SerializeField] private InGameIntroCameraState _inGameIntroCameraState = null;
        [SerializeField] private InGameCountdownState _inGameCountdownState = null;

        [Header("Persistent Gameplay View Models")]
        [SerializeField] private GameplayViewModel[] _gameplayViewModels = null;

        private ClientGameManager _clientGameManager;
        private List<EventSystem.Handle> _eventHandles;
        /// <summary>
        /// True only while a manager is set and not shut down, the client is in spectator mode and
        /// the current session is not over.
        /// </summary>
        public bool IsSpectating => _clientGameManager != null && !_clientGameManager.IsShutdown
                                    && _clientGameManager.IsSpectatorMode
                                        && !_clientGameManager.CurrentGameSession.IsGameOver;

        /// <summary>
        /// Both arrays must be filled in the inspector, since each element is used without a null
        /// check.
        /// </summary>
        public void Initialise(ClientGameManager clientGameManager, TagManager tagManager)
        {
            this._clientGameManager = clientGameManager;

            for (int i = 0; i < _inGameUiStates.Length; i++)
            {
                _inGameUiStates[i].Initialise(clientGameManager);
            }

            for (int i = 0; i < _gameplayViewModels.Length; i++)
            {
                _gameplayViewModels[i].Initialise(clientGameManager);
            }

            _inGameIntroCameraState.SetData(tagManager);

            // Handlers are registered last, so any event that arrives finds every view model
            // already holding the game manager.
            RegisterToEvents();
        }

        private void RegisterToEvents()
        {
            // The handles are kept so DeregisterEvents can remove each one; Cleanup therefore
            // needs Initialise to have run, because this list is created only here.
            _eventHandles = new List<EventSystem.Handle>()
            {
                Broadcaster.Instance.Register<IntroCameraSequenceStartedEvent>( HandleIntroCamsStarted ),
                Broadcaster.Instance.Register<IntroCameraSequenceEndedEvent>( HandleIntroCamsEnded ),
                Broadcaster.Instance.Register<IntroCountdownEndedEvent>( HandleIntroCountdownEnded ),
                Broadcaster.Instance.Register<CommonEvents.ClientGameManagerSpectatorModeChanged>( UpdateSpectatorMode ),
                Broadcaster.Instance.Register<OnTransitionToVictoryScreen>( HandleTransitionToVictory ),
                Broadcaster.Instance.Register<OnTransitionToQualificationScreen>( HandleTransitionToResults ),
                Broadcaster.Instance.Register<TimeAttackShowEndOfRunEvent>( HandleTimeAttackShowEndOfRunEvent ),
                Broadcaster.Instance.Register<TimeAttackHideEndOfRunEvent>( HandleTimeAttackHideEndOfRunEvent )
            };
        }

        private void SwitchToState(InGameState inGameState)
        {
            _switchableView.SetView((int)inGameState);
        }

        private void HandleIntroCamsStarted(IntroCameraSequenceStartedEvent evt)
        {
            SwitchToState(InGameState.IntroCamera);
            _inGameIntroCameraState.HandleIntroCamsStarted();
        }

        private void HandleIntroCamsEnded(IntroCameraSequenceEndedEvent obj)
        {
            SwitchToState(InGameState.Countdown);

            // When the level has no valid intro camera sequence, the countdown state is asked to
            // show its intro overlay.
            if(!_clientGameManager.CameraDirector.HasValidIntroCameraSequence)
            {
                _inGameCountdownState.EnableIntroOverlay();
            }
        }

        private void HandleIntroCountdownEnded(IntroCountdownEndedEvent obj)
        {
            // A time-attack end-of-run view that is already showing stays up instead of being
            // replaced by the play or spectate view.
            if(_switchableView.CurrentViewIndex == (int)InGameState.TimeAttackEndOfRun)
            {
                return;
            }

            if (IsSpectating)
            {
                SwitchToState(InGameState.Spectating);
            }
            else
            {
                SwitchToState(InGameState.Playing);
            }
        }

        /// <summary>
        /// Progress by the local player and the end of the round both lead to the same banner view
        /// and close the options menu.
        /// </summary>
        public void LocalPlayerProgressed()
        {
            SwitchToBannerState();
        }

        public void RoundEnded()
        {
            SwitchToBannerState();
        }

        private void SwitchToBannerState()
        {
            SwitchToState(InGameState.Banners);
            HidePopups();
        }

        private void UpdateSpectatorMode(CommonEvents.ClientGameManagerSpectatorModeChanged evt)
        {
            // Only entry into spectator mode switches the view; leaving it changes nothing here.
            if (evt.IsSpectatorMode)
            {
                SwitchToState(InGameState.Spectating);
            }
        }

        private void HandleTransitionToResults(OnTransitionToQualificationScreen obj)
        {
            Shutdown();
        }

        private void HandleTransitionToVictory(OnTransitionToVictoryScreen obj)
        {
            Shutdown();
        }

        private void HandleTimeAttackShowEndOfRunEvent(TimeAttackShowEndOfRunEvent obj)
        {
            SwitchToState(InGameState.TimeAttackEndOfRun);
        }

        private void HandleTimeAttackHideEndOfRunEvent(TimeAttackHideEndOfRunEvent obj)
        {
            // Hiding the end-of-run view returns to Playing even when the client is spectating.
            SwitchToState(InGameState.Playing);
        }

        /// <summary>
        /// Popups close first, then Cleanup deregisters the events and cleans up the view models,
        /// and the screen is hidden last.
        /// </summary>
        public void Shutdown()
        {
            HidePopups();

            Cleanup();
            HideScreen();
        }

        private void HidePopups()
        {
            // The HasInstance check means the menu is only closed when an options menu manager
            // exists.
            if (Singleton<InGameOptionsMenuManager>.HasInstance)
            {
                Singleton<InGameOptionsMenuManager>.Instance.CloseScreen();
            }
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            // Passes the parent's focus on to the focus handler of the switched views.
            _focusHandler.OnParentViewGainedFocus();
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            _focusHandler.OnParentViewLostFocus();
        }

        public override void Cleanup()
        {
            base.Cleanup();

            // Sets the global in-game menu audio parameter back to 0 when this screen is cleaned
            // up.
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMenuParam, 0);

            DeregisterEvents();

            for (int i = 0; i < _inGameUiStates.Length; i++)
            {
                _inGameUiStates[i].Cleanup();
            }

            for (int i = 0; i < _gameplayViewModels.Length; i++)
            {
                _gameplayViewModels[i].Cleanup();
            }
        }

        private void DeregisterEvents()
        {
            // Each handle stored by RegisterToEvents is removed from the broadcaster.
            for (int i = 0; i < _eventHandles.Count; i++)
            {
                Broadcaster.Instance.Deregister(_eventHandles[i]);
            }
        }
    }
}
