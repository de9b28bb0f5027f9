/*
 * Wraps one float time value so it can be ordered, logged and sent over a UNET network stream;
 * Serialize writes exactly the one float that Deserialize reads back.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine.Networking;

namespace FG.Common
{
    public struct Timestamp : IComparable<Timestamp>
    {
        public float _timestamp;

        public Timestamp(float timestamp)
        {
            _timestamp = timestamp;
        }

        public int CompareTo(Timestamp other)
        {
            return _timestamp.CompareTo(other._timestamp);
        }

        public override string ToString()
        {
            // amount of precision to use when serializing the time for logging
            var sig_figs = "F3";
            // Three decimals, so 1.23456 logs as "Timestamp <t=1.235>".
            return "Timestamp <t=" + this._timestamp.ToString(sig_figs) + ">";
        }

        public static implicit operator Timestamp(float timestamp)
        {
            return new Timestamp(timestamp);
        }

        public void Deserialize(NetworkReader reader)
        {
            this._timestamp = reader.ReadSingle();
        }

        public void Serialize(NetworkWriter writer)
        {
            writer.Write(this._timestamp);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsOlderThan(Timestamp compareTo)
        {
            // The comparison is strict, so equal timestamps are not older than each other.
            return _timestamp < compareTo._timestamp;
        }        
    }
}
