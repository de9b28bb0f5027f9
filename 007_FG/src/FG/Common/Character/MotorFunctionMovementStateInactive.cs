/*
 * The idle movement state, which picks the next state. It moves to the move state whenever the
 * move task asks for movement. It goes to the unintentional state when horizontal speed rises
 * above a threshold and the time set in DisableUintentionalMoveThresholdTillTime has passed.
 */
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
	public sealed class MotorFunctionMovementStateInactive : MotorSystem.MotorFunctionState
	{
		private static readonly int moveActiveStateID = MotorSystem.MotorFunctionState.GetID<MotorFunctionMovementStateMove>();
		private static readonly int moveUnintentionalStateID = MotorSystem.MotorFunctionState.GetID<MotorFunctionMovementStateUnintentional>();

		private MotorTaskMove m_moveTask;
		private MotorFunctionMovement m_moveMotorFunction;
		private float _speedThreshold = 0f;

		public MotorFunctionMovementStateInactive() : base(
			isServerOnlyUpdateState:		false, 
			supportManagedUpdateLocal:			false, 
			supportManagedFixedUpdateLocal:			true, 
			supportManagedUpdateRemote:				false, 
			supportServerStateChangedCallback:		false)
		{}

		protected override void Init()
		{
			base.Init();
			m_moveTask = GetTask<MotorTaskMove>();
			m_moveMotorFunction = GetMotorFunction<MotorFunctionMovement>();
		}

		public override void Begin(int prevState)
		{
			base.Begin(prevState);

			if (prevState == moveActiveStateID)
			{
				// Coming from the move state, the speed left over from running becomes the
				// threshold, so coasting after releasing input does not count as being pushed.
				_speedThreshold = Mathf.Max(m_moveMotorFunction.MinUnintentionalMoveThreshold, MotorAgent.Character.XZVelocityMagnitude);
			}
			else
			{
				_speedThreshold = m_moveMotorFunction.MinUnintentionalMoveThreshold;
			}
		}

		public override int UpdateState()
		{
			if (m_moveTask.ShouldMove)
				return moveActiveStateID;
			
			float currentSpeed = MotorAgent.Character.XZVelocityMagnitude;
			if (currentSpeed > _speedThreshold)
			{
				if (m_moveMotorFunction.DisableUintentionalMoveThresholdTillTime < MotorAgent.GameState.SimulationTime)
					return moveUnintentionalStateID;
			}

			// The threshold follows the current speed each tick, never dropping below the minimum,
			// so only a rise triggers. With a minimum of 2 and 3 last tick, a speed of 3.5
			// triggers the change while 2.5 lowers the threshold to 2.5.
			_speedThreshold = Mathf.Max(currentSpeed, m_moveMotorFunction.MinUnintentionalMoveThreshold);

			return base.UpdateState();
		}
	}
}
