/*
 * Pushes the locally controlled character away from nearby characters that are moving toward it.
 * UpdateState leaves the active state once the trigger tracker reports no characters, and for the
 * local owner it sums a separation push from every tracked character into _separationForce.
 * OnManagedFixedUpdate_Local then scales that sum and applies it to the rigidbody as a velocity
 * change. The two methods share _separationForce, which UpdateState resets to zero before each
 * local summation.
 */
using System.Collections.Generic;
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    using MotorSystem;

    public sealed class MotorFunctionJostleStateActive : MotorFunctionState
    {
        public override MotorResource.ID[] RequiredResources => StateRequiredResources;
        private Vector3 _separationForce;
        private float _cachedJostleRadiusDiffFactor;

        private static readonly int jostleInactiveStateID = GetID<MotorFunctionJostleStateInactive>();
        private static readonly MotorResource.ID[] StateRequiredResources = new []{MotorResource.ID.Jostle, MotorResource.ID.BeingGrabbed};

        public MotorFunctionJostleStateActive() : base(false, false, true)
        {
        }

        protected override void Init()
        {
            // Inverse of the band between inner and outer radius, so a distance maps onto 0..1
            // with one multiply; e.g. inner 1 and outer 3 give 0.5.
            _cachedJostleRadiusDiffFactor = 1f / (MotorAgent.CharacterData.jostleOuterRadius - MotorAgent.CharacterData.jostleInnerRadius);
        }

        public override int UpdateState()
        {
            // With no tracked characters there is nothing to push against, so fall back to the
            // inactive state.
            if (!MotorAgent.CharacterTriggerTracker.HasCharacters)
            {
                return jostleInactiveStateID;
            }

            // Remote-controlled characters stay in this state but compute no push here.
            if (!MotorAgent.IsControlledLocally)
            {
                return base.UpdateState();
            }

            _separationForce = Vector3.zero;

            HashSet<FallGuysCharacterController>.Enumerator characters = MotorAgent.CharacterTriggerTracker.Characters;
            while (characters.MoveNext())
            {
                var otherCharacter = characters.Current;
                // Null entries in the tracked set are skipped.
                if (otherCharacter == null) continue;
                _separationForce += CalculateSeparationForce(otherCharacter);
            }
            
            return base.UpdateState();
        }

        public override void OnManagedFixedUpdate_Local()
        {
            // Skips the physics call when no neighbour contributed a push.
            if (_separationForce.sqrMagnitude > 0)
            {
                _separationForce *= MotorAgent.CharacterData.jostleSeparationScale;
                // VelocityChange ignores mass and adds the vector straight to the velocity.
                MotorAgent.RigidBody.AddForceMT(_separationForce, ForceMode.VelocityChange);
            }
        }

        // Returns the amount of separation force we expect from the other character!
        private Vector3 CalculateSeparationForce(FallGuysCharacterController otherCharacter)
        {
            MotorTaskMove otherCharacterTaskMove = otherCharacter.MoveMotorTask;

            // A character that is not trying to move exerts no push.
            if (!otherCharacterTaskMove.ShouldMove)
            {
                return Vector3.zero;
            }

            // Looks a fraction of a frame ahead: the other character's velocity times
            // jostlePositionPrediction times deltaTime.
            Vector3 otherCharacterPredictedPosition = otherCharacter.CachedTransform.position + otherCharacter.RigidBody.velocity*
                MotorAgent.CharacterData.jostlePositionPrediction * Time.deltaTime;
            // Points from the other character toward this one, so the result pushes this character
            // away.
            Vector3 separation = MotorAgent.Character.CachedTransform.position - otherCharacterPredictedPosition;
            float dist = separation.magnitude;
            
            GDbg.assert((MotorAgent.CharacterData.jostleOuterRadius > MotorAgent.CharacterData.jostleInnerRadius), "Jostle outer radius should be larger than inner radius!");
            
            // Worked example with inner 1, outer 3: dist 2 gives (2-1)*0.5 = 0.5 and a separation
            // factor of 0.5; dist 0.5 clamps to 0 for full strength; dist 3 or more clamps to 1,
            // giving a factor of 0 and the early return below.
            float distToInnerRadius = (dist - MotorAgent.CharacterData.jostleInnerRadius) * _cachedJostleRadiusDiffFactor;
            distToInnerRadius = Mathf.Clamp01(distToInnerRadius);

            float separationFactor = 1.0f - distToInnerRadius;

            if (separationFactor == 0f)
            {
                return Vector3.zero;
            }

            // Only the part of the other character's desired move heading toward this one counts;
            // moving away or sideways gives a negative or zero dot, which clamps to 0.
            float moveTowardsFactor = Vector3.Dot(otherCharacterTaskMove.DesiredMove, separation.normalized);
            moveTowardsFactor = Mathf.Clamp01(moveTowardsFactor);

            // E.g. a separation factor of 0.5 and a toward factor of 0.8 give a push of length 0.4
            // along the separation direction.
            return separationFactor * moveTowardsFactor * separation.normalized;
        }
    }
}
