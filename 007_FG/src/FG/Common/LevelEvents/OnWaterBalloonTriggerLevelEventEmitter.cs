/*
 * Water-balloon trigger emitter. Its direct-collision hook pushes the local player along the
 * balloon's flight direction and sets a flag. The overridden SendLevelEvent sends that flag with
 * the balloon's colour, so the explosion can leave that player out.
 */
using FG.Common.LevelEvents.Definitions;
using FG.Common.LevelEvents.Handlers;
using UnityEngine;

namespace FG.Common.LevelEvents
{
    public class OnWaterBalloonTriggerLevelEventEmitter: OnTriggerLevelEventEmitter
    {
        [SerializeField] private COMMON_WaterBalloonColourTint _balloonColourTint;

        [SerializeField, Header("Direct Hit Setup")] private float _balloonVelocityMultiplier = 1f;
        [SerializeField] private float _additionalUpwardForce = 5f;

        private bool _localPlayerHit;

        private Rigidbody _rb;

        private void Awake()
        {
            // Set in Awake so the hook is in place before any trigger fires.
            _onTrigger = HandleDirectCollision;

            _rb = GetComponent<Rigidbody>();
        }

        private void HandleDirectCollision(Collider collider)
        {
            if (GameState.IsPlayerOrRagdollCollider(collider, out FallGuysCharacterController fgcc))
            {
                // Falls back to GetComponentInParent when the collider is not recognised as a
                // player or ragdoll. If no character is found, _localPlayerHit keeps its previous
                // value.
                _localPlayerHit = fgcc.IsLocalPlayer;
            }
            else
            {
                fgcc = collider.GetComponentInParent<FallGuysCharacterController>();

                if (fgcc != null)
                {
                    _localPlayerHit = fgcc.IsLocalPlayer;
                }
            }

            if (_localPlayerHit)
            {
                var rb = fgcc.RigidBody;
                var rbPos = rb.transform.position + rb.centerOfMass;
                var collisionVelocity = _rb.velocity.normalized;
                // Example: with a multiplier of 1, an upward force of 5 and a balloon velocity of
                // (0,0,10), the velocity change is (0,5,1).
                fgcc.ApplyExternalForce(collisionVelocity,
                    _balloonVelocityMultiplier * collisionVelocity + _additionalUpwardForce * Vector3.up,
                    rbPos, null, true, ForceMode.VelocityChange, true);
            }
        }

        protected override void SendLevelEvent()
        {
            if (_definitionIndex == -1)
                return;

            var data = new WaterBalloonExplosionEventHandlerData
            {
                Position = transform.position,
                Color = _balloonColourTint.GetHTMLColor(),
                IgnoreLocalPlayer = _localPlayerHit,
            };

            _levelEventManager.GetHandlerAt(_definitionIndex)?.SendLevelEvent(data);
        }
    }
}
