/*
 * Offline versions of the grab function and its two active states. The function swaps in offline
 * state classes, keeps the online function's ID and ignores every network snapshot. The offline
 * states never quit for lack of server confirmation, and the normal grab never changes positional
 * authority.
 */
using Rennelor.Tools;
using MIVAREX.Utility;

namespace FG.Common.Character
{
	public sealed class OfflineMotorFunctionGrab : MotorFunctionGrab
	{
		/// <summary>
		/// Starts with an OfflineGrabTarget rather than the base target type.
		/// </summary>
		public override GrabTarget grabTarget { get; protected set; } = new OfflineGrabTarget();

		public OfflineMotorFunctionGrab()
		{
			_originalStates = new MotorSystem.MotorFunctionState[]
			{
				new MotorFunctionGrabStateInactive(),
				new OfflineMotorFunctionGrabStateGrab(),
				new OfflineMotorFunctionGrabStateGrabCrown()
			};
		}

		protected override void OnPostInit()
		{
			base.OnPostInit();
			// Takes the online grab function's ID rather than one based on this subclass.
			ID = GetID<MotorFunctionGrab>();
		}

		protected override GrabTarget GetNewGrabTargetInstance()
		{
			return new OfflineGrabTarget();
		}

		/// <summary>
		/// Offline play has no server state, so snapshots are never applied.
		/// </summary>
		public override bool ShouldApplyStateSnapshot( NetMotorAgentStateSnapshot stateSnapshot, int stateIndex )
		{
			return false;
		}

		protected override void ApplyStateChangeSnapshot( NetMotorAgentStateSnapshot stateSnapshot, int newStateID )
		{

		}
	}

	public sealed class OfflineMotorFunctionGrabStateGrab : MotorFunctionGrabStateGrab
	{
		public OfflineMotorFunctionGrabStateGrab()
		{
			// Sets _cachedId from the hash of the online state type, so this state's ID is based
			// on MotorFunctionGrabStateGrab.
			_cachedId = typeof( MotorFunctionGrabStateGrab ).GetHashCode();
		}

		protected override bool ShouldQuitDueToUnconfirmedGrab()
		{
			return false;
		}

		/// <summary>
		/// Keeps positional authority and skips the server push-speed bookkeeping in UpdateState.
		/// </summary>
		protected override bool ShouldChangePositionalAuthority()
		{
			return false;
		}
	}

	public sealed class OfflineMotorFunctionGrabStateGrabCrown : MotorFunctionGrabStateGrabCrown
	{
		public OfflineMotorFunctionGrabStateGrabCrown()
		{
			// The ID is based on the online crown state type, the same way as the offline normal
			// grab.
			_cachedId = typeof( MotorFunctionGrabStateGrabCrown ).GetHashCode();
		}

		protected override bool ShouldQuitDueToUnconfirmedGrab()
		{
			return false;
		}
	}
}
