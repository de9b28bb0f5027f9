/*
 * Idle dive state that moves to the dive state when a dive is requested. The character must not be
 * mid-grab unless it is carrying something. The surface normal must allow jumping and diving, or
 * the last surface must carry a LaunchRamp. The grab function is fetched on every Begin and
 * asserted present, because UpdateState dereferences it.
 */
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using Levels;

namespace FG.Common.Character
{
	public sealed class MotorFunctionDiveStateInactive : MotorFunctionState
	{
		private static readonly int diveStateId = MotorFunctionState.GetID<MotorFunctionDiveStateDive>();
		private MotorFunctionGrab _grabMotorFunction;
		private MotorTaskDive _diveTask;
		protected override void Init()
		{
			base.Init();
			_diveTask = GetTask<MotorTaskDive>();
		}
		
		public override void Begin(int prevState)
		{
			base.Begin(prevState);
			_grabMotorFunction = GetOtherMotorFunction<MotorFunctionGrab>();
			GDbg.assert(_grabMotorFunction != null, "Could not retreive grab motor function");
		}

		public override int UpdateState()
		{
			// Grabbing blocks a dive only when nothing is carried; the LaunchRamp check lets dives
			// start on surfaces whose normal would otherwise forbid it.
			if (_diveTask.isRequested &&
				!(_grabMotorFunction.IsPerformingGrabAction && !MotorAgent.Character.IsCarrying) &&
				(MotorAgent.Character.DoesSurfaceNormalAllowJumpAndDive() ||
				 MotorAgent.Character.LastSurfaceCollider.GetComponent<LaunchRamp>() != null))        //This takes care of diving on some special places that does not account for the surface modifiers
			{
				return diveStateId;
			}

			return base.UpdateState();
		}

		public MotorFunctionDiveStateInactive()
			: base(false, false, false, false, false)
		{
		}
	}
}
