/*
 * Holds one editor-built level as a serializable record. Newtonsoft.Json reads and writes it
 * through the exact key strings in its JsonProperty attributes, and Unity's serializer sees the
 * subset of fields it supports. Nested camera, object, fillet and prevented-fillet schemas carry
 * the level's contents. ParameterKey repeats the key strings as constants for code that addresses
 * properties by name. Equality and hashing walk every field, the obsolete private ones included,
 * and the == and != operators route through that same comparison.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace FG.Common.LevelEditor.Serialization
{
    /// <summary>
    /// Unity handles the public fields of types it supports, plus private ones marked
    /// SerializeField, while Newtonsoft handles every field that has a JsonProperty attribute,
    /// private or not.
    /// </summary>
    [System.Serializable]
    public class UGCLevelDataSchema : System.IEquatable<UGCLevelDataSchema>
    {
        #region Obsolete level data properties

        /// <summary>
        /// These private fields still go to and from JSON because Newtonsoft honours JsonProperty
        /// on private members, so older saved levels keep their values and still count in equality
        /// and hashing.
        /// </summary>
        [JsonProperty(ParameterKey.LevelNameKey)] [System.Obsolete("To be deprecated when the schema is updated.")]
        private string LevelName;

        [JsonProperty(ParameterKey.LevelDescriptionKey)] [System.Obsolete("To be deprecated when the schema is updated.")]
        private string LevelDescription;

        /// <summary>
        /// Unlike LevelName and LevelDescription, this field and Creator also carry SerializeField,
        /// so Unity serializes them despite being private.
        /// </summary>
        [JsonProperty(ParameterKey.ShareCodeKey)] [System.Obsolete("To be deprecated when the schema is updated.")] [SerializeField]
        private string ShareCode;

        [JsonProperty(ParameterKey.CreatorKey)] [System.Obsolete("To be deprecated when the schema is updated.")] [SerializeField]
        private string Creator;
        
        /// <summary>
        /// Stays null when a level's JSON lacks this key.
        /// </summary>
        [JsonProperty(ParameterKey.NoofQualifiersKey)] [System.Obsolete("This field is now stored in the level metadata (Please see LevelVersionMetadataDto.QualificationPercentage)")]
        private float? NumberOfQualifiers;
        
        [JsonProperty(ParameterKey.TimeLimitKey)] [System.Obsolete("This field is now stored in the level metadata (Please see LevelVersionMetadataDto.TimeLimitSeconds)")]
        private float? TimeLimit;

        #endregion
        
        /// <summary>
        /// Each key string must match the saved JSON keys, spaces included; renaming the C# field
        /// is harmless, but changing the string stops existing data from binding and leaves the
        /// field at its default.
        /// </summary>
        [JsonProperty("Version")]
        public string Version;
        /// <summary>
        /// Nullable types let a missing key read as null rather than false or zero, so an unset
        /// value differs from a stored default; Unity's serializer skips nullable value types, so
        /// these fields persist only through JSON.
        /// </summary>
        [JsonProperty("Test Mode Completed")]
        public bool? TestModeCompleted;
        [JsonProperty("Level Theme ID")]
        public string LevelThemeID;
        [JsonProperty("Level Published")]
        public bool? LevelPublished;
        [JsonProperty("Level Music")]
        public string LevelMusic;
        [JsonProperty("Budget")]
        public int? Budget;
        /// <summary>
        /// The field name and the key differ; in GetHashCode the name refers to this string field,
        /// so its string hash is what gets mixed in.
        /// </summary>
        [JsonProperty("What does the bean say")]
        public string HashCode;
        [JsonProperty("SkyboxId")]
        public string SkyboxID;
        [JsonProperty("Game Mode ID")]
        public string GameModeID;
        [JsonProperty("Max Capacity")]
        public int? MaxCapacity;
        [JsonProperty("No of Winners")]
        public int? NumberOfWinners;
        [JsonProperty("No of Eliminations")]
        public float? NumberOfEliminations;
        [JsonProperty("Slime Height")]
        public float? SlimeHeight;
        [JsonProperty("Slime Speed")]
        public float? SlimeSpeed;
        [JsonProperty("Time of Day")]
        public string TimeOfDay;
        /// <summary>
        /// Compared in Equals through the camera schema's own Equals, with null on both sides
        /// counting as equal.
        /// </summary>
        [JsonProperty("Camera")]
        public UGCCameraDataSchema Camera;
        /// <summary>
        /// Newtonsoft writes a byte array as a base64 string; HideInInspector only hides it in the
        /// Inspector and does not stop serialization.
        /// </summary>
        [JsonProperty("Button Thumbnail")][HideInInspector]
        public byte[] ButtonThumbnail;
        [JsonProperty("Floors")]
        public UGCObjectDataSchema[] Floors;
        [JsonProperty("Separate Triggers")]
        public UGCObjectDataSchema[] SeparateTriggers;
        [JsonProperty("Other Objects")]
        public UGCObjectDataSchema[] OtherObjects;
        [JsonProperty("Fillets")]
        public UGCFilletDataSchema[] Fillets;
        [JsonProperty("PreventedFillets")]
        public UGCPreventedFilletDataSchema[] PreventedFillets;
        [JsonProperty("FirstBuildSessionId")]
        public string FirstBuildSessionId;
        [JsonProperty("LevelCreationTimestamp")]
        public ulong? LevelCreationTimestamp;
        [JsonProperty("LevelSavedAtTimestamp")]
        public ulong? LevelSavedAtTimestamp;
        [JsonProperty("LevelLastModifiedAtTimestamp")]
        public ulong? LevelLastModifiedAtTimestamp;
        [JsonProperty("LevelPublishedAtTimestamp")]
        public ulong? LevelPublishedAtTimestamp;
        [JsonProperty("LevelNameIsCustom")]
        public bool? LevelNameIsCustom;
        [JsonProperty("LevelDescriptionIsCustom")]
        public bool? LevelDescriptionIsCustom;
        [JsonProperty("Min Capacity")] 
        public int? MinCapacity;

        /// <summary>
        /// The values must stay identical to the matching JsonProperty strings, and several of
        /// those attributes use these constants directly.
        /// </summary>
        public static class ParameterKey
        {
            public const string VersionKey = "Version";
            [System.Obsolete("To be deprecated when the schema is updated.")]
            internal const string LevelNameKey = "Level Name";
            public const string TestModeCompletedKey = "Test Mode Completed";
            /// <summary>
            /// No field in this class binds to this key or to GameModeKey; the fields use the
            /// ID-based keys instead.
            /// </summary>
            [System.Obsolete("Please use LevelThemeIDKey - To be deprecated when the schema is updated.")]
            public const string LevelThemeKey = "Level Theme";
            public const string LevelThemeIDKey = "Level Theme ID";
            public const string LevelPublishedKey = "Level Published";
            [System.Obsolete("To be deprecated when the schema is updated.")]
            internal const string LevelDescriptionKey = "Level Description";
            public const string LevelMusicKey = "Level Music";
            [System.Obsolete("To be deprecated when the schema is updated.")]
            public const string ShareCodeKey = "Share Code";
            [System.Obsolete("To be deprecated when the schema is updated.")]
            public const string CreatorKey = "Creator";
            public const string BudgetKey = "Budget";
            public const string WhatdoesthebeansayKey = "What does the bean say";
            [System.Obsolete("Please use GameModeIDKey - To be deprecated when the schema is updated.")]
            public const string GameModeKey = "Game Mode";
            public const string GameModeIDKey = "Game Mode ID";
            public const string MaxCapacityKey = "Max Capacity";
            public const string NoofWinnersKey = "No of Winners";
            [System.Obsolete("This field is now stored in the level metadata (Please see LevelVersionMetadataDto.QualificationPercentage)")]
            public const string NoofQualifiersKey = "No of Qualifiers";
            public const string NoofEliminationsKey = "No of Eliminations";
            [System.Obsolete("This field is now stored in the level metadata (Please see LevelVersionMetadataDto.TimeLimitSeconds)")]
            public const string TimeLimitKey = "Time Limit";
            public const string SlimeHeightKey = "Slime Height";
            public const string SlimeSpeedKey = "Slime Speed";
            public const string TimeofDayKey = "Time of Day";
            public const string CameraKey = "Camera";
            public const string ButtonThumbnailKey = "Button Thumbnail";
            public const string FloorsKey = "Floors";
            public const string SeparateTriggersKey = "Separate Triggers";
            public const string OtherObjectsKey = "Other Objects";
            public const string FirstBuildSessionIdKey = "FirstBuildSessionId";
            public const string LevelCreationTimestampKey = "LevelCreationTimestamp";
            public const string LevelSavedAtTimestampKey = "LevelSavedAtTimestamp";
            public const string LevelLastModifiedAtTimestampKey = "LevelLastModifiedAtTimestamp";
            public const string LevelPublishedAtTimestampKey = "LevelPublishedAtTimestamp";
            public const string LevelNameIsCustomKey = "LevelNameIsCustom";
            public const string LevelDescriptionIsCustomKey = "LevelDescriptionIsCustom";
            public const string MinCapacityKey = "Min Capacity";
            public const string FilletsKey = "Fillets";
            public const string PreventedFilletsKey = "PreventedFillets";
            public const string SkyboxId = "SkyboxId"; 
        }

        #region Comparison

        public override bool Equals(object obj)
        {
            // ReferenceEquals avoids the overloaded == operator, which would route back through
            // Equals.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type comparison means a subclass instance never equals a base instance,
            // even with identical fields.
            if (obj.GetType() != GetType()) return false;
            return Equals((UGCLevelDataSchema) obj);
        }

        public bool Equals(UGCLevelDataSchema other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Strings and nullable ints, bools and timestamps use ==, where two nulls are equal
            // and null against a value is not. The float fields use Nullable.Equals, which treats
            // NaN as equal to NaN, although NaN == NaN is false. A level with NaN in SlimeHeight
            // therefore still equals itself, which GetHashCode consistency needs.
            return Version == other.Version && LevelName == other.LevelName && TestModeCompleted == other.TestModeCompleted && LevelThemeID == other.LevelThemeID && LevelPublished == other.LevelPublished && LevelDescription == other.LevelDescription && LevelMusic == other.LevelMusic && ShareCode == other.ShareCode && Creator == other.Creator && Budget == other.Budget && HashCode == other.HashCode && Equals(SkyboxID, other.SkyboxID) && GameModeID == other.GameModeID && MaxCapacity == other.MaxCapacity && NumberOfWinners == other.NumberOfWinners && System.Nullable.Equals(NumberOfQualifiers, other.NumberOfQualifiers) && System.Nullable.Equals(NumberOfEliminations, other.NumberOfEliminations) && System.Nullable.Equals(TimeLimit, other.TimeLimit) && System.Nullable.Equals(SlimeHeight, other.SlimeHeight) && System.Nullable.Equals(SlimeSpeed, other.SlimeSpeed) && TimeOfDay == other.TimeOfDay && Equals(Camera, other.Camera) && EqualityUtils.ArraysEqual(ButtonThumbnail, other.ButtonThumbnail) && EqualityUtils.ArraysEqual(Floors, other.Floors) && EqualityUtils.ArraysEqual(SeparateTriggers, other.SeparateTriggers) && EqualityUtils.ArraysEqual(OtherObjects, other.OtherObjects) && EqualityUtils.ArraysEqual(Fillets, other.Fillets) && EqualityUtils.ArraysEqual(PreventedFillets, other.PreventedFillets) && FirstBuildSessionId == other.FirstBuildSessionId && LevelCreationTimestamp == other.LevelCreationTimestamp && LevelSavedAtTimestamp == other.LevelSavedAtTimestamp && LevelLastModifiedAtTimestamp == other.LevelLastModifiedAtTimestamp && LevelPublishedAtTimestamp == other.LevelPublishedAtTimestamp && LevelNameIsCustom == other.LevelNameIsCustom && LevelDescriptionIsCustom == other.LevelDescriptionIsCustom && MinCapacity == other.MinCapacity;
        }

        /// <summary>
        /// Mixes in every field that Equals compares, in a fixed order. All fields are public and
        /// mutable, so an instance used as a dictionary key or set member must not change while it
        /// is stored.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply by 397 wrap around instead of throwing when the
            // running value overflows int.
            unchecked
            {
                // Null references and null nullables contribute zero. For example, with only
                // TestModeCompleted set to true, the value is 0 after Version and LevelName and
                // becomes 0 ^ 1 = 1 at the boolean. It is then 1 * 397 = 397 at the next step and
                // keeps being multiplied by 397 after that.
                int hashCode = (Version != null ? Version.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LevelName != null ? LevelName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ TestModeCompleted.GetHashCode();
                hashCode = (hashCode * 397) ^ (LevelThemeID != null ? LevelThemeID.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ LevelPublished.GetHashCode();
                hashCode = (hashCode * 397) ^ (LevelDescription != null ? LevelDescription.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LevelMusic != null ? LevelMusic.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ShareCode != null ? ShareCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Creator != null ? Creator.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Budget.GetHashCode();
                hashCode = (hashCode * 397) ^ (HashCode != null ? HashCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SkyboxID != null ? SkyboxID.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (GameModeID != null ? GameModeID.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ MaxCapacity.GetHashCode();
                hashCode = (hashCode * 397) ^ NumberOfWinners.GetHashCode();
                hashCode = (hashCode * 397) ^ NumberOfQualifiers.GetHashCode();
                hashCode = (hashCode * 397) ^ NumberOfEliminations.GetHashCode();
                hashCode = (hashCode * 397) ^ TimeLimit.GetHashCode();
                hashCode = (hashCode * 397) ^ SlimeHeight.GetHashCode();
                hashCode = (hashCode * 397) ^ SlimeSpeed.GetHashCode();
                hashCode = (hashCode * 397) ^ (TimeOfDay != null ? TimeOfDay.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Camera != null ? Camera.GetHashCode() : 0);
                // Array contributions come from EqualityUtils.ArrayHashCode, paired with the
                // ArraysEqual calls that Equals uses for these same fields.
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(ButtonThumbnail);
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(Floors);
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(SeparateTriggers);
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(OtherObjects);
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(Fillets);
                hashCode = (hashCode * 397) ^ EqualityUtils.ArrayHashCode(PreventedFillets);
                hashCode = (hashCode * 397) ^ (FirstBuildSessionId != null ? FirstBuildSessionId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ LevelCreationTimestamp.GetHashCode();
                hashCode = (hashCode * 397) ^ LevelSavedAtTimestamp.GetHashCode();
                hashCode = (hashCode * 397) ^ LevelLastModifiedAtTimestamp.GetHashCode();
                hashCode = (hashCode * 397) ^ LevelPublishedAtTimestamp.GetHashCode();
                hashCode = (hashCode * 397) ^ LevelNameIsCustom.GetHashCode();
                hashCode = (hashCode * 397) ^ LevelDescriptionIsCustom.GetHashCode();
                hashCode = (hashCode * 397) ^ MinCapacity.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Calls the static object.Equals, which returns true for two nulls and false when only one
        /// side is null; otherwise it calls the overridden Equals. Using == on the operands here
        /// would recurse into this operator.
        /// </summary>
        public static bool operator ==(UGCLevelDataSchema left, UGCLevelDataSchema right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// The exact negation of ==, so the two operators can never disagree.
        /// </summary>
        public static bool operator !=(UGCLevelDataSchema left, UGCLevelDataSchema right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
