/*
 * Runs the grab of an object tagged Crown. The inactive grab state picks this state over the
 * normal grab when the target has that tag. Begin turns off collisions between the character and
 * the crown, makes the ragdoll kinematic and, on the server, reports the grab to the crown's
 * COMMON_GrabToQualify. Each local frame the character is pulled so its hand point lands on the
 * grab handle. UpdateState keeps the task requested for the local player, and End restores
 * collisions, physics, animation and movement rotation.
 */
using System;
using Rennelor.Tools;
using MIVAREX.Utility;
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
	public class MotorFunctionGrabStateGrabCrown : MotorFunctionGrabStateConfirm
	{
		/// <summary>
		/// Subtracted from grabCheckForwardsOffset, so a value of -0.1 moves the hand reference
		/// point 0.1 units further forward.
		/// </summary>
		const float GrabPositionOffset = -0.1f;

		/// <summary>
		/// Drives the "AttemptingGrab" animator bool, not the "Grab" bool used by the normal grab
		/// state.
		/// </summary>
		static readonly int s_isGrabbingParam = new HashedAnimatorString( "AttemptingGrab" );

		static readonly MotorSystem.MotorResource.ID[] s_stateRequiredResources = new[] {
			MotorSystem.MotorResource.ID.UpperBody,
			MotorSystem.MotorResource.ID.Tag
		};

		/// <summary>
		/// Kept so End can turn collisions with the crown back on.
		/// </summary>
		private Collider m_grabbedCollider;
		private MotorTaskGrab m_grabTask;


		public override MotorSystem.MotorResource.ID[] RequiredResources => s_stateRequiredResources;



		public MotorFunctionGrabStateGrabCrown()
			: base( false, true, false, false )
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

			//begin the grab animation
			MotorAgent.Animator.SetBool( s_isGrabbingParam, true );
			// Blends the arms layer to full weight over 0.25.
			MotorAgent.Character.SetDesiredAnimLayerWeight( FallGuysCharacterController.ArmsLayerIndex, 1.0f, 0.25f );

			Debug.Log( $"[MotorFunctionGrabStateGrabCrown][Crown] {MotorAgent.Character.name} is entering crown grab state" );

			GrabTarget grabTarget = MotorFunctionGrab.grabTarget;
			if( grabTarget.IsValid && grabTarget.TargetGameObject != null )
			{
				m_grabbedCollider = grabTarget.TargetGameObject.GetComponent<Collider>();
				GDbg.assert( m_grabbedCollider != null, $"No collider on crown!" );
				// Collisions are off and the ragdoll is kinematic so the character can be placed
				// directly on the crown each frame. End reverses both.
				MotorAgent.Character.IgnoreCollisions( m_grabbedCollider, true );
				MotorAgent.RagdollController.SetKinematic( true );

				OnGrab( grabTarget );
			}
			else
			{
				// The warning path still sets the movement and grab flags below, so End has
				// matching state to undo.
				Debug.LogWarning( $"[MotorFunctionGrabStateGrabCrown][Crown] {MotorAgent.Character.name} entered grab state but grab target not valid!" );
			}

			GetOtherMotorFunction<MotorFunctionMovement>().CanSetRotation = false;

			MotorFunctionGrab.IsPerformingGrabAction = true;
		}


		/// <summary>
		/// Blends in over grabCrownTransformBlendDuration. For example, with a 0.5 s blend, after
		/// 0.25 s lerp is 0.5 and the character moves halfway from its rigidbody position toward
		/// the spot where its hand point meets the handle.
		/// </summary>
		public override void OnManagedUpdate_Local()
		{
			GameObject grabTargetObject = MotorFunctionGrab.grabTarget.TargetGameObject;
			if( grabTargetObject != null )
			{
				//player is lifted into the air when grabbing, need to be pulled into the grab target
				float lerp = Mathf.Clamp01( TimeActiveLocal / MotorAgent.CharacterData.grabCrownTransformBlendDuration );
				// Reference point in front of the hand tracker, at grabCheckForwardsOffset + 0.1
				// along the character's forward vector.
				Vector3 position = MotorAgent.GrabController.HandTriggerTracker.transform.position + MotorAgent.Character.CachedTransform.forward * ( MotorAgent.CharacterData.grabCheckForwardsOffset - GrabPositionOffset );
				Vector3 grabHandlePosition = grabTargetObject.transform.TransformPoint( MotorFunctionGrab.grabTarget.CachedLocalPosition );
				// The offset that would move the reference point onto the handle, applied to the
				// rigidbody position.
				Vector3 difference = grabHandlePosition - position;

				Vector3 characterPosition = MotorAgent.RigidBody.position;
				Vector3 endPosition = characterPosition + difference;

				endPosition = Vector3.Lerp( characterPosition, endPosition, lerp );

				Vector3 toGoal = grabTargetObject.transform.position - MotorAgent.Character.CachedTransform.position;
				toGoal.y = 0;
				Quaternion directionToTarget = Quaternion.LookRotation( toGoal, Vector3.up );
				// Facing slerps from the rigidbody's rotation toward the flattened direction to
				// the crown, at the same lerp as position.
				directionToTarget = Quaternion.Slerp( MotorAgent.RigidBody.rotation, directionToTarget, lerp );

				// Writes the transform directly every local frame. This relies on the kinematic
				// ragdoll set in Begin.
				MotorAgent.Character.CachedTransform.SetPositionAndRotation( endPosition, directionToTarget );
			}
		}

		

		public override int UpdateState()
		{
			if( ShouldQuitDueToUnconfirmedGrab() )
			{
				if( DetailedLogs )
				{
					GDbg.DebugLog( $"MotorFunctionGrabStateGrabCrown: Haven't heard back from the server. Dropping. {MotorAgent.Character.name} at {Time.frameCount}" );
				}
				return InactiveStateID();
			}

			// The locally controlled character re-requests the task and reassigns the same target
			// on every update, so the crown grab continues.
			if( MotorAgent.IsControlledLocally )
			{
				//keep requesting grab for the local player. This is how it keeps recording grabPoints
				m_grabTask.isRequested = true;
				m_grabTask.LocalPlayerTryToReassignTarget( MotorFunctionGrab.grabTarget, GrabTarget.Type.Grab, Time.frameCount, true, DetailedLogs );
			}

			return base.UpdateState();
		}

		public override void End( int nextState )
		{
			base.End( nextState );

			Debug.Log( $"[MotorFunctionGrabStateGrabCrown][Crown] {MotorAgent.Character.name} is exiting crown grab state" );

			if( m_grabbedCollider != null )
			{
				MotorAgent.Character.IgnoreCollisions( m_grabbedCollider, false );
			}
			// Called whatever Begin did, so the ragdoll always leaves this state non-kinematic.
			MotorAgent.RagdollController.SetKinematic( false );

			//end the grab animation
			MotorAgent.Animator.SetBool( s_isGrabbingParam, false );
			MotorAgent.Character.SetDesiredAnimLayerWeight( FallGuysCharacterController.ArmsLayerIndex, 0.0f, 0.25f );

			//clear the grab target
			MotorFunctionGrab.ClearTargets();

			GetOtherMotorFunction<MotorFunctionMovement>().CanSetRotation = true;

			//grab doesn't set desired motion. This is handled by animations
			MotorFunctionGrab.IsPerformingGrabAction = false;
		}

		/// <summary>
		/// Server only: searches the target and its parents for COMMON_GrabToQualify and reports
		/// the grabbing character's network object. A missing component only logs a warning.
		/// </summary>
		void OnGrab( GrabTarget grabTarget )
		{
			Debug.Log( $"[MotorFunctionGrabStateGrabCrown][Crown] {MotorAgent.Character.name} OnGrab called" );
			//notify the grab to qualify
			if( MotorAgent.IsGameServer )
			{
				//this must be on the parents gameobject because of MP straightening
				COMMON_GrabToQualify grabToQualify = grabTarget.TargetGameObject.GetComponentInParent<COMMON_GrabToQualify>();
				if( grabToQualify != null )
				{
					grabToQualify.OnGrabbed( MotorAgent.Character.NetObject );
				}
				else
				{
					Debug.LogWarning( $"[MotorFunctionGrabStateGrabCrown][Crown] {MotorAgent.Character.name} OnGrab: No COMMON_GrabToQualify component on {grabTarget.TargetGameObject}!" );
				}
			}
		}
	}
}
