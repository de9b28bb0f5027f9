/*
 * Resets a mobile grab toggle button so it does not stay on after the local player's grab is over.
 * Each frame, Update reads whether the player's grab motor function is grabbing. When a grab has
 * just ended, the button is reset at once. When the button could be reset but no grab is
 * happening, a timer runs and resets it after the player's configured number of seconds. Dive,
 * stun and respawn events, received through the Broadcaster, also reset it. Every reset goes
 * through TryAutoDisableToggle, which only acts when the element reports it can be reset.
 */
using Events;
using FG;
using FG.Common;
using FG.Common.Character;
using MIVAREX.Utility;
using RewiredCustom;
using UnityEngine;

namespace BrisaRa.MobileInput
{
    public class AutoDisableGrabButtonToggleHandler : FGBehaviour
    {
        /// <summary>
        /// Taken from the same GameObject in OnEnable, so the element implementing IResetElement
        /// must sit on this object.
        /// </summary>
        private IResetElement _grabButton;
        /// <summary>
        /// Read from the client player manager in OnEnable and replaced when
        /// OnLocalPlayerInitialized fires.
        /// </summary>
        private FallGuysCharacterController _localPlayer;

        /// <summary>
        /// Adds up Time.deltaTime while the button could be reset but no grab is happening. It goes
        /// back to zero on any frame where the player grabs or the button cannot be auto reset.
        /// </summary>
        private float _secondsFailingToGrab = 0;
        /// <summary>
        /// Together with the current value, it spots the frame on which a grab stops.
        /// </summary>
        private bool _wasGrabbingPreviousFrame = false;
        
        ///////////////////////////////////////////////////////////////////////////
		// Unity Functions
		/////////////////////////////////////////////////////////////////////////// 

        private void OnEnable()
        {
            if (!GameState.HasGameClient)
            {
                // Destroys only this component, not its GameObject.
                Destroy(this);
                return;
            }

            // The null-conditional chain leaves this null if the player manager or local player is
            // not there yet; Update then skips until the initialized event sets it.
            _localPlayer = Singleton<GlobalGameStateClient>.Instance.ClientPlayerManager?.LocalPlayer_ReadOnly?.fgcc;
            _grabButton = GetComponent<IResetElement>();

            Broadcaster.Instance.Register<OnLocalPlayerInitialized>(OnLocalPlayerInitialized);
            Broadcaster.Instance.Register<OnLocalPlayerDived>(OnLocalPlayerDived);
            Broadcaster.Instance.Register<MotorFunctionRagdollStateStunned.LocalPlayerStunnedEvent>(OnLocalPlayerStunned);
            Broadcaster.Instance.Register<RespawnPlayerEvent>(OnLocalPlayerRespawned);
        }

        private void Update()
        {
            if (_localPlayer == null || _localPlayer.GrabMotorFunction == null)
            {
                return;
            }

            bool isGrabbing = _localPlayer.GrabMotorFunction.IsPerformingGrabAction;

            if (isGrabbing || !_grabButton.CanBeAutoReset())
            {
                _secondsFailingToGrab = 0;
            }
            else
            {
                // Grab ended on this frame: reset right away instead of waiting for the timer.
                if (_wasGrabbingPreviousFrame)
                {
                    TryAutoDisableToggle();
                }
                else
                {
                    CheckFailedSecondsToGrab();
                }
            }
            
            // Stored last, so the check above compares this frame with the one before.
            _wasGrabbingPreviousFrame = isGrabbing;
        }

        private void CheckFailedSecondsToGrab()
        {
            _secondsFailingToGrab += Time.deltaTime;
            // For example, with a threshold of 2 seconds at 60 frames per second, the reset
            // happens after about 120 frames in a row without a grab. The counter is not cleared
            // here; it only returns to zero through the branch in Update.
            if (_secondsFailingToGrab >= _localPlayer.Data.secondsFailingToGrabBeforeDisableToggle)
            {
                TryAutoDisableToggle();
            }
        }
        
        ///////////////////////////////////////////////////////////////////////////
		// Event Callback Functions
		///////////////////////////////////////////////////////////////////////////

        private void OnLocalPlayerInitialized(OnLocalPlayerInitialized evt)
        {
            _localPlayer = evt.Character;
        }

        private void OnLocalPlayerDived(OnLocalPlayerDived evt)
        {
            TryAutoDisableToggle();
        }

        private void OnLocalPlayerStunned(MotorFunctionRagdollStateStunned.LocalPlayerStunnedEvent evt)
        {
            TryAutoDisableToggle();
        }

        private void OnLocalPlayerRespawned(RespawnPlayerEvent evt)
        {
            TryAutoDisableToggle();
        }
        
        private void TryAutoDisableToggle()
        {
            if (_grabButton.CanBeAutoReset())
            {
                _grabButton.ResetElement();
            }
        }

        /// <summary>
        /// Removes the same four handlers that OnEnable registered, so no callbacks run while the
        /// component is disabled.
        /// </summary>
        private void OnDisable()
        {
            Broadcaster.Instance.Deregister<OnLocalPlayerInitialized>(OnLocalPlayerInitialized);
            Broadcaster.Instance.Deregister<OnLocalPlayerDived>(OnLocalPlayerDived);
            Broadcaster.Instance.Deregister<MotorFunctionRagdollStateStunned.LocalPlayerStunnedEvent>(OnLocalPlayerStunned);
            Broadcaster.Instance.Deregister<RespawnPlayerEvent>(OnLocalPlayerRespawned);
        }
    }
}
