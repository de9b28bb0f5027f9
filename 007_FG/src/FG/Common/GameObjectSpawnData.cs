using System;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    // SpawnData for when spawning GameObjects with networked components - handle all the NAS stuff (and serialisable stuff)
    public class GameObjectSpawnData : AdditionalSpawnData, IEquatable<GameObjectSpawnData>
    {
        /// <summary>
        /// Upper bound in bytes for the captured component state. Both Serialize and Deserialize
        /// assert against it.
        /// </summary>
        private const int MaxSerialisedDataSize = 512;
        private NASType _blip;
        private byte[] _serialisedData = null;
        private static readonly NetworkedSerialisableComponentTypeComparer _typeComparer = new NetworkedSerialisableComponentTypeComparer();

        // Constructor should ensure no state, so it can be re-used
        public GameObjectSpawnData()
        {
        }

        public override bool Equals(object obj)
        {
            GameObjectSpawnData data = obj as GameObjectSpawnData;
            return data != null && Equals(data);
        }

        // IMPORTANT: Keep this updated
        public override void CopyFrom(AdditionalSpawnData other)
        {
            // Other must be a GameObjectSpawnData. Any other type makes source null, and the next line
            // throws.
            GameObjectSpawnData source = other as GameObjectSpawnData;

            _blip = source._blip;
            // Copies the array reference, so both instances share the same byte buffer.
            _serialisedData = source._serialisedData;
        }

        public override int GetHashCode()
        {
            int hashCode = _blip.GetHashCode();
            hashCode = (hashCode * 397) ^ (_serialisedData != null ? _serialisedData.GetHashCode() : 0);
            return hashCode;
        }

        public override void Deserialize(NetworkReader reader)
        {
            // Reset first so a reused instance that reads a zero length ends up with null, not the
            // previous payload.
            _serialisedData = null;

            // Narrowed to ushort before the check. Any length above 512 trips the assert below.
            ushort numDataBytes = (ushort)reader.ReadPackedUInt32();
            if (numDataBytes > 0)
            {
                GDbg.assert(numDataBytes <= MaxSerialisedDataSize, string.Format("[GameObjectSpawnData] SerialisedData Size was too large ({0} bytes)", numDataBytes));
                _serialisedData = reader.ReadBytes(numDataBytes);
            }
        }

        public override void Serialize(NetworkWriter writer)
        {
            // Null and empty arrays both go out as length 0, and both come back as null on the
            // receiving side.
            writer.WritePackedUInt32((uint)(_serialisedData == null ? 0 : _serialisedData.Length));
            if (_serialisedData != null)
            {
                GDbg.assert(_serialisedData.Length <= MaxSerialisedDataSize, string.Format("[GameObjectSpawnData] SerialisedData was too large ({0} bytes)", _serialisedData.Length));
                writer.Write(_serialisedData, _serialisedData.Length);
            }
        }

        public bool Equals(GameObjectSpawnData other)
        {
            if (_blip != other._blip) return false;
            if (!UtilityList.SequenceEqual<byte>(_serialisedData, other._serialisedData)) return false;
            return true;
        }

        // Captures the state of the GameObject's serialisable components into the serialised data
        public void FromGameObject(GameObject gameObject, bool areAnimationNetworkControlled)
        {
            GDbg.assert(gameObject != null, "[GameObjectSpawnData] Need a non null GameObject to get spawn data from.");
            NetworkWriter writer = new NetworkWriter();

            // Get all potential serialisable stuff components and cache the type (may be rigidbody only, for example, and no animations so we don't have to check for existence of components that will never exist)
            _blip = NASType.None;

            // Rigidbody
            Rigidbody rb;
            if (gameObject.TryGetComponent(out rb))
            {
                _blip = NASType.Rigidbody;
            }

            // Hinge
            HingeJoint hj;
            if (gameObject.TryGetComponent(out hj))
            {
                _blip |= NASType.HingeJoint;
            }

            // Animator
            Animator animator;
            if (gameObject.TryGetComponent(out animator))
            {
                _blip |= NASType.Animator;
            }

            // Animation
            Animation legacyAnim;
            if (gameObject.TryGetComponent(out legacyAnim))
            {
                _blip |= NASType.Animation;
            }

            // Runs before the component loop, so a component whose ComponentType carries an
            // authority flag can still set it again.
            if (!areAnimationNetworkControlled)
            {
                // Remove authoritative anim flags
                _blip &= ~(NASType.Animation | NASType.Animator);
            }

            // Get all other anon components we want to export via this system
            INetworkedSerialisableComponent[] netSeriComponents = gameObject.GetComponentsInChildren<INetworkedSerialisableComponent>();
            // Sorting fixes the write order. ToGameObject sorts with the same comparer so each
            // component reads back its own bytes.
            Array.Sort(netSeriComponents, _typeComparer);

            // Update type enumeration from what is found
            for (int i = 0; i < netSeriComponents.Length; ++i)
            {
                _blip |= netSeriComponents[i].ComponentType;
            }

            // Write type bitfield
            writer.Write((int)_blip);

            // Serialise
            // NOTE: these must be consistently order with same named deserialise functions
            // Rigidbody
            if((_blip & NASType.Rigidbody) != 0) rb.Serialise(writer);

            // HingeJoint
            if((_blip & NASType.HingeJoint) != 0) hj.Serialise(writer);

            // Animator
            if ((_blip & NASType.Animator) != 0) animator.Serialise(writer);

            // Animation
            if ((_blip & NASType.Animation) != 0) legacyAnim.Serialise(writer);

            // Anon components
            foreach (var comp in netSeriComponents)
            {
                comp.NetSerialise(writer);
            }

            // The flag set is kept in _blip and also embedded as the payload's first four bytes.
            _serialisedData = writer.ToArray();
        }

        // Set a series of state modifiers on a GameObject instance - assumed to be same structure as it was when capture via FromGameObject()
        // If this method is passed a GameObject we know is an instance of the same structure the data was captured from via FromGameObject() it will apply the serialised state to the instance
        public void ToGameObject(GameObject gameObject, bool isServer)
        {
            GDbg.assert(gameObject != null, "[GameObjectSpawnData] Need a non null GameObject to apply spawn data to.");
            GDbg.assert(_serialisedData != null);

            NetworkReader reader = new NetworkReader(_serialisedData);

            // Get type enumeration flags
            _blip = (NASType)reader.ReadUInt32();

            // Rigidbody
            Rigidbody rb;
            if ((_blip & NASType.Rigidbody) != 0 && gameObject.TryGetComponent(out rb))
            {
                rb.Deserialise(reader);
            }

            // HingeJoint
            HingeJoint hj;
            if ((_blip & NASType.HingeJoint) != 0 && gameObject.TryGetComponent(out hj))
            {
                hj.Deserialise(reader);
            }

            // Animator
            Animator animator;
            if ((_blip & NASType.Animator) != 0 && gameObject.TryGetComponent(out animator))
            {
                animator.Deserialise(reader, isServer);
            }

            // Animation (legacy)
            Animation legacyAnim;
            if ((_blip & NASType.Animation) != 0 && gameObject.TryGetComponent(out legacyAnim))
            {
                legacyAnim.Deserialise(reader, isServer);
            }

            // Get all other anon components we want to import via this system
            INetworkedSerialisableComponent[] netSeriComponents = gameObject.GetComponentsInChildren<INetworkedSerialisableComponent>();
            // Must match the ordering used when writing. Otherwise components consume each other's
            // bytes.
            Array.Sort(netSeriComponents, _typeComparer);

            // Deserialise anon components
            for (int i = 0; i < netSeriComponents.Length; ++i)
            {
                netSeriComponents[i].NetDeserialise(reader);
            }

            // We should have been through all our data by now, and not overrun it
            GDbg.assert(reader.Position >= reader.Length, string.Format("[GameObjectSpawnData] Did not deserialise all our spawn data (pos={0} len={1})", reader.Position, reader.Length));
        }

    }
}
