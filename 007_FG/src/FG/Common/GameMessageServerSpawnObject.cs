/*
 * Tells clients to spawn a networked object, wrapping a NetObjectSpawnData together with an
 * authority flag. The message keeps one spawn-data instance for its whole life. Both Init
 * overloads, CopyFrom and Deserialize write into that instance instead of replacing it, and
 * Refurbish resets it in place. On the wire the authority flag comes first, followed by the spawn
 * data's own serialization, and the net id is asserted valid both before writing and after
 * reading.
 */
using MIVAREX.Utility;
using static FG.Common.LODs.LodController;
using static FG.Common.LODs.LodController.LodControllerBehaviour;

namespace FG.Common
{
    public class GameMessageServerSpawnObject : GameMessageBase, ICopyable<GameMessageServerSpawnObject>
    {
        private bool _isAuth;

        public NetObjectSpawnData NetObjectSpawnData => _netObjectSpawnData;
        public MIVAREXNetID NetId => NetObjectSpawnData.NetID;
        public bool IsAuth => _isAuth;

        /// <summary>
        /// Readonly, so the reference never changes; the NetObjectSpawnData property hands out this
        /// same object, and a caller that edits it edits the message.
        /// </summary>
        private readonly NetObjectSpawnData _netObjectSpawnData = new NetObjectSpawnData();

        public GameMessageServerSpawnObject() : base(EnumGameMessageType.GMT_SERVER_SPAWN_OBJECT)
        {
        }

        public override void Refurbish()
        {
            _netObjectSpawnData.Refurbish();
            _isAuth = false;
        }

        /// <summary>
        /// Copies the given spawn data into the owned instance after asserting a valid net id and
        /// non-null additional data. In Possess creation mode it also ensures the object type is
        /// neither Player nor NPC.
        /// </summary>
        public void Init(NetObjectSpawnData netObjectSpawnData, bool isAuth)
        {

            GDbg.assert(netObjectSpawnData.NetID.IsValid());
            GDbg.assert(netObjectSpawnData.AdditionalSpawnData != null);

            // For NETWORK OBJECTS POSSESS-ed by the Client, we cannot have ANY
            // other Network Objects/MonoBehaviours of IDENTICAL type on the SAME(!) PREFAB than the TARGETED POSSESSING programmed Network Object.
            if (netObjectSpawnData.CreationMode == NetObjectCreationMode.Possess)
            {
                GDbg.Ensure(netObjectSpawnData.SpawnObjectType != EnumSpawnObjectType.Player, "[GameMessageServerSpawnObject] PLAYER being spawned using POSSESS creation mode ILLEGALLY!!!");
                GDbg.Ensure(netObjectSpawnData.SpawnObjectType != EnumSpawnObjectType.NPC, "[GameMessageServerSpawnObject] NPC being spawned using POSSESS creation mode ILLEGALLY!!!");
            }

            _isAuth = isAuth;
            _netObjectSpawnData.CopyFrom(netObjectSpawnData);
        }

        /// <summary>
        /// Builds the spawn data from separate values through Init on the owned instance, with the
        /// same id, additional-data and Possess-mode checks as the other overload.
        /// </summary>
        public void Init(MIVAREXNetID netID, bool isAuth, EnumSpawnObjectType sot, NetObjectCreationMode enumCreationMode, int prefabHash, UnityEngine.Vector3 pos, UnityEngine.Quaternion rot, UnityEngine.Vector3 scale, bool syncTransform, LodControllerBehaviour lodControllerSetting, AdditionalSpawnData spawnData)
        {
            GDbg.assert(netID.IsValid());
            GDbg.assert(spawnData != null);

            // For NETWORK OBJECTS POSSESS-ed by the Client, we cannot have ANY
            // other Network Objects/MonoBehaviours of IDENTICAL type on the SAME(!) PREFAB than the TARGETED POSSESSING programmed Network Object.
            if (enumCreationMode == NetObjectCreationMode.Possess)
            {
                GDbg.Ensure(sot != EnumSpawnObjectType.Player, "[GameMessageServerSpawnObject] PLAYER being spawned using POSSESS creation mode ILLEGALLY!!!");
                GDbg.Ensure(sot != EnumSpawnObjectType.NPC, "[GameMessageServerSpawnObject] NPC being spawned using POSSESS creation mode ILLEGALLY!!!");
            }

            _isAuth = isAuth;
            _netObjectSpawnData.Init(netID, sot, enumCreationMode, prefabHash, pos, rot, scale, syncTransform, lodControllerSetting, spawnData);
        }

        public void CopyFrom(GameMessageServerSpawnObject original)
        {
            // Copies into the owned spawn data instead of sharing the original's instance.
            _netObjectSpawnData.CopyFrom(original.NetObjectSpawnData);
            _isAuth = original.IsAuth;
        }

        public override void Deserialize(UnityEngine.Networking.NetworkReader reader)
        {
            base.Deserialize(reader);
            _isAuth = reader.ReadBoolean();
            _netObjectSpawnData.Deserialize(reader);
            // The id is checked only after the spawn data has been read, since it arrives inside
            // that data.
            GDbg.assert(NetObjectSpawnData.NetID.IsValid(), "_netObjectSpawnData._netID was invalid");
            SanityCheckReader(reader);
        }

        public override void Serialize(UnityEngine.Networking.NetworkWriter writer)
        {
            base.Serialize(writer);
            GDbg.assert(_netObjectSpawnData.NetID.IsValid());
            writer.Write(_isAuth);
            _netObjectSpawnData.Serialize(writer);
            SanityCheckWriter(writer);
        }
    }
}
