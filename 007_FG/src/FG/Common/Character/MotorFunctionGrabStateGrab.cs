/*
 * Runs a character's grab of an ordinary object, from the first contact to the release. Begin
 * turns on the grab animation and the arm layer, works out which face of the collider is being
 * gripped, starts the grab on the grab controller and caps movement speed. Once the grab has
 * lasted past a wait based on latency, UpdateState may hand over positional authority for objects
 * with a rigidbody. On the server it also counts this grabber in a static list shared by every
 * instance, so the pushing speed rises as more players hold the same body. UpdateState then runs a
 * chain of exit checks before calling the base state, End undoes Begin and the authority change,
 * and the per-frame updates keep the arms and facing on the target.
 */
using System;
using Events;
using FG.Common.CMS;
using MIVAREX.Utility;
using Rennelor.Tools;
using FG.Common.Character.MotorSystem;
using UnityEngine;

namespace FG.Common.Character
{
	public class MotorFunctionGrabStateGrab : MotorFunctionGrabStateConfirm
	{
		/// <summary>
		/// Animator bool that Begin sets to true and End sets back to false.
		/// </summary>
		static readonly int s_isGrabbingParam = new HashedAnimatorString( "Grab" );

		/// <summary>
		/// Created once per state instance and reused for every broadcast, so a grab does not
		/// allocate a new event.
		/// </summary>
		readonly OnObstacleWithRigidbodyGrabbed m_onObstacleWithRigidbodyGrabbed = new OnObstacleWithRigidbodyGrabbed();

		/// <summary>
		/// Resources this state claims while active, returned through RequiredResources.
		/// </summary>
		static readonly MotorSystem.MotorResource.ID[] s_stateRequiredResources = new[] {
			MotorSystem.MotorResource.ID.UpperBody,
			MotorSystem.MotorResource.ID.Tag
		};

		// Local to this State
		Collider m_grabbedCollider;
		MotorTaskGrab m_grabTask;
		/// <summary>
		/// Stored in the grabbed collider's local space so it follows the object as it moves or
		/// turns. UpdateGrabberArmsPosition and UpdateRotation convert it back to world space every
		/// frame.
		/// </summary>
		Vector3 m_grabLocalSurfaceNormal;

		Rigidbody m_connectedRigidbody;
		/// <summary>
		/// Static, so it is shared by all grab states. It counts how many grabbers hold each
		/// rigidbody, and only the server path adds to or removes from it.
		/// </summary>
		private static RefCountedList<Rigidbody> _grabbedObstacles = new RefCountedList<Rigidbody>();
		/// <summary>
		/// True only when the probe in DetermineGrabSurfaceNormal hit the grabbed collider. It
		/// selects which facing rule UpdateRotation uses.
		/// </summary>
		bool m_orientToGrabSurfaceNormal;

		/// <summary>
		/// Makes the authority change run at most once per grab, whatever its outcome. End resets
		/// it.
		/// </summary>
		bool m_authChange;
		/// <summary>
		/// Seconds the grab must last before the authority change is tried. For example, 0.05 s of
		/// estimated latency gives 0.3 + 0.05 × 2 = 0.4 s.
		/// </summary>
		float m_authWait;
		const float AuthWaitBase = 0.3f;

		public override MotorSystem.MotorResource.ID[] RequiredResources => s_stateRequiredResources;

		public MotorFunctionGrabStateGrab()
			: base( false, true, false, true )
		{

		}

		protected override void Init()
		{
			base.Init();
			// Every later step calls into the grab controller, so its absence is asserted here.
			GDbg.assert( MotorAgent.GrabController, "MotorFunctionGrabStateGrab cannot find grab controller" );
			m_grabTask = GetTask<MotorTaskGrab>();
		}

		public override void Begin( int prevState )
		{
			base.Begin( prevState );

			MotorAgent.Animator.SetBool( s_isGrabbingParam, true );
			MotorAgent.Character.SetDesiredAnimLayerWeight( FallGuysCharacterController.ArmsLayerIndex, 1.0f, 0.25f );

			// Reset on every grab. When there is no collider, or the probe misses, UpdateRotation
			// aims at the object's position instead of into a surface.
			m_orientToGrabSurfaceNormal = false;
			m_grabbedCollider = null;

			GrabTarget grabTarget = MotorFunctionGrab.grabTarget;
			if( grabTarget.IsValid && grabTarget.TargetGameObject != null )
			{
				// Holds the character's forward vector, which is passed to StartGrab as the grab
				// direction. DetermineGrabSurfaceNormal may replace it with the inward surface
				// normal.
				Vector3 characterPosition = MotorAgent.Character.CachedTransform.forward;
				// Converts the cached local grab point into world space through the target's root
				// transform.
				Vector3 grabPoint = grabTarget.RootTransform.TransformPoint( grabTarget.CachedLocalPosition );
				m_grabbedCollider = grabTarget.TargetGameObject.GetComponent<Collider>();
				if( m_grabbedCollider != null )
				{
					// Stops the ragdoll arms from colliding with the held collider so the hands
					// can reach it. End reverses this.
					MotorAgent.RagdollController.IgnoreCollisionWithArms( m_grabbedCollider, true );
					DetermineGrabSurfaceNormal( grabPoint, ref characterPosition );
				}
				MotorAgent.GrabController.StartGrab( grabTarget, grabPoint, characterPosition );
			}

			// Movement may not rotate the character during the grab, because UpdateRotation drives
			// facing instead.
			GetOtherMotorFunction<MotorFunctionMovement>().CanSetRotation = false;

			MotorFunctionGrab.IsPerformingGrabAction = true;

			// Caps speed while holding. On the server, Server_UpdatePushingSpeed may raise it
			// later through UpdateSpeedOverrides.
			MotorFunctionMovement.OverrideSpeeds( this, MotorAgent.CharacterData.grabbingObjectMaxSpeed, MotorAgent.CharacterData.grabbingObjectTurnSpeed );

			// Without a network object the wait is the 0.3 s base. Otherwise twice the estimated
			// latency is added on top.
			m_authWait = MotorAgent.Character.NetObject != null ? AuthWaitBase + GameStateView.Instance.GetCurrentEstimatedLatencyFor( MotorAgent.Character.NetObject ) * 2f : AuthWaitBase;
		}

		/// <summary>
		/// Casts a short ray through the grab point to find the face being gripped. The direction
		/// runs from the hand tracker to the grab point, flattened to the horizontal. The ray
		/// starts 0.1 units before the point and runs 0.2 units, so it crosses the point. A hit
		/// counts only if it is the grabbed collider itself, because the layer mask can match other
		/// colliders on the same layer. On success the grab direction becomes the inverted normal,
		/// pointing into the surface.
		/// </summary>
		private void DetermineGrabSurfaceNormal( Vector3 grabPoint, ref Vector3 grabDirection )
		{
			int grabSurfaceLayerMask = 1 << m_grabbedCollider.gameObject.layer;
			Vector3 characterToGrabPoint = grabPoint - MotorAgent.GrabController.HandTriggerTracker.transform.position;
			// Zeroing y makes the probe test a horizontal approach regardless of hand height.
			characterToGrabPoint.y = 0.0f;
			characterToGrabPoint.Normalize();

			float testLength = 0.2f;
			Vector3 testOrigin = grabPoint - characterToGrabPoint * testLength * 0.5f;
			if( Physics.Raycast( testOrigin, characterToGrabPoint, out RaycastHit grabHit, testLength, grabSurfaceLayerMask ) )
			{
				if( grabHit.collider == m_grabbedCollider )
				{
					grabDirection = -grabHit.normal;
					m_grabLocalSurfaceNormal = m_grabbedCollider.transform.InverseTransformDirection( grabHit.normal );
					m_orientToGrabSurfaceNormal = true;
				}
			}
		}

		/// <summary>
		/// Runs on the server for every grab broadcast and recomputes this grabber's speed. The
		/// reference count minus one is the number of other players holding the same body, clamped
		/// to the configured maximum. For example, three holders give a count of 3, so 2 others;
		/// with a maximum of 1 that becomes 1, and the speed is grabbingObjectMaxSpeed +
		/// grabExtraVelocityPerGrabbingPlayer × 1.
		/// </summary>
		private void Server_UpdatePushingSpeed( OnObstacleWithRigidbodyGrabbed evt )
		{
			// Null unless this grab went through the server authority change, so other grabbers'
			// broadcasts are ignored.
			if ( m_connectedRigidbody != null )
			{
				int numGrabbers = _grabbedObstacles.GetReferenceCount( m_connectedRigidbody ) - 1;
				numGrabbers = Mathf.Clamp( numGrabbers, 0, MotorAgent.CharacterData.grabMaxNumberOfPlayerIncreasingVelocity );
				//set pushing object speed by adding extra velocity depending on number of grabbers
				float desiredSpeed = MotorAgent.CharacterData.grabbingObjectMaxSpeed;
				// The bonus grows with each extra grabber up to the clamped maximum.
				if ( numGrabbers > 0 )
				{
					desiredSpeed += MotorAgent.CharacterData.grabExtraVelocityPerGrabbingPlayer * numGrabbers;
				}
				MotorFunctionMovement.UpdateSpeedOverrides( this, desiredSpeed, MotorAgent.CharacterData.grabbingObjectTurnSpeed );
			}
		}

		/// <summary>
		/// True only when the global setting allows it, the held object has a rigidbody, and the
		/// code runs on the server or on the local owner. The offline subclass always returns
		/// false.
		/// </summary>
		protected virtual bool ShouldChangePositionalAuthority()
		{
			return CMSGlobalSettings.ClientBypassAuthPositioningObjectGrab && MotorAgent.GrabController.IsCurrentlyGrabbingObjectWithRigidbody() && ( MotorAgent.IsGameServer || MotorAgent.IsLocalPlayer );
		}

		public override int UpdateState()
		{
			// Tried once, after the grab has been active longer than m_authWait.
			if( !m_authChange && TimeActiveLocal > m_authWait )
			{
				m_authChange = true;

				if( ShouldChangePositionalAuthority() )
				{
					// Suspends positional updates and client positional authority. End restores
					// both only while BypassClientPositionalAuthorityTemporarily is still set.
					MotorAgent.Character.NetObject.BypassPositionalUpdates = true;
					MotorAgent.Character.NetObject.BypassClientPositionalAuthorityTemporarily = true;

					if( MotorAgent.IsLocalPlayer )
					{
						MotorAgent.Character.NetMotorAgentStateReceiver.RestartReplication();
					}

					if( MotorAgent.IsGameServer )
					{
						// The server registers before adding its body to the shared count and
						// broadcasting. This way the recount reaches every registered grabber with
						// the new total.
						Events.Broadcaster.Instance.Register<OnObstacleWithRigidbodyGrabbed>( Server_UpdatePushingSpeed );
						m_connectedRigidbody = MotorAgent.GrabController.ConnectedBody;
						_grabbedObstacles.Add( m_connectedRigidbody );
						Events.Broadcaster.Instance.Broadcast<OnObstacleWithRigidbodyGrabbed>( m_onObstacleWithRigidbodyGrabbed );
					}
				}
			}

			//exit if not grabbing at all
			if( !MotorAgent.GrabController.IsGrabbing )
			{
				if( DetailedLogs )
				{
					GDbg.DebugLog( $"MotorFunctionGrabStateGrab: GrabController isn't grabbing anymore. Stop Grabbing." );
				}
				return InactiveStateID();
			}

			if( !m_grabTask.isRequested )
			{
				if( DetailedLogs )
				{
					GDbg.DebugLog( $"MotorFunctionGrabStateGrab: GrabTask is no longer requested. Stop Grabbing." );
				}
				return InactiveStateID();
			}

			// The task target can change type while this state runs, and anything other than a
			// plain grab ends it.
			if( m_grabTask.target.TargetType != GrabTarget.Type.Grab )
			{
				if( DetailedLogs )
				{
					GDbg.DebugLog( $"MotorFunctionGrabStateGrab: Grab target is no longer Grab. Stop Grabbing. {m_grabTask.target}" );
				}
				return InactiveStateID();
			}

			// The offline subclass disables this check by returning false.
			if( ShouldQuitDueToUnconfirmedGrab() )
			{
				if( DetailedLogs )
				{
					GDbg.DebugLog( $"MotorFunctionGrabStateGrab: Haven't heard back from the server. Dropping. {MotorAgent.Character.name} at {Time.frameCount}" );
				}
				return InactiveStateID();
			}

			// Only the server compares the task target with the function's target.
			if( MotorAgent.IsGameServer )
			{
				//Grab target can be changed by OnCollision if the player collides with another grab target while playing Grab.ActiveState
				if( ( m_grabTask.target.TargetGameObject != MotorFunctionGrab.grabTarget.TargetGameObject ) )
				{
					if( DetailedLogs )
					{
					GDbg.DebugLog( $"MotorFunctionGrabStateGrab: taskTarget={m_grabTask.target} != {MotorFunctionGrab.grabTarget} " +
											    $"where t:{m_grabTask.target.TargetGameObject} m:{MotorFunctionGrab.grabTarget.TargetGameObject}" );
					}
					return InactiveStateID();
				}
			}

			//break on the client when the server is going to break
			if( !MotorAgent.IsGameServer && MotorAgent.GrabController.IKController.StretchFactor >= MotorAgent.CharacterData.grabStretchInstantBreakThreshold )
			{
				if( DetailedLogs )
				{
					GDbg.DebugLog( $"MotorFunctionGrabStateGrab: Client can't stretch enough. Stop Grabbing." );
				}
				return InactiveStateID();
			}

			// Breaks the grab once the character has been off the ground longer than
			// grabBreakInAirThreshold.
			if( CheckInAir() )
			{
				if( DetailedLogs )
				{
					GDbg.DebugLog( $"MotorFunctionGrabStateGrab: Character is in the air. Stop Grabbing." );
				}
				return InactiveStateID();
			}

			return base.UpdateState();
		}

		public override void End( int nextState )
		{
			base.End( nextState );

			// Null when the target had no collider, so there is no arm-collision change to undo.
			if( m_grabbedCollider )
			{
				MotorAgent.RagdollController.IgnoreCollisionWithArms( m_grabbedCollider, false );
			}

			MotorAgent.Animator.SetBool( s_isGrabbingParam, false );
			MotorAgent.Character.SetDesiredAnimLayerWeight( FallGuysCharacterController.ArmsLayerIndex, 0.0f, 0.25f );

			MotorFunctionGrab.IsPerformingGrabAction = false;

			MotorAgent.GrabController.ReleaseGrab();

			MotorFunctionGrab motorFunctionGrab = GetMotorFunction<MotorFunctionGrab>();
			motorFunctionGrab.ClearTargets();
			//grab doesn't set desired motion

			GetOtherMotorFunction<MotorFunctionMovement>().CanSetRotation = true;

			MotorFunctionMovement.ClearSpeedOverrides( this );

			// Undoes the authority change only when the temporary bypass flag is still set, which
			// is the case this grab set up. On the server it also stops listening and drops this
			// body's reference from the shared count.
			if( MotorAgent.Character.NetObject != null && MotorAgent.Character.NetObject.BypassClientPositionalAuthorityTemporarily )
			{
				MotorAgent.Character.NetObject.BypassPositionalUpdates = false;
				MotorAgent.Character.NetObject.BypassClientPositionalAuthorityTemporarily = false;

				if( MotorAgent.IsGameServer )
				{
					Events.Broadcaster.Instance.Deregister<OnObstacleWithRigidbodyGrabbed>( Server_UpdatePushingSpeed );
					_grabbedObstacles.RemoveRef( m_connectedRigidbody );
					m_connectedRigidbody = null;
				}
			}

			// Lets the next grab try the authority change again.
			m_authChange = false;
		}

		/// <summary>
		/// Local and remote copies both drive the arms, so the grab looks the same on every
		/// machine.
		/// </summary>
		public override void OnManagedUpdate_Local()
		{
			UpdateGrabberArmsPosition();
		}

		public override void OnManagedUpdate_Remote()
		{
			UpdateGrabberArmsPosition();
		}

		/// <summary>
		/// Each frame it turns the body toward the target, then passes the world grab point and the
		/// world surface normal to the arms.
		/// </summary>
		void UpdateGrabberArmsPosition()
		{
			GameObject grabTargetObject = MotorFunctionGrab.grabTarget.TargetGameObject;
			if( grabTargetObject != null )
			{
				UpdateRotation( grabTargetObject );

				Vector3 pos = MotorFunctionGrab.grabTarget.RootTransform.TransformPoint( MotorFunctionGrab.grabTarget.CachedLocalPosition );
				// Falls back to the target object's transform when the grab target has no collider.
				Transform surfaceTransform = m_grabbedCollider != null ? m_grabbedCollider.transform : grabTargetObject.transform;
				// Rebuilds the world normal from the stored local one using the current transform,
				// so the arms follow a rotating object.
				Vector3 networkedSurfaceNormal = surfaceTransform.TransformDirection( m_grabLocalSurfaceNormal );
				MotorAgent.GrabController.UpdateArms( pos, networkedSurfaceNormal );
			}
		}

		bool CheckInAir()
		{
			// Compares time since last grounded with the configured break threshold.
			return MotorAgent.Character.TimeSinceGrounded > MotorAgent.CharacterData.grabBreakInAirThreshold;
		}

		/// <summary>
		/// Faces into the gripped surface when a normal was found, otherwise toward the object's
		/// pivot. Zeroing y keeps the rotation to yaw only.
		/// </summary>
		private void UpdateRotation( GameObject grabObject )
		{
			Vector3 toGoal = m_orientToGrabSurfaceNormal ? 
				m_grabbedCollider.transform.TransformDirection( -1.0f * m_grabLocalSurfaceNormal ) :
				grabObject.transform.position - MotorAgent.Character.CachedTransform.position;

			toGoal.y = 0;
			Quaternion directionToTarget = Quaternion.LookRotation( toGoal );

			float turnSpeed = MotorAgent.CharacterData.grabbingObjectTurnSpeed;
			MotorAgent.Character.SetDesiredRotation( directionToTarget, turnSpeed );
		}
	}
}
