/*
 * Plain idle state. It turns the character level with the ground and, on the server only, moves to
 * ExtendedIdle after a random 3 to 7 second delay. Clients do not leave this state on a timer and
 * rely on the server's state change.
 */
using System;
using Rennelor.Tools;
using UnityEngine;

namespace FG.Common.Character
{
    public class MotorFunctionIdleStateIdle : MotorSystem.MotorFunctionState
	{
		protected static readonly int extendedIdleStateId = MotorSystem.MotorFunctionState.GetID<MotorFunctionIdleStateExtendedIdle>();
		protected const float ExtendedMinIdleDelay = 3f;
		protected const float ExtendedMaxIdleDelay = 7f;

		static readonly MotorSystem.MotorResource.ID[] StateRequiredResources = new[] {
		MotorSystem.MotorResource.ID.LowerBody,
		MotorSystem.MotorResource.ID.UpperBody,
		MotorSystem.MotorResource.ID.Movement
	};

		/// <summary>
		/// Set only on the server, in Begin.
		/// </summary>
		protected float _chosenDelay;

		public override MotorSystem.MotorResource.ID[] RequiredResources => StateRequiredResources;

		public override void Begin( int prevState )
		{
			base.Begin( prevState );
			if( MotorAgent.IsGameServer )
			{
				_chosenDelay = UnityEngine.Random.Range( ExtendedMinIdleDelay, ExtendedMaxIdleDelay );
			}

			// Projects the forward vector onto the horizontal plane, so the character turns
			// upright and keeps its heading.
			Quaternion desiredRotation = Quaternion.LookRotation( Vector3.ProjectOnPlane( MotorAgent.Character.CachedTransform.forward, Vector3.up ), Vector3.up );
			MotorAgent.Character.SetDesiredRotation( desiredRotation, MotorAgent.CharacterData.normalTurnSpeed );
		}

		public override int UpdateState()
		{
			// Only the server times the switch to extended idle.
			if( MotorAgent.IsGameServer && TimeActiveLocal > _chosenDelay )
			{
				return extendedIdleStateId;
			}

			return base.UpdateState();
		}
	}
}
