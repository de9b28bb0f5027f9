using System;
using UnityEngine.Networking;

namespace FG.Common.Network
{
    /// <summary>
    /// Value type that abstracts an uint and exposes utility methods.
    /// Generates implicit cast from uint, to keep backwards compatibility.
    /// Was created to encapsulate uint identifier conversions and prevent it to propagate to the GameLogic layer.
    /// </summary>
    public struct RMIIdentifier : IEquatable<RMIIdentifier>, IComparable<RMIIdentifier>
    {
        /// <summary>
        /// INVALID_RMI_ID is 0, which is also the value of default(RMIIdentifier), so an unassigned
        /// identifier reports IsValid() as false.
        /// </summary>
        public const uint DynamicIDBase = 1;
        public const Int32 MinSeededID = 65535;
        public const Int32 MaxSeededID = Int32.MaxValue;
        public const uint SingletonIDBase = UInt32.MaxValue;
        public const uint INVALID_RMI_ID = 0;

        private uint _rmiIdentifier;

        public RMIIdentifier(uint rid)
        {
            _rmiIdentifier = rid;
        }

        /// <summary>
        /// Checks if the RMIIdentifier is valid, i.e. it is not INVALID_RMI_ID.
        /// </summary>
        public bool IsValid()
        {
            return _rmiIdentifier != INVALID_RMI_ID;
        }

        public static bool operator == (RMIIdentifier l, RMIIdentifier r)
        {
            return l._rmiIdentifier == r._rmiIdentifier;
        }

        public static bool operator != (RMIIdentifier l, RMIIdentifier r)
        {
            return l._rmiIdentifier != r._rmiIdentifier;
        }

        /// <summary>
        /// Lets existing code pass plain uint values wherever an RMIIdentifier is expected, with no
        /// explicit construction.
        /// </summary>
        public static implicit operator RMIIdentifier(uint value)
        {
            return new RMIIdentifier(value);
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return _rmiIdentifier.GetHashCode();
        }

        public override string ToString()
        {
            return _rmiIdentifier.ToString();
        }

        public uint ToUint()
        {
            return _rmiIdentifier;
        }

        public bool Equals(RMIIdentifier other)
        {
            return _rmiIdentifier == other._rmiIdentifier;
        }

        public int CompareTo(RMIIdentifier other)
        {
            // Orders by the unsigned value, so SingletonIDBase (UInt32.MaxValue) sorts after every
            // other identifier.
            return _rmiIdentifier.CompareTo(other._rmiIdentifier);
        }
        /// <summary>
        /// Uses the packed variable-length encoding, so small identifiers take fewer bytes.
        /// Deserialize must read the value back with ReadPackedUInt32 to stay in step with the
        /// stream.
        /// </summary>
        public void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32(_rmiIdentifier);
        }

        public void Deserialize(NetworkReader reader)
        {
            _rmiIdentifier = reader.ReadPackedUInt32();
        }
    }
}
