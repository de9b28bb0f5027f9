/*
 * Inactive idle state that always returns Idle as its next state; Begin registers Idle's ID with
 * OnlyUpdateIfResourcesAvailableFor.
 */
using MIVAREX.Utility;

namespace FG.Common.Character
{
    public class MotorFunctionIdleStateInactive : MotorSystem.MotorFunctionState
	{
		static readonly int idleStateID = MotorSystem.MotorFunctionState.GetID<MotorFunctionIdleStateIdle>();

		public override void Begin( int prevState )
		{
			base.Begin( prevState );
			OnlyUpdateIfResourcesAvailableFor( idleStateID );
		}

		public override int UpdateState()
		{
			return idleStateID;
		}
	}
}
