/*
 * Pushes players away with an impulse when they hit the bumper. The Enter and Stay handlers share
 * two filters: whether a whitelisted collider took part, and whether the other collider is a
 * force-receptive player (or ragdoll). Child colliders reach these handlers through the inherited
 * callbacks when isSelfCollider is true. Enter also skips ragdolls that collided recently and
 * plays bounce audio. Stay pushes again only when more than TimeBetweenOnStayForces has passed
 * since the last push recorded in _fallGuyLastCollision. Subclasses can override the validity
 * check and ApplyForce.
 */
using System.Collections.Generic;
using FG.Common;
using FG.Common.Utils;
using UnityEngine;
using MIVAREX.Utility;

namespace Levels.Obstacles
{
    public class COMMON_Bumper : FGBehaviour, IInheritedCollisionCallbacks, IBumper
    {
        /// <summary>
        /// Minimum gap between repeated Stay pushes; also the window for the ragdoll
        /// recent-collision check in Enter.
        /// </summary>
        private const float TimeBetweenOnStayForces = 0.5f;
        
        [Tooltip("Translate bump force into an impulse")]
        [SerializeField] private bool _translateBumpForce = true;
        [SerializeField] private float _bumpForce;
        [ReadOnly]
        public float _bumpForceApplied;
        [Tooltip("The only collider that is allowed to bump players. If None, *any* child collider is allowed to bump players.")]
        [SerializeField] private Collider _whitelistedBumperCollider;
        [SerializeField] protected bool _shouldRagdollPlayers;
        [AudioEvent]
        [SerializeField] private string _audioEventOnBounce2D;
        [SerializeField] [AudioEvent] private string _audioEventOnBounce;
        
        [SerializeField] protected bool _bumpRagdollColliders = false;

        protected Collider _collider;
        
        /// <summary>
        /// Written by ApplyForce and read by OnCollisionStay to throttle repeat pushes.
        /// </summary>
        protected Dictionary<FallGuysCharacterController, float> _fallGuyLastCollision = new Dictionary<FallGuysCharacterController, float>();


        public InheritedCollisionCallbackBehaviour InheritedCollisionCallbackBehaviour =>
            InheritedCollisionCallbackBehaviour.InheritWhenBlocked;
        
        private void Awake()
        {
            // The first collider on this object or its children; it is used as the force source
            // and for the ragdoll recent-collision check.
            _collider = GetComponentInChildren<Collider>();
            if (_collider == null)
                GDbg.DebugLogWarning("COMMON_Bumper script has no child collider.");
        }

        private void Start()
        {
            // Example: a _bumpForce of 500 with a fixedDeltaTime of 0.02 gives a 10 impulse; when
            // false the raw value is used as the impulse.
            if(_translateBumpForce)
                _bumpForceApplied = _bumpForce * Time.fixedDeltaTime;
            else
                _bumpForceApplied = _bumpForce;
        }

        private bool IsCollisionCausedByWhitelistedCollider(Collision collision)
        {
            bool isWhitelisted = false;
            // With no whitelist, any contact is accepted.
            if (_whitelistedBumperCollider == null)
            {
                isWhitelisted = true;
            }
            else
            {
                for (int i=0; i<collision.contactCount; i++)
                {
                    var cont = collision.GetContact(i);
                    // Either side of each contact may match the whitelisted collider.
                    if (cont.thisCollider == _whitelistedBumperCollider ||
                        cont.otherCollider == _whitelistedBumperCollider)
                    {
                        isWhitelisted = true;
                        break;
                    }
                }
            }

            return isWhitelisted;
        }

        protected virtual bool IsValidPlayerCollision(out FallGuysCharacterController fgcc, Collision collision)
        {
            // With _bumpRagdollColliders, ragdoll colliders also count; otherwise only player
            // colliders are accepted.
            return (_bumpRagdollColliders && GameState.IsForceReceptivePlayerOrRagdollCollider(collision.collider, out fgcc)) ||
                   GameState.IsForceReceptivePlayerCollider(collision.collider, out fgcc);
        }

        protected virtual void ApplyForce(Collision collision, FallGuysCharacterController fgcc)
        {
            // Only the first contact's normal and point are used.
            ContactPoint contact = collision.GetContact(0);
            GDbg.DebugLog($"Applying external force to: {collision.collider}");
            GameObject source = _collider != null ? _collider.gameObject : collision.collider.gameObject;
            // The impulse is the negated contact normal scaled by _bumpForceApplied.
            fgcc.ApplyExternalForce(contact.normal, -contact.normal * (_bumpForceApplied), 
                contact.point, source, _shouldRagdollPlayers, ForceMode.Impulse);
            // Recorded on Enter pushes too, so the Stay throttle counts from the most recent push
            // of either kind.
            _fallGuyLastCollision[fgcc] = Time.time;
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (!IsCollisionCausedByWhitelistedCollider(collision))
                return;
            
            FallGuysCharacterController fgcc;
            
            if (!IsValidPlayerCollision(out fgcc, collision))
            {
                return;
            }

            //We also ignore this collision if the ragdoll collider has recently bumped into us too
            bool playerHasRecentlyBumpedUsWithRagdoll = _collider != null && 
                                                        fgcc.RagdollController.RegisterAndCheckRecentCollision(_collider, TimeBetweenOnStayForces);
            if (playerHasRecentlyBumpedUsWithRagdoll)
            {
                return;
            }
            
            ApplyForce(collision, fgcc);
            
            if (fgcc.IsLocalPlayer && !string.IsNullOrEmpty(_audioEventOnBounce2D))
            {
                // When the local player has no 2D event set, the code falls through to the 3D
                // event played at the colliding transform.
                AudioManager.PlayOneShot(_audioEventOnBounce2D, new Vector3());
            }
            else if (!string.IsNullOrEmpty(_audioEventOnBounce))
            {
                AudioManager.PlayOneShot(_audioEventOnBounce, collision.transform.position);
            }
        }

        private void OnCollisionStay(Collision collision)
        {
            if (!IsCollisionCausedByWhitelistedCollider(collision))
                return;
            
            FallGuysCharacterController fgcc;
            
            if (!IsValidPlayerCollision(out fgcc, collision))
            {
                return;
            }
            
            // A first Stay with no record pushes at once. If the last push was at 10.0 s, Stay at
            // 10.4 s is skipped and Stay at 10.6 s pushes.
            if (!_fallGuyLastCollision.TryGetValue(fgcc, out float lastBounceTime) || (Time.time - lastBounceTime > TimeBetweenOnStayForces))
            {
                ApplyForce(collision, fgcc);
            }
        }
        
        public void OnInheritedCollisionEnter(Collision collision, bool isSelfCollider)
        {
            // Inherited collisions are forwarded only when they come from this bumper's own
            // collider.
            if (isSelfCollider)
            {
                OnCollisionEnter(collision);
            }
        }

        public void OnInheritedCollisionStay(Collision collision, bool isSelfCollider)
        {
            if (isSelfCollider)
            {
                OnCollisionStay(collision);
            }
        }

        public void OnInheritedCollisionExit(Collision collision)
        {
            //We don't do anything with this going on
        }
    }
}
