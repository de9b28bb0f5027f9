/*
 * Breaks a real door when a character, ragdoll or carried object runs into it, and sets that
 * body's velocity from the hit afterwards. A client breaks its own copy at once. The server
 * instead sends the hit's relative velocity and the hitter's position to every peer through the
 * TriggerDoorBreak remote method. Both paths end in ApplyDoorPieceForces, which throws the pieces
 * once, and HandleRealDoorBreak, which hides the intact door, disables the wall collider and sets
 * HasBroken. A global debug event can destroy the door outright.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using FG.Common.LODs;
using FG.Common.Network;
using FGDebug;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Events;

namespace Levels.DoorDash
{
	public class RealDoorController : RMIBehaviour
	{
		[SerializeField]
		private List<Rigidbody> _doorPiecesRigidbodies;

		[SerializeField]
		private float _ejectionForce = 15f;

		[SerializeField]
		private float _ejectionTorque = 250f;
		
		[SerializeField, ShowIf(nameof(_vanishDoorsOnBreak))]
		private float _doorPieceVanishTime = 0;

		[SerializeField, Tooltip("GameObjects that need to be disabled immediately when the door is broken.")]
		private List<GameObject> _objectsToDisableOnBreak;
		/// <summary>
		/// Caps the hit speed along the door's facing before that speed is scaled into the impulse
		/// for each piece.
		/// </summary>
		private const float MaxRelativeVelocityMagnitude = 14f;

		int _indexTriggerRealDoorBreak;

		[SerializeField][AudioEvent]private string _rightDoorAudioEvent;

		[SerializeField]
		private UnityEvent _onDoorBreak;
		public UnityEvent OnDoorBreak => _onDoorBreak;

		[SerializeField]
		private bool _vanishDoorsOnBreak = false;

		[SerializeField]
		private MeshRenderer _unbrokenDoorMesh;

		bool _forcesApplied = false;

		private Events.EventSystem.Handle _debugDestroyAllRealDoors;

		private Collider _wallCollider;

		private bool _hasBroken;
		public bool HasBroken => _hasBroken;

		private LodController _lodController;

		protected override void Awake()
		{
			_wallCollider = GetComponent<Collider>();

			// The id comes from the nearest UniqueSceneIdFGBehaviour parent. It is set before
			// base.Awake runs, so the base setup already sees it.
			var uniqueSceneIdFgBehaviour = GetComponentInParent<UniqueSceneIdFGBehaviour>();
			if (uniqueSceneIdFgBehaviour != null)
			{
				UniqueId = uniqueSceneIdFgBehaviour.UniqueId;
			}

			base.Awake();

			_lodController = GetComponentInParent<LodController>();

			_debugDestroyAllRealDoors = Events.Broadcaster.Instance.Register<GlobalDebug.DebugDestroyAllRealDoors>(DestroyDoor);
		}

		void OnDisable()
		{
			Events.Broadcaster.Instance?.Deregister(_debugDestroyAllRealDoors);
		}

		/// <summary>
		/// The stored index addresses TriggerDoorBreak. Its six floats are the relative velocity x,
		/// y, z followed by the hitter's position x, y, z.
		/// </summary>
		protected override void RegisterRemoteMethods()
		{
			//SERVER -> CLIENTS
			_indexTriggerRealDoorBreak = RegisterRemoteMethod(nameof(TriggerDoorBreak), typeof(Action<float, float, float, float, float, float>));
		}
		public void OnCollisionEnter(Collision collision)
		{
			if (_hasBroken)
				return;

			// getting the rigidbody of the collision
			Rigidbody rb = null;

			// A character collider yields its rigidbody; otherwise a carried object's rigidbody is
			// tried, and any other collider is ignored.
			if (GameState.IsPlayerOrRagdollCollider(collision.collider, out var c))
			{
				rb = c.RigidBody;
			}
			else
			{
				if (collision.collider.IsCarryObjectCollider(out var carryRb))
				{
					rb = carryRb;
				}
			}
			
			// return if there is no rigidbody
			if (rb == null)
				return;
				
			if(GameState.IsGameServer)
			{
				HandleRealDoorTriggeredOnServer(collision, rb);
			}
			else
			{
				HandleRealDoorTriggeredOnClient(collision, rb);
			}
			
			// do velocity clamp
			if (c != null)
			{
				// Overwrites the velocity after contact with the hit's relative velocity, capped
				// for a character at its dive force. A relative speed of 20 with a dive force of
				// 16 leaves a speed of 16 in the same direction.
				rb.velocity = Vector3.ClampMagnitude(collision.relativeVelocity, c.Data.diveForce);
			}
			else
			{
				rb.velocity = collision.relativeVelocity;
			}
		}

		private void HandleRealDoorTriggeredOnServer(Collision collision, Rigidbody rb)
		{
			InvokeMethodEverywhere(_indexTriggerRealDoorBreak, collision.relativeVelocity.x, collision.relativeVelocity.y, collision.relativeVelocity.z, rb.position.x, rb.position.y, rb.position.z);
		}

		private void HandleRealDoorTriggeredOnClient(Collision collision, Rigidbody rb)
		{
			ApplyDoorPieceForces(collision.relativeVelocity, rb.position);
			HandleRealDoorBreak();
		}

		private void HandleRealDoorBreak()
		{
			if (_hasBroken)
				return;

			if(_unbrokenDoorMesh != null)
			{
				_unbrokenDoorMesh.enabled = false;
			}

			if(_vanishDoorsOnBreak)
			{
				VanishDoorPieces();
			}

			// Each listed object is asserted non-null before it is switched off.
			foreach (var item in _objectsToDisableOnBreak)
			{
				GDbg.assert(item != null, "There is an invalid item in 'Objects To Disable On Break'. Please remove it.", this);
				item.SetActive(false);
			}

			_onDoorBreak?.Invoke();
			PlayAudio();

			// This is set only after the break events fire. The check at the top then stops a
			// second break if both a local hit and the server's call arrive.
			_hasBroken = true;
			
			// Remove the wall collider from the LOD controller since the door is being destroyed
			if (_lodController != null)
			{
				_lodController.RemoveReference(_wallCollider);
			}
			
			// Disable wall collider so that the player can pass through the door.
			_wallCollider.enabled = false;
		}

		private void TriggerDoorBreak(float relVelocityX, float relVelocityY, float relVelocitZ, float rbPosX, float rbPosY, float rbPosZ)
		{
			Vector3 relVelocity = new Vector3(relVelocityX, relVelocityY, relVelocitZ);
			Vector3 rbPosition = new Vector3(rbPosX, rbPosY, rbPosZ);
			ApplyDoorPieceForces(relVelocity, rbPosition);
			HandleRealDoorBreak();
		}

		private void ApplyDoorPieceForces(Vector3 relativeVelocity, Vector3 rigidbodyPosition)
		{
			if (_forcesApplied == false)
			{
				// Only the part of the hit along the door's forward axis counts; it is capped at
				// 14 and scaled by _ejectionForce. A straight hit at 20 becomes 14 × 15 = 210 of
				// impulse on each piece.
				Vector3 projectedLocalVelocity = Vector3.Project(relativeVelocity, transform.forward);
				projectedLocalVelocity = Vector3.ClampMagnitude(projectedLocalVelocity, MaxRelativeVelocityMagnitude);

				Vector3 normalizedForce = projectedLocalVelocity * _ejectionForce;

				foreach (var rb in _doorPiecesRigidbodies)
				{
					rb.gameObject.SetActive(true);
					rb.isKinematic = false;

					// Each piece spins about the cross product of the impulse and its offset from
					// the hitter, so pieces on opposite sides turn opposite ways.
					Vector3 torqeVector = (rb.position - rigidbodyPosition);
					Vector3 torqueDirectionVector = Vector3.Cross(normalizedForce, torqeVector);

					rb.AddForceMT(normalizedForce, ForceMode.Impulse);
					// The explosion force uses the impulse magnitude, centred on the hitter's
					// position, with a radius of 5.
					rb.AddExplosionForce(normalizedForce.magnitude, rigidbodyPosition, 5f);
					rb.AddTorque(torqueDirectionVector * _ejectionTorque, ForceMode.Impulse);
				}

				_forcesApplied = true;
			}
		}

		private void VanishDoorPieces()
		{
			for(int i = 0; i < _doorPiecesRigidbodies.Count; i++)
			{
				VanishingDoorPiece vd = _doorPiecesRigidbodies[i].GetComponent<VanishingDoorPiece>();
				if(vd != null)
					vd.StartVanishSequence(_doorPieceVanishTime, _lodController);
			}
		}

		/// <summary>
		/// The Conditional attribute removes calls to this method from builds that lack the
		/// FMOD_ENABLED symbol.
		/// </summary>
		[System.Diagnostics.Conditional("FMOD_ENABLED")]
		void PlayAudio()
		{
			if (!string.IsNullOrEmpty(_rightDoorAudioEvent))
			{
				AudioManager.PlayOneShot(_rightDoorAudioEvent, transform.position);
			}
		}

		private void DestroyDoor(GlobalDebug.DebugDestroyAllRealDoors evt)
		{
			Destroy(gameObject);
		}
	}
}
