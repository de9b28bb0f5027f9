/*
 * Holds a level's saved camera view: a position array, a pitch-and-yaw array and an optional
 * distance, written to JSON under the quoted property names. It gives the record value equality,
 * so two camera records loaded separately compare equal when their contents match. Equality and
 * hashing both go through EqualityUtils for the arrays, so equal records hash alike.
 */
using System;
using Newtonsoft.Json;

namespace FG.Common.LevelEditor.Serialization {
    [Serializable]
    public class UGCCameraDataSchema : IEquatable<UGCCameraDataSchema> {
        [JsonProperty("Position")]
        public float[] Position;

        [JsonProperty("Pitch and Yaw")]
        public float[] PitchAndYaw;

        [JsonProperty("Distance")]
        public float? Distance;

        public bool Equals(UGCCameraDataSchema other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Nullable.Equals treats two missing distances as equal, and a missing distance as
            // unequal to any set value.
            return EqualityUtils.ArraysEqual(Position, other.Position) &&
                   EqualityUtils.ArraysEqual(PitchAndYaw, other.PitchAndYaw) &&
                   Nullable.Equals(Distance, other.Distance);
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

            return Equals((UGCCameraDataSchema)obj);
        }

        public override int GetHashCode() {
            unchecked {
                // The unchecked block lets the multiply-by-397 mixing wrap on overflow instead of
                // throwing.
                var hashCode = EqualityUtils.ArrayHashCode(Position);
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(PitchAndYaw);
                // A null Distance hashes to 0.
                hashCode = (hashCode * 397) ^ Distance.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(UGCCameraDataSchema left, UGCCameraDataSchema right) {
            // Static object.Equals returns true for two nulls and false for one null before
            // calling the instance Equals, which avoids recursing into this operator.
            return Equals(left, right);
        }

        public static bool operator !=(UGCCameraDataSchema left, UGCCameraDataSchema right) {
            return !Equals(left, right);
        }
    }
}
