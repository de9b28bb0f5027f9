/*
 * Drives one raft through a timed pivot. SetPivotData sets the schedule and starts a coroutine
 * that reveals the chosen tentacle. While the game is playing, FixedUpdate advances a state
 * machine from Ready through Opening, Pivoted, Closing and Closed back to None. The rigidbody is
 * rotated by slerping between identity and a precomputed quaternion along the settings' curves.
 * When opening finishes, the server damages each live retractable tile once; when closing
 * finishes, the invalid-location collider is switched off and OnPivotComplete fires. SetSettings
 * has to be called before opening starts, because UpdateRotation reads transition times and curves
 * from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.AI;
using FG.Common.Audio;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

namespace Levels.KrakenAttack
{
    /// <summary>
    /// A raft that pivots on a timed schedule while a tentacle emerges, damaging its retractable tiles once pivoted.
    /// </summary>
    public class KrakenAttackRaft : FGBehaviour, IAttachedAudio
    {
        #region SERIALIZED_PROPERTIES
        [SerializeField] private Rigidbody _rig;
        /// <summary>
        /// Each entry pairs an angle-axis rotation with the tentacle animator that appears for it;
        /// the index passed to SetPivotData picks one entry.
        /// </summary>
        [SerializeField] private RotationData[] _rotations;

        [SerializeField]
        [FormerlySerializedAs("_tiles")]
        private List<KrakenAttackRetractableTile> _retractableTiles;

        [Tooltip("This gets enabled when the raft is pivoting, and disabled when not. It prevents nearby tentacles from attacking tiles on this raft and clipping through it.")]
        [SerializeField] private Collider _invalidLocationCollider;

        [Header("Audio")]
        [SerializeField] private Transform _transformOverride;
        [AudioEvent, SerializeField] private string _audioOnOpen;
        [AudioEvent, SerializeField] private string _audioOnClose;
        [AudioEvent, SerializeField] private string _tentacleOnRaft;
        #endregion

        #region PRIVATE_PROPERTIES
        private KrakenAttackLevelSettings _settings;
        /// <summary>
        /// Built once in Awake from _rotations, with the same order and length.
        /// </summary>
        private Quaternion[] _quatRotations;
        private int _rotationIndex;
        /// <summary>
        /// Absolute times compared against GameState.SimulationFixedTime; each one already includes
        /// the pivot offset added in SetPivotData.
        /// </summary>
        private float _openingStartTime;
        private float _openingEndTime;
        private float _closingStartTime;
        private float _closingEndTime;
        private KrakenTentacleInvalidColliderManager _invalidColliderManager;
        private FMOD.Studio.EventInstance _audioEvent;
        /// <summary>
        /// None means idle. SetPivotData moves it to Ready, and UpdateRaftState carries it on until
        /// Closed sets it back to None.
        /// </summary>
        private RaftState _state = RaftState.None;
        #endregion

        #region EVENTS
        public Action<KrakenAttackRaft> OnPivotComplete;
        #endregion

        #region PROPERTIES
        public int RotationCount => _rotations.Length;

        public List<KrakenAttackRetractableTile> RetractableTiles => _retractableTiles;

        public bool IsPivotingOrGoingTo => _state != RaftState.None;

        /// <summary>
        /// True from Opening through Closed, that is once the opening time has passed, but not
        /// while the raft is only Ready.
        /// </summary>
        public bool RotationHasBegun => _state != RaftState.None && _state != RaftState.Ready;

        public Transform TransformOverride => _transformOverride;

        public Rigidbody ObjectRigidbody => _rig;
        #endregion

        #region UNITY_CALLBACKS
        private void Awake()
        {
            // Every tentacle starts hidden, and TentacleSequence activates only the one for the
            // chosen rotation.
            _quatRotations = new Quaternion[_rotations.Length];
            for (int i = 0; i < _rotations.Length; i++)
            {
                _quatRotations[i] = Quaternion.AngleAxis(_rotations[i].Angle, _rotations[i].Axis);
                _rotations[i].Tentacle.gameObject.SetActive(false);
            }

            foreach (KrakenAttackRetractableTile tile in _retractableTiles)
            {
                // Tiles get a back reference to this raft and start with audio on; the server
                // turns their audio off at the pivot.
                tile.OwningRaft = this;
                tile.ShouldPlayAudio = true;
            }

            GDbg.assert(_invalidLocationCollider != null, "Invalid Location Collider in raft '" + gameObject.name + "' is set to None. Please assign one.", this);
            // Kept off until a tentacle emerges; TentacleSequence enables it and it is disabled
            // again when the raft returns to None.
            _invalidLocationCollider.gameObject.SetActive(false);
        }

        private void Start()
        {
            // Without the manager the collider is never registered, so it is only toggled locally
            // and an error is logged instead.
            if (ServiceLocator.Service<KrakenTentacleInvalidColliderManager>.Exists)
            {
                _invalidColliderManager = ServiceLocator.Service<KrakenTentacleInvalidColliderManager>.Get();
                _invalidColliderManager.RegisterInvalidCollider(_invalidLocationCollider);
            }
            else
            {
                GDbg.DebugLogError("[KrakenAttackRaft] Raft could not find instance of Prefab_KrakenTentaclePlayerTarget_Manager in scene. Put the prefab in the scene for invalid location detection to work correctly.");
            }
        }

        private void OnDestroy()
        {
            // Stops the running open or close audio, guarded because the audio manager may already
            // be gone when the raft is destroyed.
            if (Singleton<AudioManager>.HasInstance)
            {
                AudioManager.StopAudioEvent(ref _audioEvent, false);
            }
        }

        private void FixedUpdate()
        {
            // The state machine only advances while the game is playing, so a schedule set earlier
            // waits until then.
            if (GameState.IsGamePlaying)
            {
                UpdateRaftState();
            }
        }
        #endregion

        #region PUBLIC_METHODS
        public void SetSettings(KrakenAttackLevelSettings settings)
        {
            _settings = settings;
        }

        public void SetPivotData(int rotationIndex, float pivotOffsetTime, float openingStartTime, float openingEndTime, float closingStartTime, float closingEndTime)
        {
            // Calling this again overwrites the schedule and starts another tentacle coroutine;
            // rotationIndex must be a valid index into _rotations.
            _state = RaftState.Ready;
            _rotationIndex = rotationIndex;
            // Example: openingStartTime 2 with pivotOffsetTime 5 makes the opening begin at 7.
            _openingStartTime = openingStartTime + pivotOffsetTime;
            _openingEndTime = openingEndTime + pivotOffsetTime;
            _closingStartTime = closingStartTime + pivotOffsetTime;
            _closingEndTime = closingEndTime + pivotOffsetTime;
            // The tentacle appears after pivotOffsetTime seconds on the coroutine's own wait, not
            // through the fixed-time checks in UpdateRaftState.
            StartCoroutine(TentacleSequence(pivotOffsetTime));
        }

        /// <summary>
        /// Returns how many tiles had a visible tentacle and were asked to hide it; tiles that were
        /// already hidden are not counted.
        /// </summary>
        public int HideAllTentacles()
        {
            int hiddenCount = 0;
            foreach (KrakenAttackRetractableTile tile in _retractableTiles)
            {
                if (tile.IsTentacleVisible)
                {
                    tile.HideTentacle();
                    hiddenCount++;
                }
            }
            return hiddenCount;
        }
        #endregion

        #region PRIVATE_METHODS
        private IEnumerator TentacleSequence(float offsetTime)
        {
            yield return CoroutineUtils.WaitForSeconds.Get(offsetTime);

            Animator tentacleAnimator = _rotations[_rotationIndex].Tentacle;
            tentacleAnimator.gameObject.SetActive(true);
            tentacleAnimator.Play("Entrance");
            // Clears PivotComplete, which UpdateRaftState sets again once the raft has closed.
            tentacleAnimator.SetBool("PivotComplete", false);
            AudioManager.PlayOneShot(_tentacleOnRaft, tentacleAnimator.transform.position);
            // From here on, nearby tentacles are kept off this raft's tiles until the pivot
            // completes.
            _invalidLocationCollider.gameObject.SetActive(true);
        }

        private void UpdateRaftState()
        {
            // The checks are separate ifs, not else-ifs, so one fixed step can move from Ready to
            // Opening and also apply the first opening rotation.
            if (_state == RaftState.Ready && _openingStartTime < GameState.SimulationFixedTime)
            {
                _state = RaftState.Opening;
                AudioManager.StopAudioEvent(ref _audioEvent, false);
                this.PlayAttachedAudio(_audioOnOpen, ref _audioEvent);
            }

            if (_state == RaftState.Opening)
            {
                // Returns true after _openingEndTime has passed, once the raft has been snapped to
                // the target rotation.
                if (UpdateRotation(Quaternion.identity, _quatRotations[_rotationIndex], _openingStartTime, _openingEndTime, _settings.OpeningTransitionTime, _settings.OpeningCurve))
                {
                    _state = RaftState.Pivoted;
                    // Only the server sends damage, and each live tile loses one health level
                    // through its remote method. Tile audio is turned off before the damage, so on
                    // the server the resulting status change and any retraction play no tile
                    // audio.
                    if (GameState.IsGameServer)
                    {
                        foreach (KrakenAttackRetractableTile tile in _retractableTiles)
                        {
                            tile.ShouldPlayAudio = false;
                            if (tile.IsAlive)
                            {
                                tile.InvokeTakeDamageRMI();
                            }
                        }
                    }
                }
            }

            // Closing waits for its own start time, so the raft stays fully pivoted between
            // _openingEndTime and _closingStartTime.
            if (_state == RaftState.Pivoted && _closingStartTime < GameState.SimulationFixedTime)
            {
                _state = RaftState.Closing;
                AudioManager.StopAudioEvent(ref _audioEvent, false);
                this.PlayAttachedAudio(_audioOnClose, ref _audioEvent);
            }

            if (_state == RaftState.Closing)
            {
                if (UpdateRotation(_quatRotations[_rotationIndex], Quaternion.identity, _closingStartTime, _closingEndTime, _settings.ClosingTransitionTime, _settings.ClosingCurve))
                {
                    _state = RaftState.Closed;
                }
            }

            // Reached in the same step that closing finishes, and it resets the state to None so
            // the raft can take a new schedule.
            if (_state == RaftState.Closed)
            {
                _rotations[_rotationIndex].Tentacle.SetBool("PivotComplete", true);
                _state = RaftState.None;
                _invalidLocationCollider.gameObject.SetActive(false);
                OnPivotComplete?.Invoke(this);
            }
        }

        private bool UpdateRotation(Quaternion startRot, Quaternion endRot, float startTime, float endTime, float transitionTime, AnimationCurve curve)
        {
            // Once the end time has passed, the exact end rotation is set, so a late step never
            // leaves the raft short of its target.
            if (endTime < GameState.SimulationFixedTime)
            {
                _rig.MoveRotation(endRot);
                return true;
            }

            // Progress is divided by the settings' transition time, not by endTime minus
            // startTime. Example: start 10, transition 2 and fixed time 11 give progress 0.5,
            // which the curve then maps.
            float progress = (GameState.SimulationFixedTime - startTime) / transitionTime;
            float curveValue = curve.Evaluate(progress);
            // SlerpUnclamped lets curve values outside 0 to 1 rotate past either end.
            _rig.MoveRotation(Quaternion.SlerpUnclamped(startRot, endRot, curveValue));
            return false;
        }
        #endregion

        #region NESTED_TYPES
        private enum RaftState
        {
            None,
            Ready,
            Opening,
            Pivoted,
            Closing,
            Closed
        }

        [Serializable]
        private struct RotationData
        {
            public float Angle;
            public Vector3 Axis;
            public Animator Tentacle;
        }
        #endregion
    }
}
