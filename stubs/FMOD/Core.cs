// Stand-in for FMOD's core API: result codes, speaker modes, GUIDs and the core system (no sound output).
using System;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE,
        ERR_EVENT_NOTFOUND,
        ERR_INVALID_PARAM,
    }

    public enum SPEAKERMODE
    {
        DEFAULT,
        RAW,
        MONO,
        STEREO,
        QUAD,
        SURROUND,
        _5POINT1,
        _7POINT1,
        _7POINT1POINT4,
        MAX,
    }

    public struct VECTOR
    {
        public float x;
        public float y;
        public float z;
    }

    public struct ATTRIBUTES_3D
    {
        public VECTOR position;
        public VECTOR velocity;
        public VECTOR forward;
        public VECTOR up;
    }

    /// <summary>An event's id, held as a System.Guid.</summary>
    public struct GUID : IEquatable<GUID>
    {
        private Guid _value;

        public GUID(Guid value) { _value = value; }

        public bool IsNull => _value == Guid.Empty;

        public static GUID Parse(string s) => new GUID(Guid.Parse(s));

        public bool Equals(GUID other) => _value == other._value;
        public override bool Equals(object obj) => obj is GUID g && Equals(g);
        public override int GetHashCode() => _value.GetHashCode();
        public static bool operator ==(GUID a, GUID b) => a.Equals(b);
        public static bool operator !=(GUID a, GUID b) => !a.Equals(b);
        public override string ToString() => _value.ToString("B");
    }

    /// <summary>The core (low level) system.</summary>
    public struct System
    {
        /// <summary>
        /// getVersion gives this fixed value with OK, not the version of a loaded library.
        /// </summary>
        public const uint VERSION = 0x00020200;

        public RESULT getVersion(out uint version)
        {
            version = VERSION;
            return RESULT.OK;
        }
    }
}
