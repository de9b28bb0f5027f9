/*
 * Handles the stagger after an awkward landing. The further the character tilts from vertical on
 * touchdown, the stronger the stagger, and the stagger fades along a curve over the state's active
 * time. Each update derives a horizontal push and a reduced turn speed from the current strength.
 * Fixed updates apply the push, and the state ends once the strength reaches zero.
 */
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
    public sealed class MotorFunctionAirStateLandStagger : MotorFunctionState
    {
        private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[]
        {
            MotorResource.ID.Jostle,
        };
        public override MotorResource.ID[] RequiredResources { get { return StateRequiredResources; } }
        
        private UnityEngine.Vector3 _staggerDirection;
        private float _staggerStrengthForAngle;
        private UnityEngine.Vector3 _staggerForce;
        private float _staggerStrength;

        public MotorFunctionAirStateLandStagger() : base(false, false, true, false, false) { }

        public override void Begin(int prevState)
        {
            base.Begin(prevState);

            _staggerStrengthForAngle = CalculateStaggerStrengthAtLanding();
            // Projecting the up axis onto the horizontal plane gives the direction the character
            // leans. For an upright character this is near zero and Normalize leaves a zero
            // vector, so there is no push.
            _staggerDirection = UnityEngine.Vector3.ProjectOnPlane(MotorAgent.Character.CachedTransform.up, UnityEngine.Vector3.up);
            _staggerDirection.Normalize();
            MotorFunctionMovement.OverrideSpeeds(this, -1f, MotorAgent.CharacterData.normalTurnSpeed);
        }

        public override int UpdateState()
        {
            float inverse01 = MotorAgent.CharacterData.staggerOverTimeCurve.Evaluate(TimeActiveLocal);
            // Multiplies the time curve by the landing-angle strength: a curve value of 0.5 and an
            // angle strength of 0.8 give 0.4.
            _staggerStrength = inverse01 * _staggerStrengthForAngle;
            if (_staggerStrength > 0.0f)
            {
                // A strength of 0.4 keeps 60% of normalTurnSpeed; a strength of 1 or more clamps
                // turning to zero.
                float movementReduction01 = UnityEngine.Mathf.Clamp01(1.0f - _staggerStrength);
                MotorFunctionMovement.UpdateSpeedOverrides(this, -1f, MotorAgent.CharacterData.normalTurnSpeed * movementReduction01);
                _staggerForce = _staggerDirection * _staggerStrength * MotorAgent.CharacterData.staggerForce;
            }
            else
            {
                return InactiveStateID();
            }
            return base.UpdateState();
        }

        public override void OnManagedFixedUpdate_Local()
        {
            if (_staggerStrength > 0.0f)
            {
                // Applied as a velocity change half a unit above the character's position, using
                // the force computed in the last UpdateState.
                MotorAgent.RigidBody.AddForceAtPosition(_staggerForce, MotorAgent.Character.CachedTransform.position + 0.5f * UnityEngine.Vector3.up, UnityEngine.ForceMode.VelocityChange);
            }
        }

        public override void End(int nextState)
        {
            MotorFunctionMovement.ClearSpeedOverrides(this);
            base.End(nextState);
        }

        public float CalculateStaggerStrengthAtLanding()
        {
            // Vector3.Angle returns degrees from 0 to 180, so the curve is keyed by tilt angle.
            // The in-air state also calls this to decide whether to enter stagger.
            float characterUpDot = UnityEngine.Vector3.Angle(MotorAgent.Character.CachedTransform.up, UnityEngine.Vector3.up);
            return MotorAgent.CharacterData.staggerPerAngleCurve.Evaluate(characterUpDot);
        }
    }
}
