/*
 * Offline idle function: it swaps in offline idle and extended idle states, reports the online
 * idle function's ID and ignores every state snapshot.
 */
namespace FG.Common.Character
{
	public sealed class OfflineMotorFunctionIdle : MotorFunctionIdle
	{
		public OfflineMotorFunctionIdle()
		{
			// The inactive state is reused unchanged, and only the idle and extended idle states
			// are offline subclasses.
			_originalStates = new MotorSystem.MotorFunctionState[]
			{
				new MotorFunctionIdleStateInactive(),
				new OfflineMotorFunctionIdleStateIdle(),
				new OfflineMotorFunctionIdleStateExtendedIdle()
			};
		}

		protected override void OnPostInit()
		{
			base.OnPostInit();
			// Takes the online idle function's ID.
			ID = GetID<MotorFunctionIdle>();
		}

		/// <summary>
		/// No snapshot is ever applied, so idleAnimationValue is never set from the network.
		/// </summary>
		public override bool ShouldApplyStateSnapshot( NetMotorAgentStateSnapshot stateSnapshot, int stateIndex )
		{
			return false;
		}

		protected override void ApplyStateChangeSnapshot( NetMotorAgentStateSnapshot stateSnapshot, int newStateID )
		{

		}
	}
}
