/*
 * Records one undoable level-editor change as the object's serialized state before and after it,
 * plus flags for multi-selection and changed children and an optional fillet-deletion record. All
 * of these are written to JSON under the quoted names. Equals, GetHashCode and the operators give
 * the record value semantics over the same five fields, so equal records hash alike.
 */
using System;
using Newtonsoft.Json;

namespace FG.Common.LevelEditor.Undo.Serialization {
    [Serializable]
    public class UGCChangeDataSchema : IEquatable<UGCChangeDataSchema> {
        [JsonProperty("Before")]
        public FG.Common.LevelEditor.Serialization.UGCObjectDataSchema Before;

        [JsonProperty("After")]
        public FG.Common.LevelEditor.Serialization.UGCObjectDataSchema After;

        [JsonProperty("Multi Select")]
        public bool MultiSelect;

        [JsonProperty("Children Changed")]
        public bool ChildrenChanged;

        [JsonProperty("Delete Fillet")]
        public UGCDeleteFilletSchema DeleteFillet;

        public bool Equals(UGCChangeDataSchema other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Static object.Equals returns true for two nulls and false for one null, and
            // otherwise defers to the snapshot's own Equals override, so either snapshot may be
            // null.
            return Equals(Before, other.Before) &&
                   Equals(After, other.After) &&
                   MultiSelect == other.MultiSelect &&
                   ChildrenChanged == other.ChildrenChanged &&
                   DeleteFillet == other.DeleteFillet;
        }

        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // The exact runtime type must match, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != this.GetType()) {
                return false;
            }

            return Equals((UGCChangeDataSchema)obj);
        }

        public override int GetHashCode() {
            unchecked {
                // Null fields contribute 0, so records with a missing snapshot still hash. Each
                // step multiplies the running value by 397 and XORs in the next field, and the
                // result wraps inside the unchecked block.
                var hashCode = Before != null ? Before.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (After != null ? After.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ MultiSelect.GetHashCode();
                hashCode = (hashCode * 397) ^ ChildrenChanged.GetHashCode();
                hashCode = (hashCode * 397) ^ (DeleteFillet != null ? DeleteFillet.GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(UGCChangeDataSchema left, UGCChangeDataSchema right) {
            // Routing through static Equals avoids calling == recursively and makes two null
            // operands equal.
            return Equals(left, right);
        }

        public static bool operator !=(UGCChangeDataSchema left, UGCChangeDataSchema right) {
            return !Equals(left, right);
        }
    }
}
