/*
 * Holds the network ID of a carried object and passes validity checks, clearing and network reads
 * and writes straight through to that ID. Copying and equality look only at that one ID, so two
 * instances holding the same ID count as equal and share a hash code.
 */
using System;
using UnityEngine.Networking;

namespace FG.Common
{
    public class CarryTarget : IEquatable<CarryTarget>
    {
        /// <value>The object that is being carried</value>
        public MIVAREXNetID _carryObjectMIVAREXNetID;

        public bool IsValid()
        {
            return _carryObjectMIVAREXNetID.IsValid();
        }

        public void Deserialize(NetworkReader reader)
        {
            _carryObjectMIVAREXNetID.Deserialise(reader);
        }

        public void Serialize(NetworkWriter writer)
        {
            _carryObjectMIVAREXNetID.Serialise(writer);
        }

        public void Clear()
        {
            _carryObjectMIVAREXNetID.Clear();
        }

        /// <summary>
        /// Ignores the changed flag; afterwards the target holds this ID either way.
        /// </summary>
        public void NetworkSnapshotCopyTo(CarryTarget copyTo)
        {
            this.CopyChangesTo(copyTo);
        }

        /// <summary>
        /// Overwrites the target's ID only when it differs, and reports whether it did, so callers
        /// can tell a real change from a no-op.
        /// </summary>
        public bool CopyChangesTo(CarryTarget copyTo)
        {
            bool result = false;
            if (_carryObjectMIVAREXNetID != copyTo._carryObjectMIVAREXNetID)
            {
                copyTo._carryObjectMIVAREXNetID = _carryObjectMIVAREXNetID;
                result = true;
            }

            return result;
        }

        public bool Equals(CarryTarget other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return object.Equals(_carryObjectMIVAREXNetID, other._carryObjectMIVAREXNetID);
        }

        public override bool Equals(object obj)
        {
            CarryTarget other = obj as CarryTarget;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            return _carryObjectMIVAREXNetID.GetHashCode();
        }
    }
}
