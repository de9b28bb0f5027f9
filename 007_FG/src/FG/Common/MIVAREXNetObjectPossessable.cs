/*
 * Registers an object placed in a scene for network possession under a numeric id. On Start it
 * asserts a valid spawn type and calls PossessObject. On a networked game server, PossessObject
 * passes the object's current position, rotation and scale to
 * GameStateServerActioner.SetupNetworkObject; anywhere else it only logs. PossessionId serves as
 * both the scene-id interface's UniqueId and, cast to int, the IdentifyingHash.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common {

#pragma warning disable 618
    [System.Obsolete("MIVAREXNetObjectPossessable is deprecated and WILL BE REMOVED, use MIVAREXNetObject components directly to spawn NetObjects.\n\nReach out to Jordan Blake or have a look at the guide on how to setup NetObject components using the MIVAREXNetObject component:\n\n https://devops.example/DefaultCollection/Fall%20Guys%20Client/_wiki/wikis/Fall-Guys-Client.wiki/4637/How-to-create-MIVAREXNetObjects")]
    public class MIVAREXNetObjectPossessable : MIVAREXNetObjectBase, FG.Common.Network.IUniqueSceneIdComponent {

        [ReadOnlyAttribute]
        public uint PossessionId;

        /// <summary>
        /// Assigning UniqueId overwrites PossessionId and so also changes IdentifyingHash.
        /// </summary>
        public uint UniqueId {
            get => PossessionId;
            set => PossessionId = value;
        }

        public GameObject GameObject {
            get => CachedGameObject;
        }

        private void Awake()
        {
            // Only logs a warning and adds no rigidbody; objects with SyncTransform off need none.
            if(GetComponent<Rigidbody>() == null && SyncTransform)
            {
                Debug.LogWarning($"[MIVAREXNetObjectPossessable] Object {this} is supposed to be dynamic, but doesn't have a rigidbody", this);
            }
        }

        // Use this for initialization
        private void Start()
        {
            GDbg.assert(SpawnObjectType() != EnumSpawnObjectType.NUM_TYPES, "SpawnObjectType=" + SpawnObjectType().ToString() + " is NOT valid!");
            PossessObject();
        }

        [System.Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
        public override EnumSpawnObjectType SpawnObjectType() { return EnumSpawnObjectType.OBJECT; }

        [System.Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
        public override NetObjectCreationMode CreationMode() { return NetObjectCreationMode.Possess; }

        /// <summary>
        /// The unchecked cast wraps ids above int.MaxValue, so 4294967295 becomes hash -1.
        /// </summary>
        [System.Obsolete("MIVAREXNetObjectPossessables, MIVAREXNetObjectBootstrappers and NetworkAwareGenerics are deprecated and WILL BE REMOVED.")]
        public override int IdentifyingHash() { return (int)PossessionId; }

        public void PossessObject()
        {
            if (SpawnObjectType() != EnumSpawnObjectType.NUM_TYPES)
            {
                GDbg.assert(SpawnObjectType() != EnumSpawnObjectType.NUM_TYPES, "Bad spawn object type on " + name);
            }

            // Both flags must hold; a server outside a networked game takes the logging branch and
            // sets nothing up.
            if (GameState.IsNetworkedGame && GameState.IsGameServer)
            {
                // The id is cast to long so the full unsigned value is logged.
                Debug.Log(Rennelor.Strings.MTString.Format("[MIVAREXNetObjectPossessable] Generating Possession Request for scene object {0} with hash {1}, SpawnObjectType={2}, Unity instance id {3}", name, (long)PossessionId, SpawnObjectType(), CachedGameObject.GetInstanceID()));
                GameStateServerActioner.SetupNetworkObject(this, CachedTransform.position, CachedTransform.rotation, CachedTransform.localScale, null);
            }
            else
            {
                Debug.Log(Rennelor.Strings.MTString.Format("[MIVAREXNetObjectPossessable] PossessObject on client called for {0} with hash {1}", name, (long)PossessionId));
            }
        }
    }
#pragma warning restore 618
}
