/*
 * Wraps a 64-bit network identifier in a value type where zero means no id. It adds equality,
 * ordering, hex display, string parsing, and reads and writes through Unity's NetworkReader and
 * NetworkWriter.
 */
using System;
using UnityEngine.Networking;

namespace FG.Common
{
	public struct FG_NetworkID : IEquatable<FG_NetworkID>, IComparable<FG_NetworkID>
	{
		public ulong NetworkID { get { return _networkID; } }

		public FG_NetworkID(ulong nid)
		{
			_networkID = nid;
		}

		public void Clear()
		{
			_networkID = 0uL;
		}

		public bool IsNull()
		{
			return _networkID == 0uL;
		}

		public bool IsValid()
		{
			return _networkID != 0uL;
		}

		public override string ToString()
		{
			// Prints in uppercase hex with no prefix; for example, 255 prints as "FF".
			return string.Format("{0:X}", _networkID);
		}

		public override bool Equals(object other)
		{
			// Only a boxed FG_NetworkID can compare equal; null or any other type gives false.
			return other is FG_NetworkID && this == (FG_NetworkID)other;
		}

		public override int GetHashCode()
		{
			return _networkID.GetHashCode();
		}

		public static bool operator ==(FG_NetworkID x, FG_NetworkID y)
		{
			return x._networkID == y._networkID;
		}

		public static bool operator !=(FG_NetworkID x, FG_NetworkID y)
		{
			return !(x == y);
		}

		public static bool operator <(FG_NetworkID x, FG_NetworkID y)
		{
			return x._networkID < y._networkID;
		}

		public static bool operator >(FG_NetworkID x, FG_NetworkID y)
		{
			return x._networkID > y._networkID;
		}

		public static explicit operator FG_NetworkID(ulong value)
		{
			return new FG_NetworkID(value);
		}

		public static explicit operator ulong(FG_NetworkID that)
		{
			return that._networkID;
		}

		public static implicit operator FG_NetworkID(string value)
		{
			ulong id = 0uL;
			// If parsing fails (null, non-digits or above ulong range), id stays 0, so the result
			// is the null id.
			ulong.TryParse(value, out id);
			return new FG_NetworkID(id);
		}

		public bool Equals(FG_NetworkID other)
		{
			return _networkID == other._networkID;
		}

		public int CompareTo(FG_NetworkID other)
		{
			return _networkID.CompareTo(other._networkID);
		}

		public void Deserialise(NetworkReader rdr)
		{
			// Reads the eight bytes that Serialise writes, so both sides must use the same order.
			_networkID = rdr.ReadUInt64();
		}

		public void Serialise(NetworkWriter wtr)
		{
			wtr.Write(_networkID);
		}

		private ulong _networkID;
		/// <summary>
		/// Same value as a default struct or one after Clear.
		/// </summary>
		public static FG_NetworkID Invalid = new FG_NetworkID(0uL);
	}
}
