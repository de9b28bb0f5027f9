/*
 * Describes one fillet for JSON storage: its own ids, the ids of two placeables with an integer
 * for each, a nested construction schema, a colour swap index, a position array and a variant id.
 * Like the construction schema, it compares and hashes by value over all eleven members. The
 * nested construction is compared and hashed by that schema's own methods, so two fillets are
 * equal only when their construction data also match.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace FG.Common.LevelEditor.Serialization
{
    /// <summary>
    /// Version: reserved for future use if we need to mutate this data structure.
    /// </summary>
    [Serializable]
    public class UGCFilletDataSchema : IEquatable<UGCFilletDataSchema>
    {

        [JsonProperty(ParameterKey.VersionKey)]
        public int? Version;

        /// <summary>
        /// The JSON names differ from some field names: Guid is stored under "GUIDs" and OtherGuid
        /// under "Other Guid" with a space, so stored data must be matched by the ParameterKey
        /// strings.
        /// </summary>
        [JsonProperty(ParameterKey.GUIDsKey)]
        public Guid? Guid;

        [JsonProperty(ParameterKey.OtherGuidKey)]
        public Guid? OtherGuid;

        [JsonProperty(ParameterKey.PlaceableAGuidKey)]
        public Guid? PlaceableAGuid;

        [JsonProperty(ParameterKey.PlaceableBGuidKey)]
        public Guid? PlaceableBGuid;

        [JsonProperty(ParameterKey.FilletableIdAKey)]
        public int? FilletableIdA;

        [JsonProperty(ParameterKey.FilletableIdBKey)]
        public int? FilletableIdB;

        /// <summary>
        /// Null when the key is absent; both equality and hashing accept a null here.
        /// </summary>
        [JsonProperty(ParameterKey.ConstructionKey)]
        public UGCFilletConstructionDataSchema Construction;

        [JsonProperty(ParameterKey.ColourSwapIndexKey)]
        public int? ColourSwapIndex;

        [JsonProperty(ParameterKey.PositionKey)]
        public float[] Position;
        
        [JsonProperty(ParameterKey.VariantGuidKey)]
        public Guid? VariantGuid;

        public override bool Equals(object obj)
        {
            return Equals(obj as UGCFilletDataSchema);
        }

        public bool Equals(UGCFilletDataSchema other)
        {
            // As in the construction schema, this null test runs through the overloaded operator
            // and static object.Equals, which settle null without calling back into this method.
            if(other == null)
                return false;

            if(ReferenceEquals(this, other))
                return true;

            // Construction == other.Construction uses the construction schema's overloaded
            // operator, so it compares by value and treats two nulls as equal; the Guid? and int?
            // comparisons are lifted, so null matches only null.
            return Version == other.Version && Guid == other.Guid && OtherGuid == other.OtherGuid && PlaceableAGuid == other.PlaceableAGuid && PlaceableBGuid == other.PlaceableBGuid && FilletableIdA == other.FilletableIdA && FilletableIdB == other.FilletableIdB && Construction == other.Construction && ColourSwapIndex == other.ColourSwapIndex && EqualityUtils.ArraysEqual(Position, other.Position) && VariantGuid == other.VariantGuid;
        }

        public override int GetHashCode()
        {
            int hash = Version.GetHashCode();
            hash = (hash * 397) ^ Guid.GetHashCode();
            hash = (hash * 397) ^ OtherGuid.GetHashCode();
            hash = (hash * 397) ^ PlaceableAGuid.GetHashCode();
            hash = (hash * 397) ^ PlaceableBGuid.GetHashCode();
            hash = (hash * 397) ^ FilletableIdA.GetHashCode();
            hash = (hash * 397) ^ FilletableIdB.GetHashCode();
            // A null construction adds 0, just as the empty nullable fields do through
            // GetHashCode, so equal instances with missing members still hash alike.
            hash = (hash * 397) ^ (Construction != null ? Construction.GetHashCode() : 0);
            hash = (hash * 397) ^ ColourSwapIndex.GetHashCode();
            hash = (hash * 397) ^ EqualityUtils.ArrayHashCode(Position);
            hash = (hash * 397) ^ VariantGuid.GetHashCode();
            return hash;
        }

        public static bool operator ==(UGCFilletDataSchema left, UGCFilletDataSchema right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(UGCFilletDataSchema left, UGCFilletDataSchema right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Changing any of these strings changes the stored key, and earlier saved data would then
        /// leave that field null.
        /// </summary>
        public static class ParameterKey
        {
            public const string VersionKey = "Version";
            public const string GUIDsKey = "GUIDs";
            public const string OtherGuidKey = "Other Guid";
            public const string PlaceableAGuidKey = "PlaceableAGuid";
            public const string PlaceableBGuidKey = "PlaceableBGuid";
            public const string FilletableIdAKey = "FilletableIdA";
            public const string FilletableIdBKey = "FilletableIdB";
            public const string ConstructionKey = "Construction";
            public const string ColourSwapIndexKey = "ColourSwapIndex";
            public const string PositionKey = "Position";
            public const string VariantGuidKey = "VariantGuid";
        }

    }
}
