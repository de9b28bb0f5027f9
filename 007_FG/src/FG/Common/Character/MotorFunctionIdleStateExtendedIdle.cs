/*
 * Plays one extra idle animation, then returns to Idle once the animation finishes, through the
 * base ExitAfterAnim with NextState. The server rolls which animation to play, and clients use the
 * value that the Idle function received in a snapshot. End stops the playback coroutine, resets
 * the animator integer and any idle audio, and clears the stored value.
 */
using System;
using Rennelor.Tools;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.Character
{
	public class MotorFunctionIdleStateExtendedIdle : MotorSystem.MotorFunctionExitAfterAnim
	{
		static readonly int idleParam = new HashedAnimatorString( "Idles" );
		static readonly int idleStateID = MotorSystem.MotorFunctionState.GetID<MotorFunctionIdleStateIdle>();
		/// <summary>
		/// Number of extra idle animations. The roll uses 1 to this value inclusive.
		/// </summary>
		protected const int ExtraIdleCount = 4;
		const string IdleKey = "Idles";
		const string IdleStateNamePrefix = "FG_IdleExtra_";

		protected MotorFunctionIdle _motorFunctionIdle;
		private Coroutine _currentRoutine;

		static readonly MotorSystem.MotorResource.ID[] StateRequiredResources = new[] {
			MotorSystem.MotorResource.ID.LowerBody,
			MotorSystem.MotorResource.ID.UpperBody,
			MotorSystem.MotorResource.ID.BeingGrabbed,
			MotorSystem.MotorResource.ID.Movement
		};

		protected override int NextState => idleStateID;
		/// <summary>
		/// Set to -1 here. Begin supplies the awaited state name through ChangeWaitForAnimStateName
		/// instead.
		/// </summary>
		protected override int AnimStateHash => -1;

		public override MotorSystem.MotorResource.ID[] RequiredResources => StateRequiredResources;

		public override void Begin( int prevState )
		{
			base.Begin( prevState );

			_motorFunctionIdle = GetMotorFunction<MotorFunctionIdle>();
			CalculateAnimValue();
			
			// Formats the value as two digits, so 3 becomes "FG_IdleExtra_03".
			string idleStateName = $"{IdleStateNamePrefix}{_motorFunctionIdle.idleAnimationValue.ToString( "D2" )}";
			ChangeWaitForAnimStateName( new HashedAnimatorString( idleStateName ) );
			// The coroutine is kept so End can stop it if the state is left early.
			_currentRoutine = AnimationUtils.PlayAnimationWithInt( MotorAgent.Animator, IdleKey, _motorFunctionIdle.idleAnimationValue, _motorFunctionIdle.idleAnimationValue, idleStateName, MotorAgent.Character );
		}

		public override void End( int nextState )
		{
			if( _currentRoutine != null )
			{
				MotorAgent.Character.StopCoroutine( _currentRoutine );
			}
			// Resets the "Idles" integer to 0.
			MotorAgent.Animator.SetInteger( idleParam, 0 );
			if( MotorAgent.Character.AudioAnimationCallbacks != null )
			{
				MotorAgent.Character.AudioAnimationCallbacks.StopCurrentAudioEvent();
			}
			// Cleared after each play. On clients the next value has to arrive in a snapshot.
			_motorFunctionIdle.idleAnimationValue = -1;
			base.End( nextState );
		}

		protected virtual void CalculateAnimValue()
		{
			// Random.Range with integers excludes the maximum, so Range(1, 5) gives 1 to 4.
			// Clients keep the value they already have.
			_motorFunctionIdle.idleAnimationValue = MotorAgent.IsGameServer ? UnityEngine.Random.Range( 1, ExtraIdleCount + 1 ) : _motorFunctionIdle.idleAnimationValue;
		}
	}
}
