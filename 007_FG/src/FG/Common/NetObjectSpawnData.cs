/*
 * Holds everything sent over the network to spawn one object: its ID, spawn type, prefab hash,
 * transform, setup flags and a per-type AdditionalSpawnData. The sender fills an instance through
 * the full constructor or the pooled Init, then Serialize writes the fields in a fixed order that
 * Deserialize reads back in the same order. The spawn type decides which AdditionalSpawnData
 * subclass InitialiseAdditionalSpawnData builds, so each path that creates the extra data sets the
 * type first. Refurbish resets an instance to defaults, with the type at the NUM_TYPES sentinel,
 * so a pool can reuse it.
 */
using UnityEngine;
using UnityEngine.Networking;
using MIVAREX.Utility;
using FG.Common.ExtensionMethods;
using FG.Common.LODs;
using Rennelor.Strings;
using System;

using FG.Common.Network;


namespace FG.Common
{

    /// <summary>
    /// Container object for all data that is sent over the network when spawning and object.
    /// </summary>
    public class NetObjectSpawnData : IEquatable<NetObjectSpawnData>, ICopyable<NetObjectSpawnData>
    {
        /// <summary>
        /// Multiplier used by GetHashCode, which folds in each field as hash * 397 XOR fieldHash.
        /// </summary>
        private const int NetObjectSpawnDataHashConst = 397;


        #region data fields

        private MIVAREXNetID _netID;
        /// <summary>
        /// Selects the AdditionalSpawnData subclass; NUM_TYPES marks an instance that has not been
        /// set up, as after Refurbish.
        /// </summary>
        private EnumSpawnObjectType _spawnObjectType;
        /// <summary>
        /// Sent on the wire as a full 32-bit int; Refurbish sets it to int.MinValue.
        /// </summary>
        private int _prefabHash;

        private Vector3 _position;
        private Quaternion _rotation;
        private Vector3 _scale;
        private bool _syncTransform;
        /// <summary>
        /// Only _syncTransform is written by Serialize; _syncScale is set by the full constructor
        /// and CopyFrom and is left untouched by Deserialize.
        /// </summary>
        private bool _syncScale;

        /// <summary> How the object needs to be spawned on the client side.</summary>
        private NetObjectCreationMode _creationMode;
        private LodController.LodControllerBehaviour _lodControllerBehaviour;
        private bool _useUnifiedSetup;
        private RMIIdentifier _rmiIdentifier;
        /// <summary>
        /// Always a fresh object from InitialiseAdditionalSpawnData with the source's contents
        /// copied in, so it is never the caller's instance; null after Refurbish or when the type
        /// has no matching subclass.
        /// </summary>
        private AdditionalSpawnData _additionalSpawnData;

        /// <summary>
        /// Local callback that Serialize does not write; only the full constructor assigns it.
        /// </summary>
        private Action<GameObject> _postSpawnAction;
        #endregion data fields

        #region properties

        public MIVAREXNetID NetID
        {
            get { return _netID; }
            set { _netID = value; }
        }

        public Vector3 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Quaternion Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public Vector3 Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        public RMIIdentifier RmiIdentifier
        {
            get { return _rmiIdentifier; }
            set { _rmiIdentifier = value; }
        }

        public AdditionalSpawnData AdditionalSpawnData
        {
            get { return _additionalSpawnData; }
            set { _additionalSpawnData = value; }
        }

        public EnumSpawnObjectType SpawnObjectType
        {
            get { return _spawnObjectType; }
        }

        public int PrefabHash
        {
            get { return _prefabHash; }
        }

        public bool SyncTransform
        {
            get { return _syncTransform; }
        }

        public bool SyncScale
        {
            get { return _syncScale; }
        }

        public NetObjectCreationMode CreationMode
        {
            get { return _creationMode; }
        }

        public LodController.LodControllerBehaviour LodControllerBehaviour
        {
            get { return _lodControllerBehaviour; }
        }

        public bool UseUnifiedSetup
        {
            get { return _useUnifiedSetup; }
        }

        public Action<GameObject> PostSpawnAction
        {
            get { return _postSpawnAction; }
        }
        #endregion

        #region public methods

        public NetObjectSpawnData()
        {

        }

        /// <summary>
        /// Delegates to CopyFrom, so the new instance gets its own AdditionalSpawnData rather than
        /// sharing the source's.
        /// </summary>
        public NetObjectSpawnData(NetObjectSpawnData data)
        {
            CopyFrom(data);
        }

        public NetObjectSpawnData(MIVAREXNetID netID, EnumSpawnObjectType spawnObjectType, NetObjectCreationMode creationMode, int hash, Vector3 position, Quaternion rotation, Vector3 scale, bool syncTransform, bool syncScale, LodController.LodControllerBehaviour lodControllerSetting, AdditionalSpawnData additionalData, Action<GameObject> postSpawnAction, RMIIdentifier rmiIdentifier = default(RMIIdentifier), bool unifiedCreation = false)
        {
            // NUM_TYPES is the unset sentinel, and no AdditionalSpawnData subclass exists for it.
            GDbg.assert(spawnObjectType != EnumSpawnObjectType.NUM_TYPES);

            _netID = netID;
            _spawnObjectType = spawnObjectType;
            _prefabHash = hash;
            _position = position;
            _rotation = rotation;
            _scale = scale;
            _postSpawnAction = postSpawnAction;
            _syncTransform = syncTransform;
            _syncScale = syncScale;
            _creationMode = creationMode;
            _lodControllerBehaviour = lodControllerSetting;
            _useUnifiedSetup = unifiedCreation;
            _rmiIdentifier = rmiIdentifier;
            // Runs after _spawnObjectType is assigned because the factory switches on that field;
            // moving it earlier would build the wrong subclass or null.
            _additionalSpawnData = InitialiseAdditionalSpawnData();
            _additionalSpawnData.CopyFrom(additionalData);

        }

        /// <summary>
        /// Compares field by field and returns at the first mismatch; other must be non-null
        /// because its fields are read directly.
        /// </summary>
        public bool Equals(NetObjectSpawnData other)
        {
            // Evaluation order here has been selected to try and mitigate equality checks when they aren't needed and take the most effective route to an answer.
            if (!_netID.Equals(other._netID))
                return false;

            if (_spawnObjectType != other._spawnObjectType)
                return false;

            if (_prefabHash != other._prefabHash)
                return false;

            if (!_position.Equals(other._position))
                return false;

            if (!_rotation.Equals(other._rotation))
                return false;

            if (!_scale.Equals(other._scale))
                return false;

            if (!_syncTransform.Equals(other._syncTransform))
                return false;

            if (_creationMode != other._creationMode)
                return false;

            if (!_lodControllerBehaviour.Equals(other._lodControllerBehaviour))
                return false;

            if (!_useUnifiedSetup.Equals(other._useUnifiedSetup))
                return false;

            if (!_rmiIdentifier.Equals(other._rmiIdentifier))
                return false;

            // Two null extras count as equal, a null on one side only as unequal, and otherwise
            // the subclass's Equals decides.
            if (_additionalSpawnData == null ? other._additionalSpawnData != null : !_additionalSpawnData.Equals(other._additionalSpawnData))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null for a null or differently typed argument, and the
            // short-circuit keeps that null away from the typed overload.
            var nosd = obj as NetObjectSpawnData;
            return nosd != null && Equals(nosd);
        }

        /// <summary>
        /// The type is copied before InitialiseAdditionalSpawnData runs so the new extra-data
        /// object matches the source's subclass, and its contents are then copied in.
        /// </summary>
        public void CopyFrom(NetObjectSpawnData other)
        {
            _netID = other._netID;
            _spawnObjectType = other._spawnObjectType;
            _prefabHash = other._prefabHash;
            _position = other._position;
            _rotation = other._rotation;
            _scale = other._scale;
            _syncTransform = other._syncTransform;
            _syncScale = other._syncScale;
            _creationMode = other._creationMode;
            _lodControllerBehaviour = other._lodControllerBehaviour;
            _useUnifiedSetup = other._useUnifiedSetup;
            _rmiIdentifier = other._rmiIdentifier;
            _additionalSpawnData = InitialiseAdditionalSpawnData();
            _additionalSpawnData.CopyFrom(other._additionalSpawnData);
        }

        /// <summary>
        /// Example: with a NetID hash of 1 and a spawn type of 2, the first step gives 1 * 397 =
        /// 397, and 397 XOR 2 = 399; later steps repeat this, wrapping on overflow in C#'s default
        /// unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = NetID.GetHashCode();
            hash = hash*NetObjectSpawnDataHashConst ^ (ushort) _spawnObjectType;
            hash = hash*NetObjectSpawnDataHashConst ^ _prefabHash;
            hash = hash*NetObjectSpawnDataHashConst ^ _position.GetHashCode();
            hash = hash*NetObjectSpawnDataHashConst ^ _rotation.GetHashCode();
            hash = hash*NetObjectSpawnDataHashConst ^ _scale.GetHashCode();
            hash = hash*NetObjectSpawnDataHashConst ^ (_syncTransform ? 1 : 0);
            hash = hash*NetObjectSpawnDataHashConst ^ (int)_creationMode;
            hash = hash*NetObjectSpawnDataHashConst ^ (int)_lodControllerBehaviour;
            // Casting the uint to int wraps values above int.MaxValue to negatives instead of
            // failing.
            hash = hash*NetObjectSpawnDataHashConst ^ (int)_rmiIdentifier.ToUint();
            hash = hash*NetObjectSpawnDataHashConst ^ (_useUnifiedSetup ? 1 : 0);
            hash = hash*NetObjectSpawnDataHashConst ^ (_additionalSpawnData != null ? _additionalSpawnData.GetHashCode() : 0);
            return hash;
        }

        /// <summary>
        /// Placeholders {0} to {9} take the ten arguments of ToString in order; the NetID and the
        /// additional data are not part of this text.
        /// </summary>
        private const string ToStringFormatConst =
            "spawn_object={0} prefab_hash={1} position={2} rotation={3} scale={4} sync_transform={5} creation_mode={6} lod_behaviour={7} rmi_id={8} unified_setup={9}";

        public override string ToString()
        {
            return MTString.Format(ToStringFormatConst, 
                _spawnObjectType.ToString(),
                _prefabHash, 
                _position, 
                _rotation, 
                _scale, 
                _syncTransform, 
                _creationMode.ToString(), 
                _lodControllerBehaviour.ToString(), 
                _rmiIdentifier.ToUint(),
                _useUnifiedSetup);
        }

        /// <summary>
        /// Sets the wire layout: NetID, type byte, prefab hash, position, rotation, scale, sync
        /// flag, creation mode byte, LOD byte, unified flag, RMI id, then the extra data;
        /// Deserialize must read in exactly this order.
        /// </summary>
        public void Serialize(NetworkWriter writer)
        {
            // An invalid NetID is rejected before anything is written.
            GDbg.assert(NetID.IsValid());

            _netID.Serialise(writer);

            // Enums go out as single bytes, so their values must fit in 0 to 255 to survive the
            // round trip.
            writer.Write((byte)_spawnObjectType);
            writer.Write(_prefabHash);
            writer.WriteCompact(_position);
            writer.WriteCompressedQuaternion(_rotation);
            writer.WriteCompact(_scale);

            writer.Write(_syncTransform);

            writer.Write((byte)_creationMode);
            writer.Write((byte)_lodControllerBehaviour);
            writer.Write(_useUnifiedSetup);

            _rmiIdentifier.Serialize(writer);

            // The extra data follows only when the type is set, since NUM_TYPES has no subclass to
            // write.
            if (SpawnObjectType != EnumSpawnObjectType.NUM_TYPES)
            {
                _additionalSpawnData.Serialize(writer);
            }
            else
            {
                GDbg.assert(false,
                    "[NetObjectSpawnData] EnumSpawnObjectType for object was not setup properly, could not serialize AdditionalSpawnData.");
            }
        }

        /// <summary>
        /// Overwrites this instance in place from the reader, which lets a pooled instance be
        /// filled without a new allocation.
        /// </summary>
        public void Deserialize(NetworkReader reader)
        {
            _netID.Deserialise(reader);

            _spawnObjectType = (EnumSpawnObjectType)reader.ReadByte();
            _prefabHash = reader.ReadInt32();
            _position = reader.ReadVector3Compact();
            _rotation = reader.ReadCompressedQuaternion();
            _scale = reader.ReadVector3Compact();

            _syncTransform = reader.ReadBoolean();

            _creationMode = (NetObjectCreationMode)reader.ReadByte();
            _lodControllerBehaviour = (LodController.LodControllerBehaviour)reader.ReadByte();
            _useUnifiedSetup = reader.ReadBoolean();

            _rmiIdentifier.Deserialize(reader);

            // Uses the type byte read above to choose the subclass before reading its payload,
            // matching the order Serialize wrote.
            if (_spawnObjectType != EnumSpawnObjectType.NUM_TYPES)
            {
                _additionalSpawnData = InitialiseAdditionalSpawnData();
                _additionalSpawnData.Deserialize(reader);
            }
            else
            {
                GDbg.assert(false,
                    "[NetObjectSpawnData] EnumSpawnObjectType for object was not setup properly, could not deserialize AdditionalSpawnData.");
            }
        }

        /// <summary> Pooling method that allows this data to be reused without having to reallocate memory. </summary>
        public void Init(MIVAREXNetID netID, EnumSpawnObjectType sot, NetObjectCreationMode enumCreationMode, int prefabHash, Vector3 pos, Quaternion rot, Vector3 scale, bool syncTransform, LodController.LodControllerBehaviour lodControllerBehaviour, AdditionalSpawnData spawnData)
        {
            // Only the parameters given here are assigned; the remaining fields keep their earlier
            // values, which are the defaults when the instance has been through Refurbish.
            _netID = netID;
            _spawnObjectType = sot;
            _prefabHash = prefabHash;
            _position = pos;
            _rotation = rot;
            _scale = scale;
            _syncTransform = syncTransform;
            _creationMode = enumCreationMode;
            _lodControllerBehaviour = lodControllerBehaviour;
            // Runs after _spawnObjectType is assigned, for the same reason as in the constructor.
            _additionalSpawnData = InitialiseAdditionalSpawnData();
            _additionalSpawnData.CopyFrom(spawnData);
        }

        /// <summary> Clears out all data to defaults so it can be reused. This is a pooling construct.</summary>
        public void Refurbish()
        {
            _netID = default(MIVAREXNetID);
            // Resets to the sentinel that Serialize and Deserialize treat as not set up.
            _spawnObjectType = EnumSpawnObjectType.NUM_TYPES;
            _prefabHash = int.MinValue;
            _position = Vector3.zero;
            _rotation = Quaternion.identity;
            _scale = Vector3.one;
            _syncTransform = false;
            _syncScale = false;
            _creationMode = NetObjectCreationMode.Spawn;
            _lodControllerBehaviour = LodController.LodControllerBehaviour.Default;
            _useUnifiedSetup = false;
            _rmiIdentifier = default(RMIIdentifier);
            _additionalSpawnData = null;
        }
        #endregion



        #region private methods

        /// <summary>
        /// Maps PLAYER, NPC and OBJECT to their own subclasses; callers set _spawnObjectType before
        /// calling.
        /// </summary>
        private AdditionalSpawnData InitialiseAdditionalSpawnData()
        {
            switch (_spawnObjectType)
            {
                case EnumSpawnObjectType.PLAYER:
                    return new PlayerSpawnData();
                case EnumSpawnObjectType.NPC:
                    return new NPCSpawnData();
                case EnumSpawnObjectType.OBJECT:
                    return new GameObjectSpawnData();
                default:
                    // NUM_TYPES and any other value fall through to null.
                    return null;
            }
        }
        #endregion

        #region comparison data
        /// <summary>
        /// One shared instance created once with the type, so callers can reuse it instead of
        /// allocating their own.
        /// </summary>
        public static readonly EqualWithCloseEnoughRotation EqualWithCloseEnoughRotationInstance = new EqualWithCloseEnoughRotation();
        #endregion
    }
}
