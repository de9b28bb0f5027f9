/*
 * Handles the spectator UI state. When focus is gained, it rebuilds a navigation-prompt dictionary
 * from the current spectator camera controller, the qualification state and the report setting. It
 * broadcasts that dictionary and activates both the spectator and player input maps for Rewired
 * player one. While in focus, only the in-game menu button is polled, and the camera cycle and
 * report actions go through the camera director. Losing focus broadcasts an empty prompt set and
 * restores the previous maps.
 */
using FG.Common;
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrisaRa.UI
{
    public class InGameSpectatorState : InGameUiState
    {
        /// <summary>
        /// Cache so we do not have to modify the one given by the GameBusinessModel until the screen is open again
        /// </summary>
        private readonly Dictionary<NavPrompt, Action> _screenNavPrompts = new Dictionary<NavPrompt, Action>();

        private CameraDirector _cameraDirector;
        private Player _rewiredPlayer;

        [SerializeField]
        private GameplayQualificationStatusPromptViewModel _qualificationStatusViewModel;

        public override void Initialise( ClientGameManager clientGameManager )
        {
            base.Initialise( clientGameManager );
            _cameraDirector = _clientGameManager.CameraDirector;
            _rewiredPlayer = ReInput.players.GetPlayer( ( int )RewiredConsts.Player.One );
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            // The dictionary is cleared and rebuilt on each focus gain, so the prompts always
            // match the current controller. Dictionary.Add throws on a duplicate key, so the
            // leave-match prompt key has to differ from the others.
            _screenNavPrompts.Clear();
            _screenNavPrompts.Add( NavPrompt.Rotate, null );

            // The leave-match prompt is added when no qualification view model is assigned or when
            // it shows the eliminated layout.
            if( _qualificationStatusViewModel == null || _qualificationStatusViewModel.ShowEliminatedLayout )
            {
                KeyValuePair<NavPrompt, Action> prompt = LeaveMatchPopupManager.Instance.GetAppropriateLeaveMatchPrompt( LeaveMatchPopupManager.PopupContext.None );

                _screenNavPrompts.Add( prompt.Key, prompt.Value );
            }

            AbstractSpectatorCameraController spectatorController = _cameraDirector.CurrentSpectatorCameraController;

            // The Move and RaiseLower prompts appear only when the active controller defines the
            // matching action names. Rotate always appears.
            if( spectatorController != null )
            {
                if( spectatorController.LeftStickActionName != null )
                    _screenNavPrompts.Add( NavPrompt.Move, null );

                if( spectatorController.TriggersActionName != null )
                    _screenNavPrompts.Add( NavPrompt.RaiseLower, null );
            }

            _screenNavPrompts.Add( NavPrompt.TouchMenu, InGameOptionsMenuManager.Instance.ShowScreen );

            if( PlayerTargetSettings.PlayerReportEnabled )
            {
                _screenNavPrompts.Add( NavPrompt.Report, TryReportCurrentSpectatingPlayer );
            }

            Events.Broadcaster.Instance.RaiseEvent( new NavPromptChanged( _screenNavPrompts ) );

            // Both maps are activated together, so spectator controls and the shared in-game
            // actions are available at the same time.
            HashSet<int> activeMaps = new HashSet<int>()
            {
                RewiredConsts.Map.InGameActiveSpectator,
                RewiredConsts.Map.InGameActivePlayer,
            };
            RewiredManager.Instance.SetActiveMaps( activeMaps, ( int )RewiredConsts.Player.One );
        }

        /// <summary>
        /// Does nothing when no spectator camera controller is active.
        /// </summary>
        public void TryCycleSpectatorCameraLeft()
        {
            AbstractSpectatorCameraController spectatorController = _cameraDirector.CurrentSpectatorCameraController;
            if( spectatorController != null )
            {
                spectatorController.TryCycleCameraLeft();
            }
        }

        public void TryCycleSpectatorCameraRight()
        {
            AbstractSpectatorCameraController spectatorController = _cameraDirector.CurrentSpectatorCameraController;
            if( spectatorController != null )
            {
                spectatorController.TryCycleCameraRight();
            }
        }

        protected override void InFocusUpdate()
        {
            base.InFocusUpdate();
            ProcessInput();
        }

        private void ProcessInput()
        {
            if( _rewiredPlayer.GetButtonDown( RewiredConsts.Action.Default_OpenInGameMenu ) )
            {
                InGameOptionsMenuManager.Instance.ShowScreen();
            }
        }

        private void TryReportCurrentSpectatingPlayer()
        {
            if( _cameraDirector != null )
            {
                // Reports the player the director has selected. When no client data is found for
                // that id, no window opens.
                NetworkPlayerDataClient playerData = GlobalGameStateClient.Instance.GetClientPlayerDataForPlayerId( _cameraDirector.SelectedPlayerSpectatorID );
                if( playerData != null )
                {
                    ReportManager.Instance.OpenPlayerReportWindow( playerData.playerKey, playerData.accountID, ReportManager.EPlayerReportedFrom.gameSpectate, playerData.platformID );
                }
            }
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            // An empty NavPromptChanged replaces the prompts that were broadcast on focus gain.
            Events.Broadcaster.Instance.RaiseEvent( new NavPromptChanged() );
            RewiredManager.Instance.RestorePreviousMapState( ( int )RewiredConsts.Player.One, false );
        }
    }
}
