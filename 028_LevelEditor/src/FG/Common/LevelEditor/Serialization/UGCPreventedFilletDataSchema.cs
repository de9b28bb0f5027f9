/*
 * Describes one prevented fillet between two placeables, with a GUID, filletable id and edge index
 * for each side, plus a version and construction type, all readable from and writable to JSON.
 * Every field is nullable, so JSON properties that are absent stay null. Equality and hashing
 * compare the eight named fields by value and ignore the extension data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FG.Common.LevelEditor.Serialization
{
    [Serializable]
    public class UGCPreventedFilletDataSchema : IEquatable<UGCPreventedFilletDataSchema>
    {
        /// <summary>
        /// Holds the same strings as the JsonProperty attributes below, so renaming one without the
        /// other makes them disagree.
        /// </summary>
        public static class ParameterKey
        {
            public const string VersionKey = "Version";
            public const string PlaceableAGuidKey = "PlaceableAGuid";
            public const string PlaceableBGuidKey = "PlaceableBGuid";
            public const string FilletableIdAKey = "FilletableIdA";
            public const string FilletableIdBKey = "FilletableIdB";
            public const string ConstructionTypeKey = "ConstructionType";
            public const string EdgeIndexAKey = "EdgeIndexA";
            public const string EdgeIndexBKey = "EdgeIndexB";
        }

        [JsonProperty("Version")]
        public int? Version;

        [JsonProperty("PlaceableAGuid")]
        public Guid? PlaceableAGuid;

        [JsonProperty("PlaceableBGuid")]
        public Guid? PlaceableBGuid;

        [JsonProperty("FilletableIdA")]
        public int? FilletableIdA;

        [JsonProperty("FilletableIdB")]
        public int? FilletableIdB;

        [JsonProperty("ConstructionType")]
        public int? ConstructionType;

        [JsonProperty("EdgeIndexA")]
        public int? EdgeIndexA;

        [JsonProperty("EdgeIndexB")]
        public int? EdgeIndexB;

        /// <summary>
        /// Newtonsoft puts JSON properties that match no member here and writes them back out on
        /// serialization.
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, object> _extensionData { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as UGCPreventedFilletDataSchema);
        }

        public bool Equals(UGCPreventedFilletDataSchema other)
        {
            // Casting to object compares references directly instead of going through the
            // overloaded operator.
            if ((object)other == null)
            {
                return false;
            }

            if ((object)this == (object)other)
            {
                return true;
            }

            // Lifted nullable comparison treats two nulls as equal and a null against a value as
            // unequal.
            return Version == other.Version &&
                   PlaceableAGuid == other.PlaceableAGuid &&
                   PlaceableBGuid == other.PlaceableBGuid &&
                   FilletableIdA == other.FilletableIdA &&
                   FilletableIdB == other.FilletableIdB &&
                   ConstructionType == other.ConstructionType &&
                   EdgeIndexA == other.EdgeIndexA &&
                   EdgeIndexB == other.EdgeIndexB;
        }

        public override int GetHashCode()
        {
            // A null field hashes to 0. Multiplying by 397 before each XOR makes field order
            // matter, and overflow wraps in the default unchecked context.
            int hash = Version.GetHashCode();
            hash = (hash * 397) ^ PlaceableAGuid.GetHashCode();
            hash = (hash * 397) ^ PlaceableBGuid.GetHashCode();
            hash = (hash * 397) ^ FilletableIdA.GetHashCode();
            hash = (hash * 397) ^ FilletableIdB.GetHashCode();
            hash = (hash * 397) ^ ConstructionType.GetHashCode();
            hash = (hash * 397) ^ EdgeIndexA.GetHashCode();
            hash = (hash * 397) ^ EdgeIndexB.GetHashCode();
            return hash;
        }

        public static bool operator ==(UGCPreventedFilletDataSchema left, UGCPreventedFilletDataSchema right)
        {
            // object.Equals returns true for two nulls and false for one null. Otherwise it calls
            // the Equals override above.
            return object.Equals(left, right);
        }

        public static bool operator !=(UGCPreventedFilletDataSchema left, UGCPreventedFilletDataSchema right)
        {
            return !object.Equals(left, right);
        }
    }
}
