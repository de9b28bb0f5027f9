using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
	/// <summary>
	/// Release state: leaves the bar, launches a locally controlled character, and stays for at
	/// least minimumBreakTime before going inactive.
	/// </summary>
	public sealed class MotorFunctionSwingStateBreak : MotorFunctionState
	{
		private static readonly MotorResource.ID[] StateRequiredResources = new[]
			{
				MotorResource.ID.LowerBody,   
				MotorResource.ID.UpperBody,   
				MotorResource.ID.Movement,   
				MotorResource.ID.Jostle,    
				MotorResource.ID.BeingGrabbed,
				MotorResource.ID.Tag,         
				MotorResource.ID.Space,     
			};

		private static readonly int hangBool = new HashedAnimatorString("Hang");
		private static readonly int trapezeBool = new HashedAnimatorString("Trapeze");

		private bool _readyToEnd = false;
		
		private const float minimumBreakTime = 0.20f;

		public override MotorResource.ID[] RequiredResources => StateRequiredResources;

		public MotorFunctionSwingStateBreak() : base(false, false, false, false, false) {}
		
		public override void Begin(int prevState)
		{
			base.Begin(prevState);
			
			_readyToEnd = false;
			
			if (MotorAgent.IsLocalPlayer)
			{
				MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxMantleGrabBreakEvent());
				FallGuysCharacterControllerInput.RequestVibration(MotorAgent.Character, MotorAgent.CharacterData.swingAutoDropVibration);
			}
			
			MotorFunctionSwing motorFunction = this.GetMotorFunction<MotorFunctionSwing>();
			// ExitSwing clears grabTarget, but the trapeze reference survives until End, which
			// CalculateReleaseForce depends on.
			motorFunction.ExitSwing();

			MotorAgent.Animator.SetBool(hangBool, false);
			MotorAgent.Animator.SetBool(trapezeBool, false);
			
			if(MotorAgent.IsControlledLocally)
			{
				// Now, let's add some cool force on to the jumping player!
				Vector3 jumpingForce = CalculateReleaseForce(motorFunction);

				// Here the user is in full control, so let add a force change to their movement!
				MotorAgent.RigidBody.AddForceMT(jumpingForce, ForceMode.VelocityChange);
			}

			_readyToEnd = true;
		}

		/// <summary>
		/// CurrentSwingPhase is mapped from -1..1 to 0..1 and mirrored when swinging forward, so
		/// the curve input depends on the swing direction. For example, a phase of 0.6 gives 0.8,
		/// or 0.2 when not on the backswing.
		/// </summary>
		private Vector3 CalculateReleaseForce(MotorFunctionSwing motorFunction)
		{
			COMMON_Trapeze trapeze = motorFunction.Trapeze;
			Transform trapezeTransform = trapeze.transform;
			var newPendulum = trapeze.GetComponent<Levels.Obstacles.COMMON_NewPendulum>();
			float phaseForward = newPendulum.CurrentSwingPhase / 2f + 0.5f;

			// The swing direciton *if it was going forward*
			Vector3 forwardDir = trapeze.SwingForwardDirection;

			// If the player is falling backwards, move it to the backswing, but swinging forward.
			// The forward dir is also nowinverted.
			if (trapeze.IsOnBackswing)
			{
				// Flip it so its that the object swings towards the back
				forwardDir *= -1.0f;
			}
			else
			{
				phaseForward = 1f - phaseForward;
			}

			// Transform the forward direction into the trapeze's local space
			Vector3 localForwardDir = trapezeTransform.InverseTransformDirection(forwardDir);

			// As we make this is the trapeze's local space, we can check the signs of the Z
			Vector3 velocityDir = trapezeTransform.InverseTransformDirection(MotorAgent.Character.CachedTransform.forward);

			// If the swinging direction is oposite of the player's velocity, dont flip back into yourself!
			if (localForwardDir.z * velocityDir.z < 0)
			{
				localForwardDir.z *= MotorAgent.CharacterData.swingBreakForceBackMultiplier;

				// Make the drop direction world space once again
				forwardDir = trapezeTransform.TransformDirection(localForwardDir);
			}

			float forwardForce = MotorAgent.CharacterData.swingBreakForceCurve.Evaluate(phaseForward) * MotorAgent.CharacterData.swingBreakForce;

			// Get the upward force as normal
			float upwardsForce = MotorAgent.CharacterData.swingUpwardsForceOnBreak;
			Vector3 jumpingForce = forwardDir * forwardForce + Vector3.up * upwardsForce;

			// Only the vertical part is clamped; the horizontal launch stays as the curve gives
			// it.
			jumpingForce.y = Mathf.Clamp(jumpingForce.y, MotorAgent.CharacterData.swingMinYBreakForce, MotorAgent.CharacterData.swingMaxYBreakForce);

			return jumpingForce;
		}

		public override int UpdateState()
		{
			if (_readyToEnd && TimeActiveLocal >= minimumBreakTime)
			{
				return InactiveStateID();
			}
			
			return base.UpdateState();
		}

		public override void End(int nextState)
		{
			base.End(nextState);
			this.GetMotorFunction<MotorFunctionSwing>().ClearCacheAndEnableCollisions();
		}
	}
} // namespace FG.Common.Character
