/*
 * Plays an emote animation and hands control back to the inactive emote state once the animation
 * finishes. Begin settles which slot to play and clamps it to 0..3. PlayEmote then sets the
 * animator parameters and starts the animation coroutine. Begin also loosens the
 * unintentional-movement threshold. End stops the coroutine, zeroes the animator parameters and
 * puts the ragdoll blend and the movement threshold back, undoing what Begin and PlayEmote set.
 * The slot index lives on MotorFunctionEmote, so both states and snapshots see the same value.
 */
using FG.Common.Character.MotorSystem;
using BrisaRa;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace FG.Common.Character
{
	public sealed class MotorFunctionEmoteStateEmote : MotorFunctionExitAfterAnim
	{
		private static readonly int inactiveEmoteStateID = MotorFunctionState.GetID<MotorFunctionEmoteStateInactive>();
		private static readonly int animStateHash = (int)new HashedAnimatorString("FG_Emotes");
		private const float UnintentionalMovementDisableDuration = 0.4f;

		/// <summary>
		/// A single event instance is reused for every local emote broadcast instead of being
		/// allocated per emote.
		/// </summary>
		private static readonly OnLocalPlayerEmote localPlayerEmoteEventInstance = new OnLocalPlayerEmote();

		private Coroutine _currentRoutine = null;

		protected override int AnimStateHash { get { return animStateHash; } }
		protected override int NextState { get { return inactiveEmoteStateID; } }

		private MotorTaskEmote _emoteTask;

		private static readonly string[] _emoteStateNames = new string[] { "FG_Emote_1", "FG_Emote_2", "FG_Emote_3", "FG_Emote_4" };
		private static readonly HashedAnimatorString[] _emoteHashedAnimStrings = new HashedAnimatorString[]
		{
			new HashedAnimatorString(_emoteStateNames[0]),
			new HashedAnimatorString(_emoteStateNames[1]),
			new HashedAnimatorString(_emoteStateNames[2]),
			new HashedAnimatorString(_emoteStateNames[3]),
		};

		/// <summary>
		/// These six resources are held while emoting. The inactive state checks that they are
		/// available through OnlyUpdateIfResourcesAvailableFor before it can move here.
		/// </summary>
		private static readonly MotorResource.ID[] StateRequiredResources = new MotorResource.ID[]
		{
			MotorResource.ID.LowerBody,
			MotorResource.ID.BeingGrabbed,
			MotorResource.ID.UpperBody,
			MotorResource.ID.Movement,
			MotorResource.ID.Dive,
			MotorResource.ID.Space //because it does a crouch pose
		};

		public override MotorResource.ID[] RequiredResources { get { return StateRequiredResources; } }

		protected override void Init()
		{
			base.Init();
			
			_emoteTask = GetTask<MotorTaskEmote>();
		}

		public override void Begin(int prevState)
		{
			base.Begin(prevState);

			MotorFunctionEmote emoteFunction = GetMotorFunction<MotorFunctionEmote>();

			// Where tasks are processed, the slot comes from the emote task and the task is queued
			// for clearing. Elsewhere the slot keeps the value written by
			// ApplyStateChangeSnapshot.
			if (MotorAgent.CanProcessTasks)
			{
				emoteFunction.emoteVariation = _emoteTask.emoteVariation;
				MotorAgent.QueueClearMotorTaskRequest(_emoteTask);
			}
			if (MotorAgent.IsControlledLocally)
			{
				Events.Broadcaster.Instance.Broadcast(localPlayerEmoteEventInstance);
			}

			// Clamps the slot into 0..3 to match the four animator strings, which keeps the array
			// lookups in PlayEmote in range. For example, -1 becomes 0 and 7 becomes 3.
			emoteFunction.emoteVariation = Mathf.Min(emoteFunction.emoteVariation, _emoteHashedAnimStrings.Length - 1);
			emoteFunction.emoteVariation = Mathf.Max(emoteFunction.emoteVariation, 0);
			PlayEmote(emoteFunction.emoteVariation, emoteFunction.GetEmoteOption());

			MotorFunctionMovement moveFunction = GetOtherMotorFunction<MotorFunctionMovement>();
			moveFunction.MinUnintentionalMoveThreshold = MotorAgent.CharacterData.unintentionalMoveSpeedThresholdDuringEmote;
			// The movement function gets a deadline 0.4 seconds of simulation time ahead. The
			// threshold set on the previous line is restored in End.
			moveFunction.DisableUintentionalMoveThresholdTillTime = MotorAgent.GameState.SimulationTime + UnintentionalMovementDisableDuration;
		}

		private void PlayEmote(int emoteIndex, EmotesOption emoteOption)
		{
			int animStateIndex = emoteIndex + 1; // Anim Index is 1 based index but Enum starts at 0
			MotorAgent.Animator.SetInteger(EmoteAnimationHelperExtensions.EmotesIndexParam, emoteOption.AnimatorStateId);
			// The exit-after-anim base waits on the per-slot state. For example, index 2 waits on
			// FG_Emote_3, and PlayAnimationWithInt receives 3 together with that name.
			ChangeWaitForAnimStateName((int)_emoteHashedAnimStrings[emoteIndex]);
			_currentRoutine = MotorAgent.Animator.PlayAnimationWithInt(
				"Emotes", 
				animStateIndex,
				animStateIndex,
				_emoteStateNames[emoteIndex],
				coroutineHelper: MotorAgent.Character);

			//This is to get rid of emote states that got stuck in the air when we go back from a ragdoll to normal state, we want these to reset by locking emotes during ragdoll
			//We don't want to trigger animation events back from the animator from the event system if we have already gone into ragdoll state, that breaks things.
			MotorAgent.RagdollController.RagdollBlend = 0;
		}

		public override void End(int nextState)
		{
			// Stops the coroutine started by PlayEmote in case the state ends before the animation
			// completes.
			if (_currentRoutine != null)
			{
				MotorAgent.Character.StopCoroutine(_currentRoutine);
			}

			// Both animator integers are reset to 0 and the ragdoll blend goes back to 1,
			// reversing what PlayEmote set.
			MotorAgent.Animator.SetInteger(EmoteAnimationHelperExtensions.EmotesParam, 0);
			MotorAgent.Animator.SetInteger(EmoteAnimationHelperExtensions.EmotesIndexParam, 0);
			MotorAgent.RagdollController.RagdollBlend = 1;

			// The slot is only reset to -1 where tasks are processed, mirroring Begin, which only
			// reads the task there.
			if (MotorAgent.CanProcessTasks)
			{
				var emoteFunction = GetMotorFunction<MotorFunctionEmote>();
				emoteFunction.emoteVariation = -1;
			}
			
			MotorFunctionMovement moveFunction = GetOtherMotorFunction<MotorFunctionMovement>();
			moveFunction.MinUnintentionalMoveThreshold = MotorAgent.CharacterData.unintentionalMoveSpeedThreshold;

			base.End(nextState);
		}
	}
}
