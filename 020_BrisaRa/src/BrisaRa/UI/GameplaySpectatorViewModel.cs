/*
 * Shows the name tag of the player being spectated and tells the server which player this client
 * watches, so that the server can keep spectator counts. Both a CameraChangedEvent and OnEnable
 * (when the camera already targets a player) lead to UpdateSpectatorPanel. That method reports the
 * selected player id and then refreshes the name tag. Server reports are throttled: after a send,
 * a one-second window blocks further sends. Changes made during that window are only flagged as
 * pending, and the coroutine that closes the window sends the latest id.
 */
using Events;
using FG.Common;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa.UI
{
    public class GameplaySpectatorViewModel : GameplayViewModel
    {
        /// <summary>
        /// How much time we should wait between spectator reports to avoid spamming the server
        /// </summary>
        private const float SecondsToWaitBetweenSpectatorCounterUpdates = 1f;

        [SerializeField]
        private NameTagViewModel _nameTag;

        /// <summary>
        /// Cache until with assign it on Initialise
        /// </summary>
        private CameraDirector _cameraDirector;

        /// <summary>
        /// The previous and current ids are sent as a pair, so the server can move the spectator
        /// from the old player to the new one.
        /// </summary>
        private uint _previousSpectatingPlayerId;
        private uint _currentSpectatingPlayerId;
        /// <summary>
        /// This is true while a report may be sent. Setting it false opens the throttle window, and
        /// OnSpectatorCounterDelayEnds sets it true again.
        /// </summary>
        private bool _isAbleToInformServer;
        /// <summary>
        /// Set when a report was blocked by the throttle window, so the report is retried once the
        /// window ends.
        /// </summary>
        private bool _arePendingSpectatorCounterUpdates;

        #region Initialise

        public override void Initialise( ClientGameManager clientGameManager )
        {
            base.Initialise( clientGameManager );

            // Taken from the manager here, because OnEnable and UpdateSpectatorPanel null-check
            // this field and do nothing until Initialise has run.
            _cameraDirector = _clientGameManager.CameraDirector;

            _previousSpectatingPlayerId = 0;
            _currentSpectatingPlayerId = 0;
            _isAbleToInformServer = true;
            _arePendingSpectatorCounterUpdates = false;
        }
        #endregion //Initialise

        #region GameObject

        private void OnEnable()
        {
            _eventHandles.Add( Broadcaster.Instance.Register<CameraDirector.CameraChangedEvent>( OnCameraChanged ) );

            // Any delay coroutine was stopped when the object was disabled, so the window is reopened here.
            _isAbleToInformServer = true;

            // Refreshes right away on enable, because camera changes made while the object was
            // disabled raised no handler call here.
            if( _cameraDirector != null && _cameraDirector.CurrentCameraTargetType == CameraDirector.CameraTargetType.SpectatingPlayer )
            {
                UpdateSpectatorPanel();
            }
        }

        #endregion //GameObject

        #region Update method

        private void OnCameraChanged( CameraDirector.CameraChangedEvent evt )
        {
            UpdateSpectatorPanel();
        }
        #endregion //Update method

        #region State methods

        private void UpdateSpectatorPanel()
        {
            // A null director means Initialise has not run yet, so both the report and the name
            // tag are skipped.
            if( _cameraDirector == null )
            {
                return;
            }

            TryNotifySpectatePlayerIdsToServer();
            UpdateNameTag( _cameraDirector.CurrentCameraTargetNameKey, _cameraDirector.CurrentCameraTargetPlatformId );
        }

        private void UpdateNameTag( string playerName, string platformId )
        {
            if( string.IsNullOrEmpty( playerName ) )
            {
                return;
            }

            // Only a SpectatingPlayer target has player customisation, so the tag stays as it was
            // for other camera targets.
            if( _cameraDirector.CurrentCameraTargetType != CameraDirector.CameraTargetType.SpectatingPlayer )
            {
                return;
            }

            // The customisation is looked up by the director's selected spectator id, not by the
            // name passed in. A missing entry only logs a message and leaves the tag unchanged.
            CustomisationSelections customisationSelections = _clientGameManager?.GetPlayerCustomisationSelection( _cameraDirector.SelectedPlayerSpectatorID );
            if( customisationSelections != null )
            {
                _nameTag.UpdateDisplay( playerName, platformId, customisationSelections );
            }
            else
            {
                GDbg.DebugLog( $"[InGameSpectatorViewModel] Could not find nameplate customisation for player net-id {_cameraDirector.SelectedPlayerSpectatorID}" );
            }
        }
        #endregion //State methods

        #region Spectator counter

        private void TryNotifySpectatePlayerIdsToServer()
        {
            if( !_isAbleToInformServer )
            {
                _arePendingSpectatorCounterUpdates = true;
                return;
            }

            NotifySpectatePlayerIdsToServer();
        }

        private void NotifySpectatePlayerIdsToServer()
        {
            UpdateSpectatePlayerIds();
            // Sends only when the id has changed since the last sample. For example, going from
            // player 5 to 7 sends old 5 and new 7. Sampling 7 again sends nothing and leaves the
            // window open.
            if( GlobalGameStateClient.Instance.NetworkManager != null && _previousSpectatingPlayerId != _currentSpectatingPlayerId )
            {
                SendGameMessageSpectatePlayer();
            }
        }

        private void UpdateSpectatePlayerIds()
        {
            // Every call shifts current into previous, even when nothing is sent. This makes a
            // later comparison measure the change since the last sample.
            _previousSpectatingPlayerId = _currentSpectatingPlayerId;
            _currentSpectatingPlayerId = _cameraDirector.SelectedPlayerSpectatorID;
        }

        private void SendGameMessageSpectatePlayer()
        {
            GameMessageSpectatePlayer message = GameMessageFactory.AllocateMessage<GameMessageSpectatePlayer>();
            message.OldPlayerId = _previousSpectatingPlayerId;
            message.NewPlayerId = _currentSpectatingPlayerId;
            GlobalGameStateClient.Instance.NetworkManager.SendMessageToServer( message, FG_NetworkManager.DeliveryType.Reliable );

            // Sending flushes any pending change, clears the flag and starts a one-second
            // coroutine. Disabling the object stops this coroutine, which is why OnEnable reopens
            // the window.
            _arePendingSpectatorCounterUpdates = false;
            _isAbleToInformServer = false;
            StartCoroutine( CoroutineUtils.ExecuteAfterXSeconds( SecondsToWaitBetweenSpectatorCounterUpdates, OnSpectatorCounterDelayEnds ) );
        }

        private void OnSpectatorCounterDelayEnds()
        {
            _isAbleToInformServer = true;
            if( _arePendingSpectatorCounterUpdates )
            {
                // This calls NotifySpectatePlayerIdsToServer directly because the window is open
                // again. For example, if the view goes A to B (sent) and then B to C within the
                // second, the call sends B to C. If it goes back to B, prev and cur are both B and
                // nothing is sent.
                NotifySpectatePlayerIdsToServer();
            }
        }
        #endregion //Spectator counter
    }
}
