using Rennelor.Tools;
using System;
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
	/// <summary>
	/// Idle grab state: picks the next grab state from the target's tag and keeps a slowed turn
	/// speed for a short time after an ordinary grab ends.
	/// </summary>
	public sealed class MotorFunctionGrabStateInactive : MotorSystem.MotorFunctionState
	{
		MotorTaskGrab m_grabTask;
		MotorFunctionGrab m_motorFunctionGrab;

		static readonly int grabActiveStateId = MotorSystem.MotorFunctionState.GetID<MotorFunctionGrabStateGrab>();
		static readonly int grabCrownStateId = MotorSystem.MotorFunctionState.GetID<MotorFunctionGrabStateGrabCrown>();
		bool m_isBlendingOutGrab = false;

		public MotorFunctionGrabStateInactive()
			: base( false, true, false, false , false )
		{
		}

		protected override void Init()
		{
			base.Init();
			m_grabTask = GetTask<MotorTaskGrab>();
		}

		public override void Begin( int prevState )
		{
			base.Begin( prevState );
			//Cache
			m_motorFunctionGrab = GetMotorFunction<MotorFunctionGrab>();

			m_isBlendingOutGrab = false;
			if( MotorAgent.CanProcessTasks )
			{
				if( prevState == grabActiveStateId )
				{
					// A speed of -1 keeps movement speed unchanged and overrides only the turn
					// speed while the grab release blends out.
					MotorFunctionMovement.OverrideSpeeds( this, -1f, MotorAgent.CharacterData.grabReleaseTurnSpeed );
					m_isBlendingOutGrab = true;
				}

			}
		}

		public override void OnManagedUpdate_Local()
		{
			if( m_isBlendingOutGrab && ( TimeActiveLocal > MotorAgent.CharacterData.grabReleaseTurnSpeedBlendDuration ) )
			{
				MotorFunctionMovement.ClearSpeedOverrides( this );
				m_isBlendingOutGrab = false;

			}
		}

		public override int UpdateState()
		{
			// Target search runs only while a grab is requested and allowed, so no per-frame
			// lookup happens otherwise.
			if( m_grabTask.isRequested && m_motorFunctionGrab.CanPerformGrabAction )
			{
				//find a new target for this motor -- might as well do it here, since we're about to do something with it
				if( m_motorFunctionGrab.CheckValidGrabTarget() )
				{
					//determine which type of grab we need to bring up, based on the tag of our current grab target
					if( m_motorFunctionGrab.grabTarget.TargetGameObject.CompareTag( "Crown" ) )
					{
						if( m_motorFunctionGrab.CanGoToState( grabCrownStateId ) )
						{
							Debug.Log( $"[MotorFunctionGrabStateInactive][Crown] {MotorAgent.Character.name} is trying to go to crown grab state" );
							return grabCrownStateId;
						}
						Debug.Log( $"[MotorFunctionGrabStateInactive][Crown] {MotorAgent.Character.name} has a successful target ({m_motorFunctionGrab.grabTarget}), but can't go to crown grab state" );
					}
					else
					{
						if (m_motorFunctionGrab.CanGoToState(grabActiveStateId)) {
							return grabActiveStateId;
						} else {
							Debug.Log( $"[MotorFunctionGrabStateInactive][Grab] {MotorAgent.Character.name} has a successful target ({m_motorFunctionGrab.grabTarget}), but can't go to active grab state" );
						}
					}
					//can't enter a state for the target we found, we're going to fail, so get rid of it
					m_motorFunctionGrab.grabTarget.Clear();
					if ( MotorAgent.IsControlledLocally )
					{
						m_grabTask.LocalPlayerTryToReassignTarget( GrabTarget.None, GrabTarget.Type.Grab, Time.frameCount, false, DetailedLogs ); //force it to fail that we CAN'T grab
					}
				}
			}
			return base.UpdateState();
		}

		public override void End( int nextState )
		{
			base.End( nextState );
			// Clears the override if the state ends before the blend duration has passed, so it
			// never outlives this state.
			if( m_isBlendingOutGrab )
			{
				MotorFunctionMovement.ClearSpeedOverrides( this );
			}
		}
	}

}
