/*
 * Holds the parameters used to build one fillet as nullable scalars and float arrays that
 * Newtonsoft.Json reads and writes under the names in ParameterKey, and compares two instances by
 * value. Equals(object), both operators and GetHashCode all lead to the typed Equals or to a hash
 * built from the same nine members, so instances that compare equal also hash alike.
 */
using System;
using FG.Common.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace FG.Common.LevelEditor.Serialization
{
    /// <summary>
    /// Serialises construction params for a UGCFilletData struct. Version
    /// is reserved for future use if we need to mutate this data structure.
    /// </summary>
    [Serializable]
    public class UGCFilletConstructionDataSchema : IEquatable<UGCFilletConstructionDataSchema>
    {
        /// <summary>
        /// Every scalar here is nullable, so a key missing from the JSON leaves the field null, and
        /// a null compares equal only to another null.
        /// </summary>
        [JsonProperty(ParameterKey.VersionKey)]
        public int? Version;

        [JsonProperty(ParameterKey.ConstructionTypeKey)]
        public int? ConstructionType;

        [JsonProperty(ParameterKey.EdgeIndexAKey)]
        public int? EdgeIndexA;

        [JsonProperty(ParameterKey.EdgeIndexBKey)]
        public int? EdgeIndexB;

        /// <summary>
        /// The three float arrays are compared through EqualityUtils.ArraysEqual and hashed through
        /// EqualityUtils.ArrayHashCode instead of by array reference.
        /// </summary>
        [JsonProperty(ParameterKey.SharedEdgeStartKey)]
        public float[] SharedEdgeStart;

        [JsonProperty(ParameterKey.SharedEdgeEndKey)]
        public float[] SharedEdgeEnd;

        [JsonProperty(ParameterKey.RadiusKey)]
        public float? Radius;

        [JsonProperty(ParameterKey.AngleKey)]
        public float? Angle;

        [JsonProperty(ParameterKey.UpKey)]
        public float[] Up;

        public override bool Equals(object obj)
        {
            return Equals(obj as UGCFilletConstructionDataSchema);
        }

        public bool Equals(UGCFilletConstructionDataSchema other)
        {
            // This goes through the overloaded == below, which calls static object.Equals; that
            // settles references and nulls before calling any Equals override, so it does not
            // recurse back here.
            if(other == null)
                return false;

            if(ReferenceEquals(this, other))
                return true;

            // Lifted == on the nullable fields is true when both sides are null, false when only
            // one is, and otherwise compares the values.
            return Version == other.Version && ConstructionType == other.ConstructionType && EdgeIndexA == other.EdgeIndexA && EdgeIndexB == other.EdgeIndexB && EqualityUtils.ArraysEqual(SharedEdgeStart, other.SharedEdgeStart) && EqualityUtils.ArraysEqual(SharedEdgeEnd, other.SharedEdgeEnd) && Radius == other.Radius && Angle == other.Angle && EqualityUtils.ArraysEqual(Up, other.Up);
        }

        public override int GetHashCode()
        {
            // An empty nullable hashes to 0, so a missing Version starts the hash at 0.
            int hash = Version.GetHashCode();
            // Worked example: Version null gives 0, and ConstructionType 2 gives (0*397)^2 = 2;
            // EdgeIndexA 1 then gives (2*397)^1 = 795. Large values wrap around in C#'s default
            // unchecked context.
            hash = (hash * 397) ^ ConstructionType.GetHashCode();
            hash = (hash * 397) ^ EdgeIndexA.GetHashCode();
            hash = (hash * 397) ^ EdgeIndexB.GetHashCode();
            hash = (hash * 397) ^ EqualityUtils.ArrayHashCode(SharedEdgeStart);
            hash = (hash * 397) ^ EqualityUtils.ArrayHashCode(SharedEdgeEnd);
            hash = (hash * 397) ^ Radius.GetHashCode();
            hash = (hash * 397) ^ Angle.GetHashCode();
            hash = (hash * 397) ^ EqualityUtils.ArrayHashCode(Up);
            return hash;
        }

        public static bool operator ==(UGCFilletConstructionDataSchema left, UGCFilletConstructionDataSchema right)
        {
            // Static object.Equals returns true for two nulls or the same reference and false when
            // one side is null; otherwise it calls left.Equals(right), which lands in the typed
            // Equals.
            return Equals(left, right);
        }

        public static bool operator !=(UGCFilletConstructionDataSchema left, UGCFilletConstructionDataSchema right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// These strings are the stored JSON property names, so renaming one means existing data
        /// saved under the old name no longer fills that field.
        /// </summary>
        public static class ParameterKey
        {
            public const string VersionKey = "Version";
            public const string ConstructionTypeKey = "ConstructionType";
            public const string EdgeIndexAKey = "EdgeIndexA";
            public const string EdgeIndexBKey = "EdgeIndexB";
            public const string SharedEdgeStartKey = "SharedEdgeStart";
            public const string SharedEdgeEndKey = "SharedEdgeEnd";
            public const string RadiusKey = "Radius";
            public const string AngleKey = "Angle";
            public const string UpKey = "Up";
        }
    }
}
