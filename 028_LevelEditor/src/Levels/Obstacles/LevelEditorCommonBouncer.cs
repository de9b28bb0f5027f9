/*
 * Launches bodies that touch this obstacle along its up axis, but only while the object is active
 * and the level editor is in play state. Each OnCollisionStay call first checks the contact angle,
 * then the play state, then a recent-collision window for characters, and only then looks up a
 * rigidbody to push. A bounce sets the body's projected velocity to BounceVector, then plays voice
 * and drum audio, the drum tween and pooled VFX. For characters it also clears surface, dive and
 * ragdoll-counter state. SetPower scales the force at runtime through a multiplier.
 */
using System;
using FG.Common;
using FG.Common.Fraggle;
using FG.Common.Utils;
using MIVAREX.Utility;
using UnityEngine;
using Levels;
using Levels.Obstacles;

namespace Levels.Obstacles
{
    [Serializable]
    [RequireComponent(typeof(Rigidbody))]
    public class LevelEditorCommonBouncer : LevelEditorActiveObjectBase,
        IParameterPowerResponder
    {
        [SerializeField] private float _bounceForce;

        private float _bounceForceMultiplier = 1f;

        private Collider _collider;
        
        [SerializeField] private Transform _vfxTransform = null;
        [SerializeField] private ParticleSystemPool _vfxPool = null;

        /// <summary>
        /// Compared against BounceVector.sqrMagnitude, so a bounce counts as hard once the force
        /// reaches 30 (30 squared is 900).
        /// </summary>
        private float HardBounceVelocitySqrThreshold = 30f * 30f;

        /// <summary>
        /// Base force times the SetPower multiplier; for example, 20 with a multiplier of 1.5 gives
        /// 30, which reaches the hard-bounce threshold.
        /// </summary>
        protected float BounceForce => _bounceForce * _bounceForceMultiplier;
        protected Vector3 BounceVector => transform.up * BounceForce;
        private ParticleSystemPool _vfxPoolInstance = null;
        [SerializeField]private BouncingDrumDotween _drumBounceTween = null;
        [SerializeField] private bool _allowBounceFromSides = false;
        [SerializeField] private bool _alwaysPlaySmallAudio = false;
        private float _sideAngleBounceDeviation = 120f; // Cone with +-120 deg from the nominal up vectors


        protected override void Awake()
        {
            base.Awake();
            _collider = GetComponentInChildren<Collider>();
            // Resolves the shared pool instance from the serialized pool asset;
            // BounceCollisionObject plays its VFX through this instance, not through _vfxPool.
            _vfxPoolInstance = Singleton<ObjectPoolManager>.Instance.GetPool<ParticleSystemPool>(_vfxPool);
        }

        private void HandleAudioOnBounce(FallGuysCharacterController fgcc)
        {
            bool isLocalPlayer = fgcc != null && fgcc.IsLocalPlayer;

            string vo_EventName = AudioManager.EventMasterData.VO_Jump.GetAudioEvent(isLocalPlayer);

            if (isLocalPlayer)
            {
                AudioManager.PlayOneShot(vo_EventName);
                // Hard bounces by the local player feed the drums combo instead of playing a small
                // drum, unless _alwaysPlaySmallAudio forces the small sound.
                if (BounceVector.sqrMagnitude >= HardBounceVelocitySqrThreshold && !_alwaysPlaySmallAudio)
                {
                    FG.Common.Audio.AudioMixing.Instance.IncreaseDrumsCombo(this.CachedTransform.position);
                }
                else
                {
                    AudioManager.PlayOneShot(AudioManager.EventMasterData.Drum2DSmallBounce, this.CachedTransform.position);
                }
            }
            else
            {
                // Other bodies get positional voice plus a big or small 3D drum chosen by the same
                // threshold; _alwaysPlaySmallAudio is not checked on this path.
                AudioManager.PlayOneShot(vo_EventName, this.CachedTransform.position);
                AudioManager.PlayOneShot(BounceVector.sqrMagnitude >= HardBounceVelocitySqrThreshold ? AudioManager.EventMasterData.Drum3DBigBounce : AudioManager.EventMasterData.Drum3DSmallBounce, this.CachedTransform.position);
            }
        }

        private bool IsCollisionValidForBounce(Collision collision)
        {
            // Allowed deviation from the up axis in degrees: 10 for top-only bounces, or 120 when
            // side bounces are allowed.
            float validAngle = _allowBounceFromSides ? _sideAngleBounceDeviation : 10f;
            return collision.IsCollisionFromAbove(transform, validAngle);
        }

        private void OnCollisionStay(Collision collision)
        {
            if (!IsCollisionValidForBounce(collision)) return;

            if (IsObjectCurrentlyActiveAndGamePlaying() && Singleton<FraggleCommonManager>.Instance.IsInLevelEditor && LevelEditorManager.Instance.IsInPlayState())
            {
                Rigidbody rb = GetCollisionRigidbody(collision, out FallGuysCharacterController fgcc);

                // A character whose ragdoll already registered this collider within the 0.5 window
                // is skipped, so repeated stay events do not relaunch it every frame;
                // non-characters are never deduplicated.
                bool dedup = _collider != null && fgcc != null && fgcc.RagdollController.RegisterAndCheckRecentCollision(_collider, 0.5f);
                

                if (dedup)
                {
                    return;
                }

                if (rb != null)
                {
                    BounceCollisionObject(rb, fgcc);
                }
            }
        }

        private Rigidbody GetCollisionRigidbody(Collision collision, out FallGuysCharacterController fgcc)
        {
            // Players and ragdolls use the character's own rigidbody, and other objects are used
            // only if they accept generic external force. Otherwise null is returned and the
            // caller does no bounce.
            bool validPlayerCollision = GameState.IsForceReceptivePlayerOrRagdollCollider(collision.collider, out fgcc);
            Rigidbody rb = null;
            if (validPlayerCollision)
            {
                rb = fgcc.RigidBody;
            }
            else if (GameObjectUtils.CanReceiveGenericExternalForce(collision.gameObject))
            {
                rb = collision.rigidbody;
            }
            return rb;
        }

        private void BounceCollisionObject(Rigidbody rb, FallGuysCharacterController fgcc)
        {
            rb.SetProjectedVelocity(BounceVector);
            HandleAudioOnBounce(fgcc);
            _drumBounceTween.ActivateDotween();
            _vfxPoolInstance.PlayOneShotAndReturn(_vfxTransform.position, _vfxTransform.rotation, FG.Common.LODs.LodLevel.High, true);
            // fgcc is null for non-character bodies, so these resets apply to characters only.
            if (fgcc != null)
            {
                fgcc.ResetLastSurfaceNormal();
                fgcc.ResetDiveIfDiving();
                fgcc.IncrementBounceRagdollResetCounter();
            }
        }

        public void SetPower(float power, ParameterVariable variable, int indexPower)
        {
            // Replaces the multiplier rather than adding to it; the variable and index arguments
            // are not used.
            _bounceForceMultiplier = power;
        }
    }
}
