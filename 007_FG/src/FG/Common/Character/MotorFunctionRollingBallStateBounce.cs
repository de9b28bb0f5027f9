/*
 * Applies a one-off velocity change when a rolling ball hits something hard enough, and defines
 * the data passed along with it. SetCollisionAndData stores the contact and tuning, and Begin then
 * computes the bounce on every character except a remote one on a client and plays animation, VFX,
 * sound and vibration everywhere except on the game server. After 0.1 s the state returns to the
 * one it came from, and End clears both inputs so an old collision is never used again. CanBounce
 * is false here, so collisions during the bounce start no new bounce.
 */
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;

namespace FG.Common.Character
{
    /// <summary>
    /// One static instance is refilled by Init on every bounce and Init returns itself so it can go
    /// straight into Broadcast; a listener holding a reference sees it overwritten by the next
    /// bounce.
    /// </summary>
    public sealed class OnLocalPlayerRollingBallBounceEvent : Events.IEvent
    {
        public Vector3 CollisionImpulse;
        public Vector3 CollisionRelativeVelocity;
        public Vector3 BounceNormalVelocity;
        public Vector3 BounceMomentumVelocity;
        public Vector3 BounceFinalVelocityVelocity;
        public float BounceNormalMult;
        public float BounceMomentumMult;

        public OnLocalPlayerRollingBallBounceEvent Init(Vector3 collisionImpulse, Vector3 collisionRelativeVelocity, Vector3 bounceNormalVelocity, Vector3 bounceMomentumVelocity, Vector3 bounceFinalVelocity, float bounceBounceNormalMult, float bounceMomentumMult)
        {
            CollisionImpulse = collisionImpulse;
            CollisionRelativeVelocity = collisionRelativeVelocity;
            BounceNormalVelocity = bounceNormalVelocity;
            BounceMomentumVelocity = bounceMomentumVelocity;
            BounceFinalVelocityVelocity = bounceFinalVelocity;
            BounceNormalMult = bounceBounceNormalMult;
            BounceMomentumMult = bounceMomentumMult;
            return this;
        }
    }

    /// <summary>
    /// Copies the Collision values taken at contact so the bounce state can use them later in
    /// Begin.
    /// </summary>
    public sealed class CollisionBounceData
    {
        public Vector3 Impulse { get; private set; }
        public Vector3 RelativeVelocity { get; private set; }
        public Vector3 ContactPoint { get; private set; }
        public Vector3 Normal { get; private set; }

        public CollisionBounceData(Vector3 impulse, Vector3 relativeVelocity, Vector3 contactPoint, Vector3 normal)
        {
            Impulse = impulse;
            RelativeVelocity = relativeVelocity;
            ContactPoint = contactPoint;
            Normal = normal;
        }
    }

    public sealed class MotorFunctionRollingBallStateBounce : MotorFunctionRollingBallStateBase
    {
        protected override bool CanBounce => false;

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            // Stored so UpdateState can return to the state the bounce interrupted.
            _prevState = prevState;

            // in the event that the bounce data is null, we need to get it
            if (_bounceData == null)
            {
                // Fallback tuning chosen by ground contact, used when nothing was supplied; Bounce
                // still returns early without collision data, but the feedback below can use it.
                _bounceData = GetBounceData(_character.IsTouchingGround);
            }

            if (!_character.IsRemoteCharacterOnClient)
            {
                Bounce();
            }

            if (!MotorAgent.IsGameServer)
            {
                BounceFeedback();
            }
        }

        public override void End(int nextState)
        {
            base.End(nextState);

            _collisionData = null;
            _bounceData = null;
        }

        

        public override int UpdateState()
        {
            // After 0.1 s the previous state resumes; before that the base checks for disabling
            // and carrying still apply.
            if (TimeActiveLocal > 0.1f)
                return _prevState;

            return base.UpdateState();
        }

        private static readonly int rollJumpTriggerAnimParam = (HashedAnimatorString)"Jump";
        private static readonly OnLocalPlayerRollingBallBounceEvent _rollingBallBounceEvent = new OnLocalPlayerRollingBallBounceEvent();

        private CollisionBounceData _collisionData = null;

        private CharacterControllerData.RollingBallData.RollingBallBounceData _bounceData = null;

        private int _prevState = 0;

        private void Bounce()
        {
            if (_collisionData == null || _bounceData == null)
                return;

            // Splits the incoming velocity into a part along the contact normal and a part along
            // the surface; e.g. normal (0,1,0) and incoming (4,-6,0) give a normal part of
            // (0,-6,0), speed factor 6 and momentum (4,0,0).
            Vector3 normal = _collisionData.Normal;
            Vector3 originalCollisionVelocity = -_collisionData.RelativeVelocity;
            float normalDotMagnitude = Vector3.Dot(normal, originalCollisionVelocity);

            float speedFactor = Mathf.Abs(normalDotMagnitude);
            float bounceStrengthFactor = _bounceData.RollingBallBounceMultBySpeedCurve.Evaluate(speedFactor);
            float bounceMomentumFactor = _bounceData.BounceMomentumMultBySpeedCurve.Evaluate(speedFactor);

            Vector3 collisionNormalVelocity = normal * normalDotMagnitude;
            Vector3 momentumVelocity = originalCollisionVelocity - collisionNormalVelocity;
            // The normal part is reversed and scaled, the momentum part only scaled; with curve
            // values 0.5 and 1 the example gives (0,3,0) and (4,0,0).
            Vector3 newNormalVelocity = -collisionNormalVelocity * bounceStrengthFactor;
            Vector3 newMomentumVelocity = momentumVelocity * bounceMomentumFactor;

            // make sure we're not creating velocity out of nowhere
            Vector3 finalVelocity = _characterRigidbody.velocity + newNormalVelocity + newMomentumVelocity;
            float bounceMaxSpeed = _bounceData.RollingBallBounceMaxSpeed;
            finalVelocity = Vector3.ClampMagnitude(finalVelocity, bounceMaxSpeed);

            _characterRigidbody.velocity = finalVelocity;
            _rollingBallMotorFunction.OnBounce(MotorAgent.GameState.SimulationTime, finalVelocity);

            // Only the local player broadcasts the detailed bounce event, filled with this
            // bounce's values.
            if (_character.IsLocalPlayer)
            {
                Events.Broadcaster.Instance.Broadcast(_rollingBallBounceEvent.Init(_collisionData.Impulse, _collisionData.RelativeVelocity, collisionNormalVelocity, newMomentumVelocity, finalVelocity, bounceStrengthFactor, bounceMomentumFactor));
            }

            if (DetailedLogs)
            {
                GDbg.DebugLog($"[{nameof(MotorFunctionRollingBallStateInAir)}][Bounce] Col.impulse = {_collisionData.Impulse}, "
                              + $"Col.relativeVel = {_collisionData.RelativeVelocity}, bounceMult = {bounceStrengthFactor}, momentumMult = {bounceMomentumFactor}, finalVelocity = {finalVelocity}");
            }

            Vector3 contactPoint = _collisionData.ContactPoint;
            // Debug rays kept for DebugRaycastTime seconds: cyan new normal, magenta new momentum,
            // yellow final velocity, green relative velocity.
            PhysicsVisualization.DrawRaycast(contactPoint, newNormalVelocity.normalized, DebugRaycastLength, DebugRaycastTime, Color.cyan, PhysicsVisualization.VisualizationTag.RollingBall);
            PhysicsVisualization.DrawRaycast(contactPoint, newMomentumVelocity.normalized, DebugRaycastLength, DebugRaycastTime, Color.magenta, PhysicsVisualization.VisualizationTag.RollingBall);
            PhysicsVisualization.DrawRaycast(contactPoint, finalVelocity.normalized, DebugRaycastLength, DebugRaycastTime, Color.yellow, PhysicsVisualization.VisualizationTag.RollingBall);
            PhysicsVisualization.DrawRaycast(contactPoint, _collisionData.RelativeVelocity.normalized, DebugRaycastLength, DebugRaycastTime, Color.green, PhysicsVisualization.VisualizationTag.RollingBall);
        }

        private void BounceFeedback()
        {
            _character.Animator.SetTrigger(rollJumpTriggerAnimParam);
            // Read after Begin has or has not run Bounce, so it holds whatever velocity the
            // rigidbody has at that point.
            Vector3 finalVelocity = _characterRigidbody.velocity;
            float bounceMaxSpeed = _bounceData.RollingBallBounceMaxSpeed;

            if (_character.IsLocalPlayer)
            {
                VibrateOnBounce(_bounceData, finalVelocity);
            }

            MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxJumpEvent(false));
            BounceSFX(finalVelocity, bounceMaxSpeed);
        }

        private void BounceSFX(Vector3 finalVelocity, float bounceMaxSpeed)
        {
            // Sound plays at the contact point when one was stored, otherwise at the character.
            Vector3 eventLocation = (_collisionData?.ContactPoint ?? _character.CachedTransform.position);

            // The local player hears a 2D event; others get a 3D event at the location.
            FMOD.Studio.EventInstance? audioEvent = _character.IsLocalPlayer ? AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.PowerupRollingBallBounce2D) :  AudioManager.CreateAudioEvent(AudioManager.EventMasterData.PowerupRollingBallBounce3D, eventLocation);
            if (audioEvent != null)
            {
                // Force parameter is speed over the bounce max speed, e.g. 5 over 10 gives 0.5;
                // release after start lets FMOD free the instance once it finishes.
                audioEvent.Value.setParameterByName(AudioManager.EventMasterData.RollingBallBounceForceParam, finalVelocity.magnitude/bounceMaxSpeed);
                audioEvent.Value.setParameterByName(AudioManager.EventMasterData.SurfaceParam, (float)_character.FXController.CurrentSurfaceAudioMaterialType);
                audioEvent.Value.start();
                audioEvent.Value.release();
            }
        }

        private void VibrateOnBounce(CharacterControllerData.RollingBallData.RollingBallBounceData bounceData, Vector3 velocity)
        {
            // Speed as a fraction of the ball's max speed picks the vibration strength from the
            // curve; e.g. 6 over 12 reads the curve at 0.5.
            float speedProgress = velocity.magnitude / _rollingBallData.RollingBallMaxSpeed;
            float vibrationStrength = bounceData.BounceVibrationCurve.Evaluate(speedProgress);
            FallGuysCharacterControllerInput.RequestVibration(_character, vibrationStrength);
        }

        /// <summary>
        /// Stores the inputs that the next Begin of this state reads and End clears.
        /// </summary>
        public void SetCollisionAndData(CollisionBounceData collision, CharacterControllerData.RollingBallData.RollingBallBounceData bounceData)
        {
            _collisionData = collision;
            _bounceData = bounceData;
        }
    }
}
