/*
 * Watches a physics obstacle on each fixed step and, once it falls below a kill-plane height,
 * freezes and hides it, then searches every half second for a free spot at its respawn point or at
 * a fallback point and moves it back. StartRespawn and CancelRespawn drive the process through two
 * flags, _respawnLookingForAvailableSpot and _isPlayingRespawnVFX, which FixedUpdate reads to
 * decide between checking height, retrying the search or idling. TryToRespawn either calls
 * DoRespawn at once or starts a coroutine that plays the respawn effect and waits a delay first.
 * DoRespawn restores physics and moves the object, by a network teleport when possible or by
 * setting the transform. Overlap tests for all instances share one static ten-slot collider
 * buffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FG.Common;
using FG.Common.Fraggle;
using LiveOps.Challenges;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Serialization;

namespace Levels.Obstacles
{
    public class COMMON_SelfRespawner : FGBehaviour
    {
        /// <summary>
        /// Spacing between spot searches once a respawn has begun; FixedUpdate pushes
        /// _nextRespawnCheckTime forward by this after each attempt.
        /// </summary>
        private const float TimeBetweenRespawnChecks = 0.5f;

        [SerializeField] private Rigidbody _rigidbody;
        [SerializeField] private MIVAREXNetObject _netObject;

        [SerializeField] private Transform _respawnTransform;
        /// <summary>
        /// Offset added to _respawnTransform.position; the rotation comes from the transform alone.
        /// </summary>
        [SerializeField] private Vector3 _respawnRelativePosition;

        /// <summary>
        /// When set, its shape is overlap-tested at each candidate pose; when unset, the main
        /// respawn point is used with no check and fallbacks are never tried.
        /// </summary>
        [SerializeField] private Collider _respawnCheckBoundsCollider;
        /// <summary>
        /// Tried in list order only when the main point is blocked; the first free one wins.
        /// </summary>
        [SerializeField] private List<Transform> _fallbackRespawnTransforms = new List<Transform>();
        [SerializeField] [FormerlySerializedAs("_respawnVFX")] private SelfRespawnerFX _respawnFX;
        [SerializeField] private COMMON_GravityModifier _gravityModifier;

        [SerializeField] private float _respawnVFXDelay = 0.5f;

        /// <summary>
        /// Decided in Start and in SetRespawnTransformAndOffset by whether a respawn transform is
        /// set; when false, the pose captured at Start is used.
        /// </summary>
        private bool _useRespawnTransform;

        private float _nextRespawnCheckTime;
        /// <summary>
        /// Extra delay before the first spot search after StartRespawn, set by SetRespawnWait; at
        /// its default of zero the search starts on a following fixed step.
        /// </summary>
        private float _respawnWait;

        private Vector3 _originalPosition;
        private Quaternion _originalRotation;

        /// <summary>
        /// Example: a respawn transform at (0, 5, 0) with an offset of (0, 1, 0) gives (0, 6, 0).
        /// </summary>
        public Vector3 RespawnPosition => _useRespawnTransform ? _respawnTransform.position + _respawnRelativePosition : _originalPosition;

        public Quaternion RespawnRotation => _useRespawnTransform ? _respawnTransform.rotation : _originalRotation;

        /// <summary>
        /// False only when a respawn transform was chosen but now compares equal to null, as a
        /// destroyed Unity object does.
        /// </summary>
        public bool CanRespawn => !_useRespawnTransform || _respawnTransform != null;

        public bool HasCustomGravityModifier => _gravityModifier != null;

        public COMMON_GravityModifier GravityModifier => _gravityModifier;

        /// <summary>
        /// True from StartRespawn until a free spot is found or the respawn is cancelled.
        /// </summary>
        private bool _respawnLookingForAvailableSpot = false;
        /// <summary>
        /// True while the effect delay runs; it blocks FixedUpdate and any new StartRespawn.
        /// </summary>
        private bool _isPlayingRespawnVFX = false;
        private bool _shouldRespawn = false;
        private bool _isWaitingForRespawn = false;

        private Coroutine _respawnCoroutine = null;

        /// <summary>
        /// Editor and user-generated levels use the manager's precomputed height; all other levels
        /// use a fixed height.
        /// </summary>
        private float KillPlaneYThreshold => FraggleCommonManager.Instance.IsInLevelEditor || FraggleCommonManager.Instance.IsUGCSceneActive() ? FraggleCommonManager.Instance.PrecalculatedKillPlaneHeight : -37.5f;

        public System.Action OnRespawnBegin;
        public System.Action OnRespawn;
        public System.Action OnRespawnCancel;

        private WaitForSeconds _respawnVFXWaitForSeconds;

        /// <summary>
        /// Static, so every instance shares it; CanRespawnAtPosition nulls each slot it reads so
        /// the next caller starts with an empty buffer.
        /// </summary>
        private static Collider[] ReusedCollisions = new Collider[10];

        private void Awake()
        {
            // Destroy is deferred to the end of the frame, so the rest of Awake still runs after
            // this call.
            if (!GameState.IsGameServer && !FraggleCommonManager.Instance.IsInLevelEditor)
            {
                Destroy(this); // if we are not in game creative, this component is useless. 
            }

            if (_rigidbody == null)
            {
                _rigidbody = GetComponent<Rigidbody>();
            }

            if (_netObject == null)
            {
                _netObject = GetComponent<MIVAREXNetObject>();
            }

            if (_respawnFX == null)
            {
                _respawnFX = GetComponent<SelfRespawnerFX>();
            }

            // Paired with the unregister in OnDestroy.
            PhysicsManager.Instance.RegisterCommonSelfRespawnerRigidbody(gameObject, this);
        }

        private void Start()
        {
            // The pose at Start is the default respawn pose; UpdateOriginalPositionAndRotation can
            // capture it again later.
            _originalPosition = transform.position;
            _originalRotation = transform.rotation;

            _useRespawnTransform = _respawnTransform != null;

            _nextRespawnCheckTime = 0f;

            // Built once here, so later changes to _respawnVFXDelay do not affect the coroutine's
            // wait.
            _respawnVFXWaitForSeconds = CoroutineUtils.WaitForSeconds.Get(_respawnVFXDelay);
        }

        private void OnDestroy()
        {
            // Guarded by HasInstance so nothing is unregistered when no manager exists.
            if (PhysicsManager.HasInstance)
            {
                PhysicsManager.Instance.UnRegisterCommonSelfRespawnerRigidbody(gameObject);
            }
        }

        private void FixedUpdate()
        {
            // The kill plane is not checked while the effect plays or in build mode.
            if (_isPlayingRespawnVFX || FraggleCommonManager.Instance.IsInBuildMode)
            {
                return;
            }

            if (!_respawnLookingForAvailableSpot)
            {
                // Crossing the threshold calls StartRespawn, which sets the looking flag, so later
                // steps take the retry branch instead.
                if (transform.position.y < KillPlaneYThreshold)
                {
                    StartRespawn();
                }
            }
            else if (Time.time > _nextRespawnCheckTime)
            {
                // The timer is advanced before the attempt, so a blocked spot is retried every 0.5
                // seconds.
                _nextRespawnCheckTime = Time.time + TimeBetweenRespawnChecks;
                TryToRespawn();
            }
        }

        public void StartRespawn()
        {
            // Repeat calls while a respawn is already in progress do nothing.
            if (_respawnLookingForAvailableSpot || _isPlayingRespawnVFX)
            {
                return;
            }

            _respawnLookingForAvailableSpot = true;
            _nextRespawnCheckTime = Time.time + _respawnWait;

            // Making the body kinematic with zero velocity holds it in place while it is hidden
            // during the search.
            SetObstacleOnHold();

            OnRespawnBegin?.Invoke();

            if (_respawnFX)
            {
                _respawnFX.RequestToggleRenderersAndColliders(false);
            }

            // Rotation is reset while waiting; the final rotation is applied in DoRespawn.
            transform.rotation = Quaternion.identity;
        }

        public void CancelRespawn()
        {
            // Does nothing when no respawn is in progress.
            if (!_respawnLookingForAvailableSpot && !_isPlayingRespawnVFX)
            {
                return;
            }

            if (_isPlayingRespawnVFX)
            {
                // Stopping the coroutine keeps its delayed DoRespawn from moving the obstacle
                // after the cancel.
                if (_respawnCoroutine != null)
                {
                    StopCoroutine(_respawnCoroutine);
                    _respawnCoroutine = null;
                }
                
                _isPlayingRespawnVFX = false;
            }
            
            // After a cancel the obstacle is visible again but stays kinematic and gravity-free
            // where it is.
            SetObstacleOnHold();
            OnRespawnCancel?.Invoke();
            if (_respawnFX)
            {
                _respawnFX.RequestToggleRenderersAndColliders(true);
            }
                
            _respawnLookingForAvailableSpot = false;
        }

        private void SetObstacleOnHold()
        {
            if (_rigidbody)
            {
                // With a gravity modifier, gravity is zeroed through it rather than through
                // useGravity; DoRespawn restores it the same way.
                if (_gravityModifier)
                {
                    _gravityModifier.SetGravityModifier(0);
                }
                else
                {
                    _rigidbody.useGravity = false;
                }
                    
                _rigidbody.isKinematic = true;
                _rigidbody.velocity = Vector3.zero;
                _rigidbody.angularVelocity = Vector3.zero;
            }
        }

        private void TryToRespawn()
        {
            // Returns without clearing the looking flag, so FixedUpdate keeps retrying.
            if (!CanRespawn)
            {
                return;
            }

            if (_netObject == null)
            {
                _netObject = GetComponent<MIVAREXNetObject>();
            }

            var respawnPosition = RespawnPosition;
            var respawnRotation = RespawnRotation;

            // When the main point and every fallback are blocked, this returns with the looking
            // flag still set and the search repeats after the next interval.
            if (_respawnCheckBoundsCollider && !CanRespawnAtPosition(RespawnPosition, RespawnRotation))
            {
                if (TryGetAvailableFallbackPosition(out var fallbackPosition, out var fallbackRotation))
                {
                    respawnPosition = fallbackPosition;
                    respawnRotation = fallbackRotation;
                }
                else
                {
                    return;
                }
            }

            // Cleared before the effect starts so FixedUpdate stops searching;
            // _isPlayingRespawnVFX then keeps it idle until DoRespawn.
            _respawnLookingForAvailableSpot = false;

            if (_respawnFX)
            {
                _respawnCoroutine = StartCoroutine(PlayVFXAndRespawn(respawnPosition, respawnRotation));
            }
            else
            {
                DoRespawn(respawnPosition, respawnRotation);
            }
        }

        private IEnumerator PlayVFXAndRespawn(Vector3 respawnPosition, Quaternion respawnRotation)
        {
            // Runs synchronously inside StartCoroutine up to the first yield, so the flag is set
            // before TryToRespawn returns.
            _isPlayingRespawnVFX = true;
            _respawnFX.RequestPlayRespawnVFX(respawnPosition);
            yield return _respawnVFXWaitForSeconds;
            DoRespawn(respawnPosition, respawnRotation);

            // Cleared so a later CancelRespawn does not try to stop a finished coroutine.
            _respawnCoroutine = null;
        }

        private void DoRespawn(Vector3 respawnPosition, Quaternion respawnRotation)
        {
            // Reactivate obstacle again.
            if (_respawnFX)
            {
                _respawnFX.RequestToggleRenderersAndColliders(true);
            }
            
            if (_rigidbody)
            {
                if (_gravityModifier)
                {
                    _gravityModifier.ResetGravityModifier();
                }
                else
                {
                    _rigidbody.useGravity = true;
                }

                _rigidbody.isKinematic = false;
            }

            // With a net object and a server actioner, the move goes through TeleportNetObject;
            // otherwise the transform is set and linear velocity cleared, since angular velocity
            // was already zeroed in SetObstacleOnHold.
            if (_netObject && GameStateServerActioner != null)
                GameStateServerActioner.TeleportNetObject(_netObject, respawnPosition, respawnRotation, SpawnReason.None);
            else
            {
                transform.position = respawnPosition;
                transform.rotation = respawnRotation;
                if (_rigidbody)
                {
                    _rigidbody.velocity = Vector3.zero;
                }
            }

            // Clearing this lets FixedUpdate resume kill-plane checks.
            _isPlayingRespawnVFX = false;

            OnRespawn?.Invoke();
        }

        private bool TryGetAvailableFallbackPosition(out Vector3 fallbackPosition, out Quaternion fallbackRotation)
        {
            foreach (var fallbackRespawnTransform in _fallbackRespawnTransforms)
            {
                if (CanRespawnAtPosition(fallbackRespawnTransform.position, fallbackRespawnTransform.rotation))
                {
                    fallbackPosition = fallbackRespawnTransform.position;
                    fallbackRotation = fallbackRespawnTransform.rotation;
                    return true;
                }
            }

            // These outputs mean nothing when the method returns false.
            fallbackPosition = Vector3.zero;
            fallbackRotation = Quaternion.identity;
            return false;
        }

        private bool CanRespawnAtPosition(Vector3 position, Quaternion rotation)
        {
            // The bounds collider's shape is tested at the candidate pose against all layers, and
            // hits are written into the shared buffer.
            var numCollisions = _respawnCheckBoundsCollider.FindCollidersCollisionsByMask(_respawnCheckBoundsCollider.transform, position, rotation, Physics.AllLayers, ref ReusedCollisions, true);

            var canRespawn = true;

            if (numCollisions > 0)
            {
                // Walks the whole buffer rather than just the hit count, so every slot is cleared
                // for the next call. Only hits with an attached rigidbody, other than the check
                // collider itself, block the spot; static colliders do not.
                for (int i = 0; i < ReusedCollisions.Length; i++)
                {
                    var collider = ReusedCollisions[i];
                    if (collider != null && collider.attachedRigidbody && collider != _respawnCheckBoundsCollider)
                    {
                        canRespawn = false;
                    }

                    ReusedCollisions[i] = null;
                }
            }

            return canRespawn;
        }

        public void SetRespawnTransformAndOffset(Transform respawnTransform, Vector3 respawnOffset)
        {
            // Debug.Assert only logs, so a null is still stored; that makes _useRespawnTransform
            // false and respawns return to the original pose.
            Debug.Assert(respawnTransform != null, $"Self respawner {name} has been assigned a null respawn object!");

            _respawnTransform = respawnTransform;
            _respawnRelativePosition = respawnOffset;
            _useRespawnTransform = _respawnTransform != null;
        }

        public void AddRespawnFallbackTransform(Transform fallbackRespawnTransform)
        {
            // Duplicates are ignored.
            if (!_fallbackRespawnTransforms.Contains(fallbackRespawnTransform))
            {
                _fallbackRespawnTransforms.Add(fallbackRespawnTransform);
            }
        }

        public void SetRespawnWait(float time)
        {
            // Takes effect at the next StartRespawn.
            _respawnWait = time;
        }

        public void ClearFallbackTransforms()
        {
            _fallbackRespawnTransforms.Clear();
        }

        /// <summary>
        /// Call this after moving the obstacle so that, without a respawn transform, it returns to
        /// the new pose.
        /// </summary>
        public void UpdateOriginalPositionAndRotation()
        {
            _originalPosition = transform.position;
            _originalRotation = transform.rotation;
        }
    }
}
