/*
 * Runs a beam obstacle that external callers move between Inactive, Tell and Scanning. A brief
 * PlayerDetected state is entered from Scanning through the RMI_MovingPlayerDetected remote call.
 * Every change is raised through OnStateChanged, which the VFX and SFX components listen to.
 * Entering Tell or Scanning scales the beam by width, height and depth, and Inactive resets it to
 * unit scale. Depending on the HeightDeterminator setting, height comes from the serialized value,
 * from one upward raycast in Start, or from a raycast each FixedUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Network;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace Levels.Obstacles
{
    [RequireComponent(typeof(COMMON_ObstacleKnockback))]
    public class COMMON_VirusScanner : RMIBehaviour
    {
        public enum VirusScannerState
        {
            Inactive,
            Tell,
            Scanning,
            PlayerDetected
        }

        private enum PlayerState
        {
            None,
            Moving,
            Repelled
        }

        private class PlayerScanState
        {
            public PlayerState State;
            public float Time;
        }

        public enum HeightDeterminator
        {
            UseInputHeightValue,
            StretchToNearestSurfaceOnStart,
            StretchToNearestSurfaceOnUpdate
        }

        public Action<VirusScannerState> OnStateChanged;

        [Header("Scanner Config")]
        [SerializeField] private VirusScannerConfig _config;

        [SerializeField, Header("Components")] private OnTriggerStayEvent _onTriggerStayEvent;
        [SerializeField] private COMMON_ObstacleKnockback _obstacleKnockback;
        [SerializeField] private Transform _beamParent;
        [SerializeField] private Transform _raycastPoint;
        
        [Header("Settings")]
        [SerializeField] private float _width;
        [SerializeField] private float _depth;
        [SerializeField] private float _height;
        [SerializeField] private HeightDeterminator _heightDeterminator = HeightDeterminator.StretchToNearestSurfaceOnStart;
        [SerializeField] private float _heightCap = 500;

        private readonly Dictionary<MIVAREXNetID, PlayerScanState> _playerScanStates = new Dictionary<MIVAREXNetID, PlayerScanState>();
        private VirusScannerState _state;
        private bool _isBeamExtruded;
        
        private int _movingPlayerDetectedRMI;

        private void Start()
        {
            _state = VirusScannerState.Inactive;
            
            // Raycasts upward from _raycastPoint against layer mask 1 (the Default layer), out to
            // _heightCap. The hit distance is divided by 0.1, so a surface 3 units away gives a
            // height of 30. If nothing is hit, the beam height is _heightCap.
            if (_heightDeterminator == HeightDeterminator.StretchToNearestSurfaceOnStart)
            {
                var ray = new Ray(_raycastPoint.position, _raycastPoint.up);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, _heightCap, 1))
                {
                    _height = hit.distance / .1f;
                }
                else
                {
                    _height = _heightCap;
                }
            }
        }

        private void FixedUpdate()
        {
            // In this mode the beam is re-measured every physics step while the scanner is not
            // Inactive.
            if (_heightDeterminator == HeightDeterminator.StretchToNearestSurfaceOnUpdate && _state != VirusScannerState.Inactive)
            {
                ExtrudeBeam();
            }
        }

        protected override void RegisterRemoteMethods()
        {
            // Registered by string, so the method name RMI_MovingPlayerDetected and its uint
            // parameter must stay matched.
            _movingPlayerDetectedRMI = RegisterRemoteMethod("RMI_MovingPlayerDetected", typeof(Action<uint>));
        }

        public void AdvanceToTellState()
        {
            _state = VirusScannerState.Tell;
            OnStateChanged?.Invoke(_state);

            // Only the first extrude after a retract applies the scale here; in the per-step mode
            // FixedUpdate keeps updating it.
            if (!_isBeamExtruded)
            {
                ExtrudeBeam();
            }
        }

        public void AdvanceToScanningState()
        {
            _state = VirusScannerState.Scanning;
            OnStateChanged?.Invoke(_state);

            if (!_isBeamExtruded)
            {
                ExtrudeBeam();
            }
        }

        public void AdvanceToInactiveState()
        {
            _state = VirusScannerState.Inactive;
            OnStateChanged?.Invoke(_state);
            
            // StopCoroutine by name only stops coroutines that were started by name, which is how
            // LeavePlayerDetectedState is started, so any pending return to Scanning is cancelled.
            StopCoroutine(nameof(LeavePlayerDetectedState));
            RetractBeam();
        }

        private void RMI_MovingPlayerDetected(uint netId)
        {
            // Only Scanning moves to PlayerDetected; further detections during PlayerDetected do
            // not restart the one-second timer.
            if (_state == VirusScannerState.Scanning)
            {
                _state = VirusScannerState.PlayerDetected;
                OnStateChanged?.Invoke(_state);

                StartCoroutine(nameof(LeavePlayerDetectedState));
            }

            // Knockback runs whatever the state, but only on the instance that controls the
            // character locally. An unknown net id or a missing controller does nothing.
            if (GameState.GetNetObjectManager.TryGetNetObject(new MIVAREXNetID(netId), out var netObject) && netObject && netObject.FGCharacterController)
            {
                var fgCharController = netObject.FGCharacterController;
                if (fgCharController.IsControlledLocally)
                {
                    _obstacleKnockback.ApplyKnockback(fgCharController);
                }
            }
        }

        private void ExtrudeBeam()
        {
            if (_heightDeterminator == HeightDeterminator.StretchToNearestSurfaceOnUpdate)
            {
                var ray = new Ray(_raycastPoint.position, _raycastPoint.up);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, _heightCap, 1))
                {
                    // Uses the same division by 0.1 as Start, then clamps to _heightCap: a hit at
                    // 60 units gives 600, which is capped to 500 by default.
                    _height = Mathf.Min(hit.distance / .1f, _heightCap);
                }
                else
                {
                    _height = _heightCap;
                }
            }
            
            // Width feeds X scale, height feeds Y and depth feeds Z; RetractBeam restores unit
            // scale.
            _beamParent.localScale = new Vector3(_width, _height, _depth);
            _isBeamExtruded = true;
        }

        private void RetractBeam()
        {
            _beamParent.localScale = Vector3.one;
            _isBeamExtruded = false;
        }

        private IEnumerator LeavePlayerDetectedState()
        {
            // After one second the state returns to Scanning and listeners are told.
            yield return CoroutineUtils.WaitForSeconds.Get(1f);
            _state = VirusScannerState.Scanning;
            OnStateChanged?.Invoke(_state);
        }
    }
}
