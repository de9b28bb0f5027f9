/*
 * Motor function for idling, with three states: inactive, idle and extended idle. State changes
 * are marked important for snapshots. On a receiver, a snapshot is applied only for the move from
 * Idle to ExtendedIdle, and it carries the number of the extra idle animation that ExtendedIdle
 * plays.
 */
using Rennelor.Tools;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
	public class MotorFunctionIdle : MotorSystem.MotorFunction
	{
		static readonly int idleStateID = MotorSystem.MotorFunctionState.GetID<MotorFunctionIdleStateIdle>();
		static readonly int extendedIdleStateID = MotorSystem.MotorFunctionState.GetID<MotorFunctionIdleStateExtendedIdle>();

		protected override MotorSystem.MotorFunctionState[] OriginalStates => _originalStates;

		/// <summary>
		/// The extra idle animation to play. It comes from the server's roll or from a snapshot,
		/// and ExtendedIdle resets it to -1 on End.
		/// </summary>
		internal int idleAnimationValue { get; set; }

		/// <summary>
		/// State list that the offline subclass replaces in its constructor.
		/// </summary>
		protected MotorSystem.MotorFunctionState[] _originalStates = new MotorSystem.MotorFunctionState[]
		{
			new MotorFunctionIdleStateInactive(),
			new MotorFunctionIdleStateIdle(),
			new MotorFunctionIdleStateExtendedIdle()
		};


		public MotorFunctionIdle()

		{

		}

		protected override void OnPostInit()
		{
			_stateChangeImportance = SnapshotChange.Important;
		}

		/// <summary>
		/// Returns true only when the current state is Idle and the snapshot's state at stateIndex
		/// is ExtendedIdle. Every other change is ignored.
		/// </summary>
		public override bool ShouldApplyStateSnapshot( NetMotorAgentStateSnapshot stateSnapshot, int stateIndex )
		{
			int newID = OrderedStates[stateIndex].ID;
			return IsCurrentState( idleStateID ) && newID == extendedIdleStateID;
		}

		/// <summary>
		/// Stores the snapshot's animation number so that ExtendedIdle plays the animation the
		/// server picked.
		/// </summary>
		protected override void ApplyStateChangeSnapshot( NetMotorAgentStateSnapshot stateSnapshot, int newStateID )
		{
			idleAnimationValue = stateSnapshot.IdleAnimation;
		}
	}
}
