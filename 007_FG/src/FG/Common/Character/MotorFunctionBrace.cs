/*
 * Decides whether the character should brace against something in its path, and pushes what it
 * braces against. ShouldBrace casts a ray along the desired move direction, flattened onto the
 * ground surface, for a distance that grows with forward speed. It caches both the direction and
 * the hit in _braceTarget. ApplyBracePushForce reads that cache, so it acts only on the result of
 * the latest ShouldBrace call. It pushes the hit rigidbody at the nearer of two character
 * reference points, scaled by how close that point is.
 */
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;
using Levels.Obstacles;

namespace FG.Common.Character
{
    public sealed class MotorFunctionBrace : MotorFunction
    {
        private readonly MotorFunctionState[] _originalStates = new MotorFunctionState[]
        {
            new MotorFunctionBraceStateInactive(),
            new MotorFunctionBraceStateActive(),
        };
        protected override MotorFunctionState[] OriginalStates { get { return _originalStates; } }
        
        private MotorTaskMove _moveTask;
        /// <summary>
        /// Holds the latest raycast result and collider flags, shared between ShouldBrace and
        /// ApplyBracePushForce.
        /// </summary>
        private BraceTarget _braceTarget = new BraceTarget {interactionModifiers = null,};

        private UnityEngine.Vector3 _desiredMoveDirection;

        protected override void OnPostInit()
        {
            _moveTask = MotorAgent.GetTask<MotorTaskMove>();
        }

        public bool ShouldBrace()
        {
            // With no move input it returns early and keeps the cached hit from the previous call.
            if (!_moveTask.ShouldMove)
                return false;

            _desiredMoveDirection = _moveTask.DesiredMove;
            // Removing the component along the surface normal keeps the probe parallel to the
            // ground the character stands on.
            _desiredMoveDirection = UnityEngine.Vector3.ProjectOnPlane(_desiredMoveDirection, MotorAgent.Character.SurfaceNormal);
            _desiredMoveDirection.Normalize();

            UnityEngine.Vector3 velocity = MotorAgent.RigidBody.velocity;
            float forwardDot = UnityEngine.Vector3.Dot(velocity, _desiredMoveDirection);
            // Remaps forward speed from the range 0 to normalMaxSpeed onto braceMinCheckDistance
            // to braceMaxCheckDistance, so faster movement probes further ahead.
            float checkDistance = forwardDot.Map(0.0f, MotorAgent.CharacterData.normalMaxSpeed, MotorAgent.CharacterData.braceMinCheckDistance, MotorAgent.CharacterData.braceMaxCheckDistance);
            UnityEngine.Vector3 direction = _desiredMoveDirection;
            UnityEngine.Vector3 checkPosition = MotorAgent.Character.CachedTransform.TransformPoint(MotorAgent.CharacterData.braceCheckPositionOffset);
            bool shouldBrace = Physics.Raycast(checkPosition, direction, out _braceTarget.hitInfo, checkDistance, (int)MotorAgent.CharacterData.braceCheckLayers, QueryTriggerInteraction.Ignore);
            // Also runs on a miss, where it replaces the cached hit with an empty one whose
            // rigidbody is null, so ApplyBracePushForce exits early.
            _braceTarget.Update(_braceTarget.hitInfo);
            if (shouldBrace)
            {
                // An object registered with PhysicsManager as ignoring the brace action never
                // triggers a brace, even when the ray hits it.
                shouldBrace = !PhysicsManager.Instance.IsObjectRegisteredToIgnoreBraceAction(_braceTarget.hitInfo.collider.gameObject);
            }

            return shouldBrace;
        }

        public void ApplyBracePushForce()
        {
            if(_braceTarget.hitInfo.rigidbody == null)
                return;
            
            // No push is applied on a game server that also controls this character locally.
            if (MotorAgent.IsGameServer && MotorAgent.IsControlledLocally)
                return;

            if (_braceTarget.isMeshCollider && _braceTarget.isMeshColliderConvex)
                return;

            float distance;
            Vector3 closestPoint;
            distance = ClosestPointOnCollider(_braceTarget.hitInfo.collider, out closestPoint);
            // The curve is keyed by the distance from the nearer check point; a result of zero or
            // less means the object is too far to push.
            float distanceScale = MotorAgent.CharacterData.bracePushDistanceScale.Evaluate(distance);
            if (distanceScale <= 0)
                return;

            Vector3 force = distanceScale * MotorAgent.CharacterData.bracePushForce * _desiredMoveDirection;
            if (_braceTarget.interactionModifiers != null)
            {
                // Objects with interaction modifiers scale the push by their brace multiplier.
                force *= _braceTarget.interactionModifiers.BraceForceMultiplier;
            }
            // Applied at the collider point nearest the character, using the configured force
            // mode.
            _braceTarget.hitInfo.rigidbody.AddForceAtPosition(force, closestPoint, MotorAgent.CharacterData.bracePushForceMode);
        }

        private float ClosestPointOnCollider(Collider collider, out UnityEngine.Vector3 closestPoint)
        {
            UnityEngine.Vector3 lowCharacterPoint;
            float characterLowDistance = ClosestCharacterPointOnCollider(collider, MotorAgent.CharacterData.bracePushCheckOffsetLow, out lowCharacterPoint);
            UnityEngine.Vector3 highCharacterPoint;
            float characterHighDistance = ClosestCharacterPointOnCollider(collider, MotorAgent.CharacterData.bracePushCheckOffsetHigh, out highCharacterPoint);
            // A tie goes to the high point.
            if (characterLowDistance < characterHighDistance)
            {
                closestPoint = lowCharacterPoint;
                return characterLowDistance;
            }
            closestPoint = highCharacterPoint;
            return characterHighDistance;
        }
        
        private float ClosestCharacterPointOnCollider(Collider collider, Vector3 toPosInCharacterSpace, out Vector3 closestPoint)
        {
            Vector3 pointToCheck = MotorAgent.Character.CachedTransform.TransformPoint(toPosInCharacterSpace);
            // Collider.ClosestPoint returns the point itself when it lies inside the collider,
            // giving a distance of zero.
            closestPoint = collider.ClosestPoint(pointToCheck);
            return Vector3.Distance(closestPoint, pointToCheck);
        }

        private sealed class BraceTarget
        {
            public RaycastHit hitInfo;
            public COMMON_CharacterInteractionModifiers interactionModifiers = null;
            public bool isMeshCollider = false;
            public bool isMeshColliderConvex = false;
            
            /// <summary>
            /// Both flags are reset before the check, so a non-mesh hit never keeps flags from an
            /// earlier mesh hit.
            /// </summary>
            public void Update(RaycastHit newHitInfo)
            {
                hitInfo = newHitInfo;

                isMeshCollider = false;
                isMeshColliderConvex = false;

                if (hitInfo.collider is MeshCollider meshCollider)
                {
                    isMeshCollider = true;
                    isMeshColliderConvex = !meshCollider.convex;
                }
            }
        }
    }
}
