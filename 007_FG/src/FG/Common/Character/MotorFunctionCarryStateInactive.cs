/*
 * Idle carry state that tries to start a carry only when three things hold: the arms layer is far
 * enough into a grab feedback animation, the carry task is requested and the grab function allows
 * a grab. The locally controlled agent chooses a target and writes it into the carry task. Only
 * the game server copies the task's target back into the carry function, validates it and switches
 * to the carry state. The state updates only while the carry state's resources are available.
 */
using Cinemachine;
using UnityEngine;
using FG.Common.Character.MotorSystem;
using static FallGuysCharacterController;

namespace FG.Common.Character
{
    public class MotorFunctionCarryStateInactive : MotorFunctionState
    {
		private const string _ArmsLayerName = "Arms";

        protected static string ArmsLayerName { get { return _ArmsLayerName; } }
		protected int ArmsLayerIndex { get; set; }
		protected MotorTaskCarry _carryTask;
		protected MotorFunctionGrab _grabMotorFunction;

		private const string _RunGragStateName = "FG_Grab_Feedback_Run";
		private const string _IdleGrabStateName = "FG_Grab_Feedback_Idle";

		protected static readonly int _carryActiveStateID = MotorFunctionState.GetID<MotorFunctionCarryStateCarry>();
		private static readonly int _runGrabStateAnimHash = (int)new HashedAnimatorString(_RunGragStateName);
		private static readonly int _idleGrabStateAnimHash = (int)new HashedAnimatorString(_IdleGrabStateName);

		public MotorFunctionCarryStateInactive()
			: base(false,
				   false,
				   false,
				   false,
				   false)
		{
		}

		protected override void Init()
		{
			base.Init();
			_carryTask = GetTask<MotorTaskCarry>();
		}

		public override void Begin(int prevState)
		{
			base.Begin(prevState);
			// A previous state of -1 skips the fade, so the arms layer weight is lowered only when
			// coming back from another state.
			if(prevState != -1)
			{
				MotorAgent.Character.SetDesiredAnimLayerWeight(FallGuysCharacterController.ArmsLayerIndex, 0f, 0.25f);
			}
			OnlyUpdateIfResourcesAvailableFor(_carryActiveStateID);

			_grabMotorFunction = GetOtherMotorFunction<MotorFunctionGrab>();

			ArmsLayerIndex = MotorAgent.Animator.GetLayerIndex(ArmsLayerName);
		}

		bool _canCarry = false;
		/// <summary>
		/// Latches true once the arms layer is more than 30% through either grab feedback state,
		/// and turns false as soon as that layer is in any other state. Example: normalizedTime 0.2
		/// in the idle grab state keeps it false; 0.35 makes it true until the layer leaves both
		/// grab states.
		/// </summary>
		protected bool EnableCarryAbility()
		{
			AnimatorStateInfo currentAnimatorState = MotorAgent.Animator.GetCurrentAnimatorStateInfo(ArmsLayerIndex);
			var stateHash = currentAnimatorState.shortNameHash;
			
			if (_canCarry && (stateHash != _idleGrabStateAnimHash && stateHash != _runGrabStateAnimHash))
			{
				_canCarry = false;
			}

			if (!_canCarry && (stateHash == _idleGrabStateAnimHash || stateHash == _runGrabStateAnimHash))
			{
				if (currentAnimatorState.normalizedTime > 0.3f)
				{
					_canCarry = true;
				}
			}

			return _canCarry;
		}

		public override int UpdateState()
		{
			if (!EnableCarryAbility() || !_carryTask.isRequested || !_grabMotorFunction.CanPerformGrabAction)
			{
				return base.UpdateState();
			}

			MotorFunctionCarry carryFunction = GetMotorFunction<MotorFunctionCarry>();
			
			if (MotorAgent.IsControlledLocally)
			{
				carryFunction.CheckForObjectToCarry(carryFunction.CarryTrigger);
				carryFunction.carryTarget.CopyChangesTo(_carryTask.carryTarget);
			}

			// Agents that are not the server only publish their target in the task and stay
			// inactive.
			if (!MotorAgent.IsGameServer)
				return base.UpdateState();

			// only the game server decides if to accept a requested carry op
			_carryTask.carryTarget.CopyChangesTo(carryFunction.carryTarget);

			if (!carryFunction.IsValidTarget(carryFunction.carryTarget))
				return base.UpdateState();

			return _carryActiveStateID;
		}

		public override void End(int prevState)
		{
			base.End(prevState);

			// Sets the arms layer weight back to full whenever this state ends, undoing the fade
			// from Begin.
			MotorAgent.Character.SetDesiredAnimLayerWeight(FallGuysCharacterController.ArmsLayerIndex, 1f, 0f);
		}
	}
}
