/*
 * Holds a serializable version made of major, minor and patch numbers plus a text suffix, which
 * Unity stores through the private serialized fields. The typed CompareTo orders versions and is
 * the single path that the object overload and the relational operators go through. Typed Equals
 * decides equality, and the equality operators use it. Both treat a null suffix and an empty
 * suffix as the same value, so they agree on which versions match.
 */
using System;
using UnityEngine;

namespace FG.Content.Cosmetics
{
    [Serializable]
    public class CosmeticsVersion : IComparable
        , IComparable<CosmeticsVersion>
        , IEquatable<CosmeticsVersion>
    {
        [SerializeField] private int _major = 0;
        [SerializeField] private int _minor = 0;
        [SerializeField] private int _patch = 0;
        [SerializeField] private string _suffix = "";

        public int Major
        {
            get => _major;
            set => _major = value;
        }
        
        public int Minor
        {
            get => _minor;
            set => _minor = value;
        }
        
        public int Patch
        {
            get => _patch;
            set => _patch = value;
        }

        public string Suffix
        {
            get => _suffix;
            set => _suffix = value;
        }
        
        public override string ToString()
        {
            // For 1.2.3 with suffix "rc" this gives "1.2.3.rc", and with an empty suffix it gives
            // "1.2.3.".
            return $"{Major}.{Minor}.{Patch}.{Suffix}";
        }

        public int CompareTo(object version)
        {
            // A null argument sorts first, so every instance compares greater than null, while an
            // object of any other type throws.
            if (version == null) return 1;
            if (!(version is CosmeticsVersion v)) throw new ArgumentException("Arg_MustBeVersion");
            return CompareTo(v);
        }

        public int CompareTo(CosmeticsVersion version)
        {
            if (version is null) return 1;
            // Fields are compared from most to least significant, and the first difference
            // decides; for example, 2.0.0 against 1.9.9 returns 1 at the major step.
            if (_major != version._major) return _major > version._major ? 1 : -1;
            if (_minor != version._minor) return _minor > version._minor ? 1 : -1;
            if (_patch != version._patch) return _patch > version._patch ? 1 : -1;
            bool emptyNull = string.IsNullOrEmpty(_suffix) && string.IsNullOrEmpty(version._suffix);
            if (_suffix == version._suffix || emptyNull) return 0;
            // When both suffixes are non-empty they are compared by ordinal, and Math.Sign reduces
            // the result to -1 or 1, so "a" against "b" gives -1.
            if (!string.IsNullOrEmpty(_suffix) && !string.IsNullOrEmpty(version._suffix))
                return Math.Sign(string.CompareOrdinal(_suffix, version._suffix));
            // When exactly one suffix is empty, that version sorts first, so 1.2.3 with no suffix
            // is less than 1.2.3 with "beta".
            return string.IsNullOrEmpty(_suffix) ? -1 : 1;
        }

        public static bool operator ==(CosmeticsVersion v1, CosmeticsVersion v2)
        {
            // Two nulls are equal; otherwise the typed Equals runs, and it returns false for a
            // null argument.
            return v1 is null ? v2 is null : v1.Equals(v2);
        }

        public static bool operator !=(CosmeticsVersion v1, CosmeticsVersion v2) => !(v1 == v2);

        public static bool operator <(CosmeticsVersion v1, CosmeticsVersion v2)
        {
            // Only a null left operand throws, because a null right operand makes CompareTo return
            // 1.
            if (v1 is null) throw new ArgumentNullException(nameof(v1));
            return v1.CompareTo(v2) < 0;
        }

        public static bool operator <=(CosmeticsVersion v1, CosmeticsVersion v2)
        {
            if (v1 is null) throw new ArgumentNullException(nameof(v1));
            return v1.CompareTo(v2) <= 0;
        }

        /// <summary>
        /// Swapping the operands lets &gt; and &gt;= reuse &lt; and &lt;=, so for these two it is
        /// the right operand that must not be null.
        /// </summary>
        public static bool operator >(CosmeticsVersion v1, CosmeticsVersion v2) => v2 < v1;

        public static bool operator >=(CosmeticsVersion v1, CosmeticsVersion v2) => v2 <= v1;
        
        public bool Equals(CosmeticsVersion other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            bool emptyNull = string.IsNullOrEmpty(_suffix) && string.IsNullOrEmpty(other._suffix);
            return _major == other._major
                && _minor == other._minor
                && _patch == other._patch
                && (_suffix == other._suffix || emptyNull);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so through this overload a subclass instance
            // is never equal to a base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((CosmeticsVersion)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The seed is multiplied by 397 and XORed with each field in turn, and unchecked
                // lets the products wrap on overflow.
                var hashCode = 486187739;
                hashCode = (hashCode * 397) ^ _major;
                hashCode = (hashCode * 397) ^ _minor;
                hashCode = (hashCode * 397) ^ _patch;
                hashCode = (hashCode * 397) ^ _suffix.GetHashCode();
                return hashCode;
            }
        }
    }
}
