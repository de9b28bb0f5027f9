/*
 * Wraps a uint network identifier in which zero marks an unset id. Equality, hashing and ordering
 * all compare the raw value, and explicit uint and implicit string conversions build or expose it.
 * Two serialisation pairs exist: a packed form for Unity networking streams and a 32-bit form for
 * the FG binary reader and writer, and each reader must be matched with its own writer.
 */
using FG.Common.RPC;
using System;

namespace FG.Common
{
    /// <summary>
    /// Zero means unset, so default(MIVAREXNetID) equals Invalid.
    /// </summary>
    public struct MIVAREXNetID : IEquatable<MIVAREXNetID>, IComparable<MIVAREXNetID>
    {
        public static MIVAREXNetID Invalid = new MIVAREXNetID(INVALID_NET_ID);

        private const uint INVALID_NET_ID = 0;

        private uint m_NetworkID;

        public MIVAREXNetID(uint nid)
        {
            m_NetworkID = nid;
        }

        public void Clear()
        {
            m_NetworkID = INVALID_NET_ID; 
        }

        public bool IsNull()
        {
            return m_NetworkID == INVALID_NET_ID; 
        }

        public bool IsValid()
        {
            return m_NetworkID != INVALID_NET_ID;
        }

        public override string ToString()
        {
            return m_NetworkID.ToString();
        }

        public override bool Equals(object other)
        {
            return other is MIVAREXNetID && this == (MIVAREXNetID)other;
        }

        public override int GetHashCode()
        {
            return m_NetworkID.GetHashCode();
        }

        public static bool operator ==(MIVAREXNetID x, MIVAREXNetID y)
        {
            return x.m_NetworkID == y.m_NetworkID;
        }

        public static bool operator !=(MIVAREXNetID x, MIVAREXNetID y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Widening both sides to long keeps ids above int.MaxValue positive, so 4294967295 % 10
        /// gives 5 rather than a negative remainder. A y of zero throws DivideByZeroException.
        /// </summary>
        public static int operator %(MIVAREXNetID x, int y)
        {
            return (int)((long)x.m_NetworkID % (long)y);
        }

        public static explicit operator MIVAREXNetID(uint value)
        {
            return new MIVAREXNetID(value);
        }

        public static explicit operator uint(MIVAREXNetID that)
        {
            return that.m_NetworkID;
        }

        /// <summary>
        /// TryParse leaves result at zero when parsing fails, so null, non-numeric, negative or
        /// overflowing text yields an invalid id. For example, "42" gives 42 and "abc" gives zero.
        /// </summary>
        public static implicit operator MIVAREXNetID(string value)
        {
            uint result = INVALID_NET_ID; 
            uint.TryParse(value, out result);
            return new MIVAREXNetID(result);
        }

        public bool Equals(MIVAREXNetID other)
        {
            return m_NetworkID == other.m_NetworkID;
        }

        public bool Equals(uint other)
        {
            return m_NetworkID == other;
        }

        public int CompareTo(MIVAREXNetID other)
        {
            return m_NetworkID.CompareTo(other.m_NetworkID);
        }

        /// <summary>
        /// Reads the variable-length packed encoding, so the stream must have been written by the
        /// packed Serialise below.
        /// </summary>
        public void Deserialise(UnityEngine.Networking.NetworkReader rdr)
        {
            m_NetworkID = rdr.ReadPackedUInt32();
        }

        public void Serialise(UnityEngine.Networking.NetworkWriter wtr)
        {
            wtr.WritePackedUInt32(m_NetworkID);
        }

        /// <summary>
        /// The signed read is cast back to uint, so a stored -1 becomes 4294967295.
        /// </summary>
        public static MIVAREXNetID Deserialise(FGBinaryReader reader)
        {
            return new MIVAREXNetID { m_NetworkID = (UInt32)reader.ReadInt32() };
        }

        public void Serialise(FGBinaryWriter writer)
        {
            writer.Write(m_NetworkID);
        }
    }
}
