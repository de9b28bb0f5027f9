/*
 * Captures, for the undo system, the fillet data attached to one placeable as an array, so it can
 * be stored as JSON and compared with another snapshot. Two snapshots are equal only with the same
 * placeable id and the same fillets in the same order.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;

namespace FG.Common.LevelEditor.Undo.Serialization
{
    [Serializable]
    public class UGCFilletSnapshotSchema : IEquatable<UGCFilletSnapshotSchema>
    {
        public static class ParameterKey
        {
            public const string PlaceableGuidKey = "PlaceableGuid";
            public const string FilletDataKey = "FilletData";
        }
        
        [JsonProperty(ParameterKey.PlaceableGuidKey)]
        [CanBeNull]
        public Guid? PlaceableGuid;
        
        [JsonProperty(ParameterKey.FilletDataKey)]
        public FG.Common.LevelEditor.Serialization.UGCFilletDataSchema[] FilletData;

        public override bool Equals(object obj)
        {
            return Equals(obj as UGCFilletSnapshotSchema);
        }

        public bool Equals(UGCFilletSnapshotSchema other)
        {
            if(other == null)
                return false;

            if(ReferenceEquals(this, other))
                return true;

            // SequenceEqual uses the default comparer, which calls UGCFilletDataSchema's typed
            // Equals element by element, so order matters: [A, B] differs from [B, A]. Null
            // elements match only nulls.
            return PlaceableGuid.Equals(other.PlaceableGuid) && (FilletData != null ? other.FilletData != null && FilletData.SequenceEqual(other.FilletData) : other.FilletData == null);
        }

        public override int GetHashCode()
        {
            // The fold is order-sensitive like the equality: each step multiplies by 397 before
            // XORing in the next element, and a null element adds 0 but still shifts the hash.
            int hash = PlaceableGuid.GetHashCode();
            if(FilletData != null)
                foreach(var fillet in FilletData)
                    hash = (hash * 397) ^ (fillet != null ? fillet.GetHashCode() : 0);
            return hash;
        }

        public static bool operator ==(UGCFilletSnapshotSchema left, UGCFilletSnapshotSchema right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(UGCFilletSnapshotSchema left, UGCFilletSnapshotSchema right)
        {
            return !Equals(left, right);
        }
    }
}
