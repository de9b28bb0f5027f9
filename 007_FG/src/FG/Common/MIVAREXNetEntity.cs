/*
 * Defines two abstract Unity components, both marked Obsolete, that turn a scene object into a
 * networked object by spawning a prefab. MIVAREXNetObjectBase holds the replication settings:
 * transform and scale sync, the LOD controller behaviour, and whether animations follow network
 * data. It also exposes abstract hooks for the creation mode and an identifying hash.
 * MIVAREXNetObjectBootstrapper fills those hooks with Spawn mode and a hash of the prefab's name.
 * On Start it asks the server actioner to create the networked object at its own position,
 * rotation and scale. In a networked game the bootstrapper then disables and renames itself on
 * both server and client.
 */
using System;
using System.Diagnostics;

using Cinemachine;
using FG.Common.LODs;
using FG.Common.Network;
using MIVAREX.Utility;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace FG.Common
{
	#region DEPRECATED

    /// <summary>
    ///     The MIVAREX NetEntity indicates that an object in the scene should have network transform replication. Turns on replication for the GameObject and its
    ///     children.
    /// </summary>
    [Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics components are deprecated and WILL BE REMOVED. use MIVAREXNetObject components directly to spawn NetObjects.\n\n" +
        "Reach out to Jordan Reed or have a look at the guide on how to setup NetObject components using the MIVAREXNetObject component:\n\n https://docs.example/How-to-create-MIVAREXNetObjects")]
	public abstract class MIVAREXNetObjectBase : FGBehaviour
	{
		private const float PlayoutBufferMultiplierMinRange = 0.7f;
		private const float PlayoutBufferMultiplierMaxRange = 1f;

		[Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
		public abstract NetObjectCreationMode CreationMode();
		[Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
		public abstract int                   IdentifyingHash();

		[Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
		public LodController.LodControllerBehaviour LodControllerBehaviour => _lodControllerBehaviour;
		/// <summary>
		/// Indicates if animations (Mecanim, Particles, etc) should be controlled by the NetObject synchronisation of it's generic data, or if they are controlled
		/// server side.
		/// </summary>
		[Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
		public bool AreAnimationsNetworkControlled => _areAnimationsNetworkControlled;

		[Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
		public virtual EnumSpawnObjectType SpawnObjectType()
		{
			return EnumSpawnObjectType.OBJECT;
		}

		/// <summary>
		/// Unity calls this in the editor when serialized values change, and it forwards to the
		/// virtual Validate so subclasses can add their own checks.
		/// </summary>
		void OnValidate()
		{
			Validate();
		}

		protected virtual void Validate()
		{

		}

		/// <summary>
		/// Sets the replication settings from code instead of the inspector, so they are in place
		/// before a spawn request hands this component to the server actioner.
		/// </summary>
		public void CreateObjectInRuntime(bool syncTransform, bool syncScale, bool areAnimationsNetworkControlled, MIVAREXMonoBehaviour.LogLevel newLogLevel = MIVAREXMonoBehaviour.LogLevel.Warning)
		{
			SyncTransform                   = syncTransform;
			SyncScale                       = syncScale;
			_areAnimationsNetworkControlled = areAnimationsNetworkControlled;
			logLevel                        = newLogLevel;
		}

		[Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
		[UnityEngine.Tooltip("If disabled, no movement messages are sent for this object and server movement cannot move the client-side object.\nTransform synchronisation must be done manually.")]
		public bool SyncTransform = true;

		[Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
		[UnityEngine.Tooltip("If disabled, we don't send information about the object scale in the transform data. This is fine if the object never changes scale during play.")]
		public bool SyncScale = false;

		/// <summary>
		/// The settings for the LodController that will be added to the NetObject when spawning.
		/// </summary>
		[UnityEngine.SerializeField]
		[UnityEngine.Tooltip(
		"Sets the behaviour of the spawned LodController:\n" +
		" - Default: Forces all found Rigidbodies to use interpolation.\n" +
		" - DisableInterpolationControlAll: Preserves whatever interpolation setting was used on all found Rigidbodies.\n" +
		" - DisableInterpolationControlSelf: Preserves whatever interpolaton setting was used on the LodController's own gameobject Rigidbody, sets everything else to interpolate.\n" +
		" - DisableInterpolationControlChildren: Preserves whatever interpolations setting was used on child Rigidbodies, sets LodController's own rigidbody to use interpolation.")]
		private LodController.LodControllerBehaviour _lodControllerBehaviour = LodController.LodControllerBehaviour.Default;

		/// <summary>
		/// Indicates if animations (Mecanim, Particles, etc) should be controlled by the NetObject synchronisation of it's generic data, or if they are controlled
		/// server side.
		/// </summary>
		[UnityEngine.SerializeField]
		private bool _areAnimationsNetworkControlled = true;

	}
	#endregion
	
	#region DEPRECATED

    [Obsolete("MIVAREXNetObjectBootstrapper is deprecated and WILL BE REMOVED, use MIVAREXNetObject components directly to spawn NetObjects.\n\n" +
        "Reach out to Jordan Reed or have a look at the guide on how to setup NetObject components using the MIVAREXNetObject component:\n\n https://docs.example/How-to-create-MIVAREXNetObjects")]
    public abstract class MIVAREXNetObjectBootstrapper : MIVAREXNetObjectBase
	{
		public UnityEngine.GameObject SpawnObject => _spawnObject;

		[Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
		public override EnumSpawnObjectType SpawnObjectType()
		{
			return EnumSpawnObjectType.OBJECT;
		}
		[Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
		public override NetObjectCreationMode CreationMode()
		{
			return NetObjectCreationMode.Spawn;
		}

		/// <summary>
		/// The hash comes from the prefab's name through string.GetHashCode, so two bootstrappers
		/// whose prefabs share a name give the same value; the assert expects _spawnObject to be
		/// set.
		/// </summary>
		[Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
		public override int IdentifyingHash()
		{
			GDbg.assert(_spawnObject != null);
			return _spawnObject.name.GetHashCode();
		}

		/// <summary>
		/// Bootstraps automatically when the component starts, with no fixup callback.
		/// </summary>
		void Start()
		{
			BootstrapObject();
		}

		[Obsolete("MIVAREXNetObjectBootstrapper is deprecated and WILL BE REMOVED. use MIVAREXNetObject components directly to spawn NetObjects." +
			"Reach out to Jordan Reed or have a look at the guide on how to setup NetObject components using the MIVAREXNetObject component:" +
			"https://docs.example/How-to-create-MIVAREXNetObjects")]
		public void BootstrapObject(Action<GameObject> FixupNewObject = null)
		{
			// NUM_TYPES is treated as not a valid spawn type here, so an override returning it
			// trips the assert.
			GDbg.assert(!(SpawnObjectType() == EnumSpawnObjectType.NUM_TYPES), "Bad spawn object type on " + name);

			// Outside a networked game nothing happens, and the object stays active as an ordinary
			// scene object.
			if (GameState.IsNetworkedGame)
			{
				if (GameState.IsGameServer)
				{
					GenerateSpawnRequest(FixupNewObject);
				}

				// Server and client both disable the bootstrapper after the server has issued its
				// spawn request, and the name suffix marks it in the hierarchy.
				gameObject.SetActive(false);
				gameObject.name += " [deactivated bootstrapper]";
			}
		}

		/// <summary>
		/// Server-only path whose asserts repeat BootstrapObject's checks. The object's current
		/// position, rotation and local scale become the spawn transform, and FixupNewObject is
		/// passed through unchanged.
		/// </summary>
		void GenerateSpawnRequest(Action<GameObject> FixupNewObject)
		{
			GDbg.assert(GameState.IsNetworkedGame);
			GDbg.assert(GameState.IsGameServer);
			GDbg.assert(!(SpawnObjectType() == EnumSpawnObjectType.NUM_TYPES));
			GDbg.assert(_spawnObject != null);

			UnityEngine.Debug.Log("[MIVAREXNetObjectBootstrapper] Generating Spawn Request for scene object");

			GameStateServerActioner.SetupNetworkObject(this, gameObject.transform.position, gameObject.transform.rotation, gameObject.transform.localScale, FixupNewObject);
		}
		
		[Obsolete("MIVAREXNetObjectBootstrapper are deprecated and WILL BE REMOVED.")]
		[UnityEngine.SerializeField] private UnityEngine.GameObject _spawnObject = null;
		/// <summary>
		/// Logs an error naming the object, its concrete type and its scene path when no prefab is
		/// assigned, so a missing reference shows up in the editor before IdentifyingHash's assert
		/// fires at runtime.
		/// </summary>
		protected override void Validate()
		{
			if (_spawnObject == null)
			{
				UnityEngine.Debug.LogErrorFormat(this,
					"'{0}' ({1}) in scene {2} has no _spawnObject prefab set.",
					this.name, this.GetType().Name, this.gameObject.scene.path);
			}
		}
	}
	#endregion
}
