/*
 * Bounces players and eligible rigidbodies that land on the object (or hit it from wider angles
 * when side bounces are allowed) by setting their velocity to a configured bounce velocity, then
 * plays audio, a drum tween and pooled VFX. Awake registers the trigger collider with
 * PhysicsManager and decides once whether big-drum audio is used, based on bounce speed and
 * collider volume. Each bounced rigidbody is held in _rbsBeingBounced so that Enter and Stay don't
 * bounce it again. OnCollisionExit starts a coroutine that releases the body after Cooldown
 * seconds. SetPower lets a parameter system replace the velocity with a purely vertical one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using FG.Common;
using FG.Common.Audio;
using FG.Common.Utils;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_Bouncer : FGBehaviour, IParameterPowerResponder
    {
        /// <summary>
        /// Seconds after a collision exit before the same rigidbody can be bounced again.
        /// </summary>
        private const float Cooldown = 0.3f;
        /// <summary>
        /// Allowed angle in degrees from straight above when side bounces are enabled; otherwise
        /// IsCollisionValidForBounce uses 10.
        /// </summary>
        private const float SideAngleBounceDeviation = 120f;
        /// <summary>
        /// Collider bounds volume (x*y*z) at which the area half of the audio score reaches its
        /// maximum of 0.5.
        /// </summary>
        private const float AudioAreaForMaxContribution = 700f;
        /// <summary>
        /// Squared bounce speed at which the velocity half of the audio score reaches 0.5; a speed
        /// of 30 gives exactly 900.
        /// </summary>
        private const float AudioBounceVelocitySqrForMaxContribution = 900f;
        private const float AudioContributionThresholdForBigDrum = 0.6f;

        /// <summary>
        /// When true, _bounceVelocity is in this object's local axes and is rotated into world
        /// space on each bounce.
        /// </summary>
        [SerializeField] private bool _isVelocityLocal = true;
        [SerializeField] private Vector3 _bounceVelocity;
        [SerializeField] private bool _allowBounceFromSides = false; 
        [HideInNormalInspector]
        [SerializeField] private Transform _surfaceMarker;
        [SerializeField] private Collider _triggerCollider;
        [SerializeField] private BouncingDrumDotween _drumBounceTween = null;
        [SerializeField][HideInNormalInspector] private Transform _vfxTransform = default;
        [SerializeField] private ParticleSystemPool _vfxPool = default;

        private ParticleSystemPool _vfxPoolInstance;
        /// <summary>
        /// Bodies already bounced and not yet released by RemoveRigidbodyAfterCooldown.
        /// </summary>
        private HashSet<Rigidbody> _rbsBeingBounced;
        private bool _mustPlayBigDrumAudio = false;
        
        private void Awake()
        {
            _vfxPoolInstance = ObjectPoolManager.Instance.GetPool(_vfxPool);
            _rbsBeingBounced = new HashSet<Rigidbody>();
            if (_triggerCollider!=null) {
                PhysicsManager.Instance.RegisterCommonBouncerCollider(_triggerCollider);
            }
            else {
                GDbg.DebugLogWarning("Couldn't register COMMON_bouncer collider "+name+" in PhysicsManager, _triggerCollider is null");
            }

            // Lerp clamps its t to 0..1, so each half scores at most 0.5. Example: velocity
            // (0,20,0) gives 400/900 = 0.44, so 0.22; bounds 10x2x10 = 200 give 0.29, so 0.14; the
            // sum of 0.36 is below 0.6, so small drums are used.
            float amountByVelocity = Mathf.Lerp(0f, 0.5f, _bounceVelocity.sqrMagnitude/AudioBounceVelocitySqrForMaxContribution);
            float amountByArea;
            if (_triggerCollider != null) {
                var scale = _triggerCollider.bounds.size;
                float area = scale.x * scale.y * scale.z;
                amountByArea = Mathf.Lerp(0f, 0.5f, area/AudioAreaForMaxContribution);
            }
            else {
                // With no collider the area half counts as full, so a squared speed of 180 (score
                // 0.1) is enough for big drums.
                amountByArea = 0.5f;
            }
            
            _mustPlayBigDrumAudio = (amountByVelocity + amountByArea) >= AudioContributionThresholdForBigDrum;
        }

        private void OnDestroy()
        {
            // Mirrors the registration in Awake; skipped when isQuitting returns true.
            if (_triggerCollider != null && !PhysicsManager.isQuitting()) {
                PhysicsManager.Instance.UnregisterCommonBouncerCollider(_triggerCollider);   
            }
        }

        /// <summary>
        /// Calls to this method are omitted unless the FMOD_ENABLED symbol is defined.
        /// </summary>
        [System.Diagnostics.Conditional("FMOD_ENABLED")]
        private void HandleAudioOnBounce(Rigidbody rb, FallGuysCharacterController fgcc)
        {
            // The local player hears 2D drums or the drum combo; anyone else's bounce plays 3D
            // drums at the bouncer.
            bool isPlayerCollisionWithLocalPlayer = fgcc!=null && fgcc.IsLocalPlayer;
            
            AudioManager.PlayOneShot(AudioManager.EventMasterData.VO_Jump.GetAudioEvent(isPlayerCollisionWithLocalPlayer), CachedTransform.position);
            
            if (isPlayerCollisionWithLocalPlayer)
            {
                if(_mustPlayBigDrumAudio)
                    AudioMixing.Instance.IncreaseDrumsCombo(CachedTransform.position);
                else
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.Drum2DSmallBounce, CachedTransform.position);

                // Returning here keeps the local player from also triggering the 3D drum sound
                // below.
                return;
            }
            AudioManager.PlayOneShot(_mustPlayBigDrumAudio ? AudioManager.EventMasterData.Drum3DBigBounce : AudioManager.EventMasterData.Drum3DSmallBounce, CachedTransform.position);
        }

        private bool IsCollisionValidForBounce(Collision collision)
        {
            float allowedDeviationInDegrees = _allowBounceFromSides ? SideAngleBounceDeviation : 10;
            return collision.IsCollisionFromAbove(transform, allowedDeviationInDegrees);
        }
        
        private void OnCollisionEnter(Collision collision) {
            if (!IsCollisionValidForBounce(collision))
                return;

            FallGuysCharacterController fgcc;
            // rb is null when the collider is neither a player nor a ragdoll and its body can't
            // take a generic external force.
            Rigidbody rb = GetCollisionRigidbody(collision, out fgcc);
            if (rb!=null && !_rbsBeingBounced.Contains(rb)) {
                BounceCollisionObject(rb, fgcc);
            }
        }

        private void OnCollisionStay(Collision collision) {
            if (!IsCollisionValidForBounce(collision))
                return;
            
            FallGuysCharacterController fgcc;
            Rigidbody rb = GetCollisionRigidbody(collision, out fgcc);
            // Stay repeats the Enter logic so a body still in contact when its cooldown ends is
            // bounced again without leaving first.
            if (rb!=null && !_rbsBeingBounced.Contains(rb)) {
                BounceCollisionObject(rb, fgcc);
            }
        }

        private Rigidbody GetCollisionRigidbody(Collision collision, out FallGuysCharacterController fgcc)
        {
            // Player and ragdoll colliders resolve to the character's main RigidBody, not the body
            // of the collider that was hit.
            bool foundFGCharacterController = GameState.IsForceReceptivePlayerOrRagdollCollider(collision.collider, out fgcc);
            Rigidbody rb = null;
            
            if (foundFGCharacterController)
            {
                rb = fgcc.RigidBody;
            }
            else if (GameObjectUtils.CanReceiveGenericExternalForce(collision.gameObject) || PhysicsManager.Instance.IsBouncerEffectedRigidbody(collision.rigidbody))
            {
                rb = collision.rigidbody;
            }

            return rb;
        }

        private void BounceCollisionObject(Rigidbody rb, FallGuysCharacterController fgcc) {
            Vector3 vel;
            // Resolved on each bounce, so rotating a local-velocity bouncer at runtime changes the
            // bounce direction.
            vel = _isVelocityLocal ? CachedTransform.TransformDirection(_bounceVelocity) : _bounceVelocity;
            rb.SetProjectedVelocity(vel);
            HandleAudioOnBounce(rb, fgcc);
            _drumBounceTween.ActivateDotween();
            // Non-character bodies always get High LOD for the VFX.
            FG.Common.LODs.LodLevel lod = fgcc!=null ? fgcc.Lod_ReadOnly : FG.Common.LODs.LodLevel.High;
            _vfxPoolInstance.PlayOneShotAndReturn(_vfxTransform.position, _vfxTransform.rotation, lod);
            // Added after the bounce so that later Enter and Stay calls skip this body until the
            // cooldown coroutine removes it.
            _rbsBeingBounced.Add(rb);
            if (fgcc != null) {
                fgcc.ResetLastSurfaceNormal();
                fgcc.ResetDiveIfDiving();
                fgcc.IncrementBounceRagdollResetCounter();
                fgcc.ResetRollingBallDivePenalty();
                fgcc.NotifyExternalForceApplied();
            }
        }

        private void OnCollisionExit(Collision collision) {
            Rigidbody rb;
            FallGuysCharacterController fgcc;
            rb = GetCollisionRigidbody(collision, out fgcc);
            // Each exit starts its own timer, so a body that exits twice gets two coroutines.
            StartCoroutine(RemoveRigidbodyAfterCooldown(rb));
        }

        private IEnumerator RemoveRigidbodyAfterCooldown(Rigidbody rigidbody)
        {
            // Time.time is polled each frame; removal happens on the first frame at least 0.3 s
            // after the exit.
            float exitTime = Time.time;
            while (Time.time < exitTime + Cooldown)
            {
                yield return null;
            }

            if (_rbsBeingBounced.Contains(rigidbody))
            {
                _rbsBeingBounced.Remove(rigidbody);
            }
        }

        private void OnDrawGizmosSelected()
        {
            // Gizmo length scales with speed. Example: (0,30,0) gives size 30/45 = 0.67, and the
            // line ends 15 * 0.67 = 10 units above the surface marker.
            float size = _bounceVelocity.magnitude / 45f;
            Vector3 vel = _isVelocityLocal ? CachedTransform.TransformDirection(_bounceVelocity) : _bounceVelocity;
            Vector3 start = _surfaceMarker.position;
            Vector3 end = start + (vel / 2f) * size;

            var oldCol = Gizmos.color;
            Gizmos.color = Color.green;
            Gizmos.DrawLine(start, end);
            Gizmos.color = oldCol;
        }

        public void SetPower(float power, ParameterVariable variable, int powerIndex) {
            // Replaces the configured velocity (along local up when _isVelocityLocal is set);
            // _mustPlayBigDrumAudio keeps the value Awake computed.
            _bounceVelocity = new Vector3(0, power, 0);
        }
    }
}
