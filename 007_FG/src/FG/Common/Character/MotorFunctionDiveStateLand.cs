/*
 * Plays the landing after a dive and exits once the FG_Hit animation state completes. After
 * diveStartGetUpAfterTime it requests a ragdoll get-up if the character has slowed below the speed
 * threshold. Above that threshold, if the data enables it, it requests an unpinned ragdoll on the
 * locally controlled copy. On the server, a client request to slide sends the state back to slide
 * so both sides agree. End restores the lowered centre of mass that the dive left in place.
 */
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;

namespace FG.Common.Character
{
	public sealed class MotorFunctionDiveStateLand : MotorFunctionExitAfterAnim
	{
		private static readonly int landAnimParam = (int)new HashedAnimatorString("Land");
		private static readonly int hitAnimState = (int)new HashedAnimatorString("FG_Hit");
		private MotorTaskRagdoll _ragdollTask;
		private MotorTaskDive _diveTask;
		private static readonly int diveSlideStateId = MotorFunctionState.GetID<MotorFunctionDiveStateSlide>();

		private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[] {
			MotorResource.ID.LowerBody,
			MotorResource.ID.Movement,
			MotorResource.ID.Jostle,
			MotorResource.ID.Dive };

		protected override int AnimStateHash
		{
			get
			{
				return hitAnimState;
			}
		}

		public override MotorResource.ID[] RequiredResources
		{
			get
			{
				return StateRequiredResources;
			}
		}

		protected override void Init()
		{
			base.Init();
			_ragdollTask = GetTask<MotorTaskRagdoll>();
			_diveTask = GetTask<MotorTaskDive>();
		}

		public override void Begin(int prevState)
		{
			base.Begin(prevState);
			MotorAgent.Character.FXController.PlaySurfaceSound(AudioManager.EventMasterData.Impact);
			MotorAgent.Animator.SetBool(landAnimParam, true);
		}

		public override void End(int nextState)
		{
			base.End(nextState);
			MotorAgent.Animator.SetBool(landAnimParam, false);
			MotorAgent.RagdollController.CustomCenterOfMassY = 0f;
		}

		public override int UpdateState()
		{
			if (TimeActiveLocal >= MotorAgent.CharacterData.diveStartGetUpAfterTime)
			{
				// Squared comparison avoids a square root. Example: a threshold of 2 gives 4, and
				// a velocity of (1, 0, 1.5) has a squared magnitude of 3.25, so the character gets
				// up.
				float thresholdSqr = MotorAgent.CharacterData.diveGetUpSpeedThreshold * MotorAgent.CharacterData.diveGetUpSpeedThreshold;
				if (MotorAgent.RigidBody.velocity.sqrMagnitude < thresholdSqr)
				{
					_ragdollTask.isRequested = true;
					_ragdollTask.DesiredState = MotorTaskRagdoll.State.GetUp;
					if (DetailedLogs)
					{
						GDbg.DebugLog($"[{GetType().Name}]: {MotorAgent.Character.name} request ragdoll task with state MotorTaskRagdoll.State.GetUp");
					}
				}
				else if (MotorAgent.CharacterData.diveGetUpRagdollIfAboveSpeedThreshold && MotorAgent.IsControlledLocally)
				{
					_ragdollTask.isRequested = true;
					_ragdollTask.DesiredState = MotorTaskRagdoll.State.Unpinned;
					if (DetailedLogs)
					{
						GDbg.DebugLog($"[{GetType().Name}]: {MotorAgent.Character.name} request ragdoll task with state MotorTaskRagdoll.State.Unpinned");
					}
				}
			}

			// Runs every frame regardless of the timer above, so a pending slide request overrides
			// any ragdoll request made this frame.
			if (MotorAgent.IsGameServer && _diveTask.isRequested && _diveTask.ShouldSlide)
			{
				if (DetailedLogs)
				{
					GDbg.DebugLog($"[{GetType().Name}]: {MotorAgent.Character.name} is landing in the server, while the client is sliding, go back to slide state.");
				}

				return diveSlideStateId;
			}
			
			return base.UpdateState();
		}

		public MotorFunctionDiveStateLand()
			: base(false, false, false, false, false)
		{
		}
	}
}
