/*
 * Runs while a character holds an object. Begin resolves the object from the carry function's
 * target, starts the carry, sets animator parameters and applies speed, turn, mass and rotation
 * overrides taken from the object. UpdateState leaves the state when the carry task is released or
 * the object is gone, moves to the tussled state on the server when the carry function is flagged,
 * and stops carrying a rolling-ball player once that player's rolling mode ends. End works out the
 * drop force from why the carry ended, clears the shared carry target and undoes the overrides.
 * For the local player it also accumulates carried time and distance and broadcasts them as
 * LocalPlayerCarriedEvent.
 */
using UnityEngine;
using FG.Common.Character.MotorSystem;
using SRF;
using static FallGuysCharacterController;

namespace FG.Common.Character
{
    public class MotorFunctionCarryStateCarry : MotorFunctionState
    {
		/// <summary>
		/// Seconds of local time in this state after which a rolling-ball player who is no longer
		/// flagged as being carried ends the carry.
		/// </summary>
		const float MinTimeToExitRollingBallCarry = 0.45f;

		private static readonly int carrySizeInt = (int)new HashedAnimatorString("CarryAnimation");
		private static readonly int carryBool = (int)new HashedAnimatorString("Carry");
		/// <summary>
		/// One shared event instance: each Init call overwrites its fields before the broadcast.
		/// </summary>
		protected static readonly LocalPlayerCarriedEvent     LocalPlayerCarriedEventHandler = new LocalPlayerCarriedEvent();
        protected static readonly int tussledCarryStateId = MotorFunctionState.GetID<MotorFunctionCarryStateTussled>();

		/// <summary>
		/// Requires Dive as well as UpperBody and Tag; the tussled state requires only the latter
		/// two.
		/// </summary>
		private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[]
		{
			MotorResource.ID.UpperBody,
			MotorResource.ID.Tag,
			MotorResource.ID.Dive
		};

        private CarryObject _carryObject;
        public CarryObject CarryObject => _carryObject;

        private FallGuyCarryObject _fallGuyCarryObject;

		public override MotorResource.ID[] RequiredResources => StateRequiredResources;

		protected MotorTaskCarry           _carryTask;
		private   MotorTaskDive            _diveTask;
		private   MotorTaskRagdoll         _ragdollTask;

		/// <summary>
		/// Time and distance are reset to zero after each broadcast, so each event reports only the
		/// span since the previous one.
		/// </summary>
		protected   float                  _carryingTime;
		protected const float                _carryingTimeNotificationThreshold = 1f;
		protected   LiveOps.Challenges.CarryType _carryType = LiveOps.Challenges.CarryType.None;
		protected   float                  _carryDistance;
		         Vector3                   _prevPosition;


		public MotorFunctionCarryStateCarry()
            : base(false, false, false, false, false)
        {
        }

		protected override void Init()
		{
			base.Init();

			_carryTask     = GetTask<MotorTaskCarry>();
			_diveTask      = GetTask<MotorTaskDive>();
			_ragdollTask   = GetTask<MotorTaskRagdoll>();
		}

		public override void Begin(int prevState)
        {
            base.Begin(prevState);

			_carryingTime = 0f;

			MotorFunctionCarry carryFunction = (MotorFunctionCarry)_motorFunction;
            _carryDistance                      = 0f;
			_prevPosition                       = MotorAgent.Character.CachedTransform.position;

			// The target comes from the inactive state or from a snapshot. A null result only logs
			// a warning and the state still begins; the next UpdateState then leaves it because
			// _carryObject is null.
			_carryObject = carryFunction.FindObjectForCarryTarget(carryFunction.carryTarget);
            if (_carryObject != null)
            {
				_carryObject.OnStartCarry(MotorAgent.Character);
				MotorAgent.Character.FXController.PlaySoundOnCharacter(AudioManager.EventMasterData.VO_Effort);
				MotorAgent.Character.StartCarrying(_carryObject);
			
				MotorAgent.Animator.SetBool(carryBool, true);
				// Size is passed as its integer value; End resets this parameter to 0.
				MotorAgent.Animator.SetInteger(carrySizeInt, (int)_carryObject.Size);
            
				_carryType = _carryObject.CarryType;
				if (_carryType == LiveOps.Challenges.CarryType.FallGuyBall)
				{
					// Kept so ShouldQuitToRollingBallEnded can reach the carried player's
					// controller.
					_fallGuyCarryObject = (FallGuyCarryObject)_carryObject;
				}
			}
            else
            {
				Debug.LogWarning("Carry Target Invalid.");
            }

            // Cleared on entry so a Tussled flag left from an earlier carry cannot end this one at
            // once.
            carryFunction.Tussled = false;
			// This reads _carryObject, so it runs only when the object was found above.
			if (_carryObject != null)
			{
				ApplyOverridesFromCarriedObject();
			}
			// Paired with End, which sets both flags back to false.
			GetOtherMotorFunction<MotorFunctionGrab>().IsPerformingGrabAction = true;
			GetOtherMotorFunction<MotorFunctionMovement>().ResetDesiredRotationAtEnd = true;
        }

		public override int UpdateState()
		{
			// Checked first, because later steps read _carryObject and it can become null during
			// the carry.
			if (!_carryTask.isRequested || _carryObject == null)
            {
				return InactiveStateID();
            }

            // Only the local player counts time and distance. With a 1 second threshold and 60
            // updates a second, the broadcast fires around the 60th update and counting starts
            // again from zero.
            if (MotorAgent.IsLocalPlayer)
            {
				RecordDistance();

				if (_carryingTime >= _carryingTimeNotificationThreshold)
				{
					Events.Broadcaster.Instance.Broadcast(LocalPlayerCarriedEventHandler.Init(_carryingTime, _carryType, _carryDistance));
					_carryingTime = 0f;
					_carryDistance = 0f;
				}
			}

			MotorFunctionCarry carryFunction = GetMotorFunction<MotorFunctionCarry>();
			// Only the server turns the Tussled flag into a move to the tussled state.
			if (MotorAgent.IsGameServer && carryFunction.Tussled)
			{
				return tussledCarryStateId;
			}

			if( ShouldQuitToRollingBallEnded() )
			{
				return InactiveStateID();
			}

			return base.UpdateState();
		}

		/// <summary>
		/// The next state decides how the drop is handled: a move to the tussled state counts as a
		/// lost tussle, and a null object is treated as destroyed.
		/// </summary>
		public override void End(int nextState)
        {
            base.End(nextState);

			MotorFunctionCarry carryFunction = GetMotorFunction<MotorFunctionCarry>();
			if (_carryObject != null)
            {
				bool tussled = nextState == tussledCarryStateId;
				HandleCarryObjectDropped(tussled);
			}
			else
			{
				HandleCarryObjectDestroyed();
			}
			
			// On the locally controlled agent the cleared target is copied into the carry task, so
			// the task no longer names the old object.
			carryFunction.carryTarget.Clear();
			carryFunction.Tussled = false;
			if (MotorAgent.IsControlledLocally)
			{
				carryFunction.carryTarget.CopyChangesTo(_carryTask.carryTarget);

				// Broadcasts any time left since the last event, so a carry shorter than the
				// threshold is still reported once.
				if (MotorAgent.IsLocalPlayer && _carryingTime > 0f)
				{
					Events.Broadcaster.Instance.Broadcast(LocalPlayerCarriedEventHandler.Init(_carryingTime, _carryType, _carryDistance));
					_carryingTime = 0f;
					_carryDistance = 0f;
				}
			}

			MotorAgent.Animator.SetInteger(carrySizeInt, 0);
			MotorAgent.Animator.SetBool(carryBool, false);

			_carryType = LiveOps.Challenges.CarryType.None;

			MotorAgent.Character.ResetObjectPlayerColliders();

			// Runs even when the object is null, which still clears the speed overrides.
			ResetOverridesFromCarriedObject();

			GetOtherMotorFunction<MotorFunctionGrab>().IsPerformingGrabAction = false;
			GetOtherMotorFunction<MotorFunctionMovement>().ResetDesiredRotationAtEnd = false;
		}

        // Conditions to stop carrying a rolling ball player. Client side only.
	    private bool ShouldQuitToRollingBallEnded()
	    {
		    // Carries of anything other than a rolling-ball player are never ended here. For one,
		    // the carry ends when rolling mode is over, or when the player is no longer flagged as
		    // carried after more than 0.45 s in this state.
		    if( CarryObject.CarryType != LiveOps.Challenges.CarryType.FallGuyBall )
			    return false;

			FallGuysCharacterController frp = _fallGuyCarryObject.FallGuysCharacterController;

		    // the rolling ball player did end rolling ball mode
		    if( !frp.IsRollingBall || (!frp.RollingBallMotorFunction.IsBeingCarried && TimeActiveLocal > MinTimeToExitRollingBallCarry) )
			    return true;

		    // still fighting against the lag? 
		    if( frp.IsRemoteCharacterOnClient )
				return false;

		    // lag is over, we are bumping into things and the other player is still rolling, but the Rolling Ball Function is inactive: 
		    // stop carrying immediately. The server did end the motor function earlier than us.
		    if( !frp.RollingBallMotorFunction.IsEnabled )
				return true;

		    return false;
	    }

		/// <summary>
		/// Example: with carryMaxSpeed 8 and a velocity multiplier of 0.5, speed becomes 4; without
		/// the override flag it stays 8. Each override is registered with this state as owner, and
		/// ResetOverridesFromCarriedObject removes it by that owner.
		/// </summary>
		private void ApplyOverridesFromCarriedObject()
		{
			float speed = MotorAgent.CharacterData.carryMaxSpeed;
			if (_carryObject.ShouldOverrideVelocity)
			{
				speed *= _carryObject.PlayerVelocityMultiplier;
			}

			float turnSpeed = MotorAgent.CharacterData.normalTurnSpeed;
			if (_carryObject.ShouldOverrideTurnSpeed)
			{
				turnSpeed *= _carryObject.PlayerTurnSpeedMultiplier;
			}

			MotorFunctionMovement.OverrideSpeeds(this, speed, turnSpeed);

			if (_carryObject.ShouldChangePlayerMass)
			{
				// The added mass equals the carried object's rigidbody mass.
				MotorAgent.Character.AddMassToPlayer(this, _carryObject.Rigidbody.mass);
			}

			if (_carryObject.EnableMaxRotationAngle)
			{
				MotorFunctionMovement.OverrideMaxRotationAngle(this, _carryObject.PlayerMaxRotationAngle);
			}
		}

		/// <summary>
		/// Mass and rotation overrides are removed only while the object is known, because their
		/// flags are read from it; speed overrides are always cleared.
		/// </summary>
		private void ResetOverridesFromCarriedObject()
		{
			if (_carryObject != null)
			{
				if (_carryObject.ShouldChangePlayerMass)
				{
					MotorAgent.Character.RemoveMassOverrideFromPlayer(this);
				}

				if (_carryObject.EnableMaxRotationAngle)
				{
					MotorFunctionMovement.ClearMaxRotationAngleOverride(this);
				}
			}

			MotorFunctionMovement.ClearSpeedOverrides(this);
		}

		/// <summary>
		/// Picks the drop force from why the carry ended, tested in this order: lost tussle,
		/// ragdoll, dive, then a normal forward drop. Only the dive branch can delay the release,
		/// and it returns early; every other branch releases at once and notifies.
		/// </summary>
		private void HandleCarryObjectDropped(bool lostInTussle)
		{
			FallGuysCharacterController fgcc = MotorAgent.Character;
			Vector3 dropForce;
			float dropInfluence = MotorAgent.CharacterData.carryDropPlayerForceInfluence;
			if (lostInTussle)
			{
				float tussleReleaseForce = MotorAgent.CharacterData.carryTussleReleaseForce;
				// The force is the up vector plus a random horizontal direction scaled by the sine
				// of carryTussleRandomAngleOffset. Example: 30 degrees adds a horizontal part of
				// length 0.5 to the unit up vector, and the sum is then multiplied by
				// carryTussleReleaseForce.
				float randomAngleDelta = Random.Range(0f, Mathf.PI * 2.0f);
				Vector3 direction = new Vector3(Mathf.Cos(randomAngleDelta), 0.0f, Mathf.Sin(randomAngleDelta));

				dropForce = MotorAgent.Character.CachedTransform.up;
				dropForce += direction * Mathf.Sin(MotorAgent.CharacterData.carryTussleRandomAngleOffset * Mathf.Deg2Rad);
				dropForce *= tussleReleaseForce;
			}
			else if (HasEndedByMotorFunction(_ragdollTask, MotorAgent.Character.RagdollMotorFunction))
			{
				dropForce = MotorAgent.Character.CachedTransform.up * MotorAgent.CharacterData.carryRagdollDropForce;
				// A ragdoll drop pushes straight up and halves the player force influence.
				dropInfluence *= 0.5f;
			}
			else if (HasEndedByMotorFunction(_diveTask, MotorAgent.Character.DiveMotorFunction))
			{
				dropForce = MotorAgent.Character.CachedTransform.forward;
				Vector3 velocity = MotorAgent.RigidBody.velocity;
				// The forward vector's y is replaced: a vertical speed above
				// DiveJumpVelocityYThreshold in either direction picks
				// DiveDropUpwardsMotionYAxisMin, and any other speed picks the Max value.
				dropForce.y = Mathf.Abs(velocity.y) > _carryObject.DiveJumpVelocityYThreshold ? _carryObject.DiveDropUpwardsMotionYAxisMin : _carryObject.DiveDropUpwardsMotionYAxisMax;
				dropForce *= MotorAgent.CharacterData.carryDiveDropForce;
				// A squared speed above 0.1, which is a speed above about 0.32, counts as moving;
				// the chosen multiplier is applied per axis.
				Vector3 additionalMultiplier = velocity.sqrMagnitude > 0.1f ? _carryObject.AdditionalDiveDropMultiplierInMoveState : _carryObject.AdditionalDiveDropMultiplierInStillState;
				dropForce = Vector3.Scale(dropForce, additionalMultiplier);

				// With no delay the object is released now. Otherwise it is released after
				// DiveTimeTillDiveDrop seconds, and the drop notification runs from that callback,
				// always marked as not lost in a tussle.
				if (_carryObject.DiveTimeTillDiveDrop.ApproxZero())
				{
					_carryObject.StopCarryImmediately(MotorAgent.Character, dropForce, lostInTussle, dropInfluence);
					NotifyCarryDrop(lostInTussle);
				}
				else
				{
					_carryObject.StopCarryAfterSeconds(MotorAgent.Character, dropForce, lostInTussle, dropInfluence, _carryObject.DiveTimeTillDiveDrop, () => NotifyCarryDrop(false));
				}
				return;
			}
			else
			{
				dropForce = MotorAgent.Character.CachedTransform.forward * MotorAgent.CharacterData.carryNormalDropForce;
			}
			_carryObject.StopCarryImmediately(MotorAgent.Character, dropForce, lostInTussle, dropInfluence);
			NotifyCarryDrop(lostInTussle);
		}

		/// <summary>
		/// Ends the carry on the character with reason Dropped and raises the drop VFX event at the
		/// object's current position.
		/// </summary>
		private void NotifyCarryDrop(bool lostInTussle = false)
		{
			MotorAgent.Character.StopCarrying(_carryObject, FallGuysCharacterController.StopCarryingReason.Dropped);
			MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxDropCarryObjectEvent(_carryObject.transform.position, StopCarryingReason.Dropped, lostInTussle));
		}

		/// <summary>
		/// _carryObject is null here, so the VFX event gets Vector3.zero in place of a position.
		/// </summary>
		private void HandleCarryObjectDestroyed()
		{
			MotorAgent.Character.StopCarrying(_carryObject, FallGuysCharacterController.StopCarryingReason.Destroyed);
			MotorAgent.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxDropCarryObjectEvent(Vector3.zero, StopCarryingReason.Destroyed, false));
		}

		/// <summary>
		/// Adds the straight-line step since the previous call. Begin seeds _prevPosition, so the
		/// first step is measured from where the carry started.
		/// </summary>
		private void RecordDistance()
		{
			Vector3 currentPosition = MotorAgent.Character.CachedTransform.position;
			float deltaDistance = Vector3.Distance(currentPosition, _prevPosition);
			_prevPosition = currentPosition;

			_carryingTime += Time.deltaTime;
			_carryDistance += deltaDistance;
		}

		/// <summary>
		/// The local player and the server test whether the other function's task is requested.
		/// Other agents test whether that function is active or is recorded in
		/// _motorFunctionStealer.
		/// </summary>
		private bool HasEndedByMotorFunction(MotorTask motorTask, MotorFunction motorFunction)
		{
			FallGuysCharacterController fgcc = MotorAgent.Character;
			if (fgcc.IsLocalPlayer || MotorAgent.GameState.IsGameServer)
			{
				return motorTask.isRequested;
			}

			return motorFunction.IsActive || _motorFunctionStealer == motorFunction.Index;
		}
    }

    /// <summary>
    /// Carries seconds, carry type and distance accumulated since the previous report; the instance
    /// is reused, so a listener that keeps a reference will see later values.
    /// </summary>
    public sealed class LocalPlayerCarriedEvent : Events.IEvent
	{
		public float                     seconds;
		public LiveOps.Challenges.CarryType carryType;
		public float                     distance;

		public LocalPlayerCarriedEvent Init(float time, LiveOps.Challenges.CarryType ct, float distanceKM)
		{
			seconds = time;
			carryType = ct;
			distance = distanceKM;
			return this;
		}
	}
}
