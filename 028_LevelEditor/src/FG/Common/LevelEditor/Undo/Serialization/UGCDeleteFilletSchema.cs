/*
 * Serialises the data kept for a fillet deletion in the undo system: the deleted fillet's data,
 * separate prevented-fillet data and a version. It compares by value by handing each nested schema
 * to its own Equals and GetHashCode, with a pair of nulls counted as equal.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace FG.Common.LevelEditor.Undo.Serialization
{
    [Serializable]
    public class UGCDeleteFilletSchema : IEquatable<UGCDeleteFilletSchema>
    {
        [JsonProperty(ParameterKey.VersionKey)]
        public int? Version;

        [JsonProperty(ParameterKey.FilletDataKey)]
        public FG.Common.LevelEditor.Serialization.UGCFilletDataSchema FilletData { get; set; }

        [JsonProperty(ParameterKey.PreventedFilletDataKey)]
        public FG.Common.LevelEditor.Serialization.UGCPreventedFilletDataSchema PreventedFilletData { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as UGCDeleteFilletSchema);
        }

        public bool Equals(UGCDeleteFilletSchema other)
        {
            if(other == null)
                return false;

            if(ReferenceEquals(this, other))
                return true;

            // Each nested member matches when both are null or when the left one's Equals accepts
            // the right; a null on only one side gives false.
            return Version == other.Version && (FilletData != null ? FilletData.Equals(other.FilletData) : other.FilletData == null) && (PreventedFilletData != null ? PreventedFilletData.Equals(other.PreventedFilletData) : other.PreventedFilletData == null);
        }

        public override int GetHashCode()
        {
            int hash = Version.GetHashCode();
            // Null members are skipped rather than mixed in as 0, so a null FilletData leaves the
            // hash unchanged at that step.
            if(FilletData != null)
                hash = (hash * 397) ^ FilletData.GetHashCode();
            if(PreventedFilletData != null)
                hash = (hash * 397) ^ PreventedFilletData.GetHashCode();
            return hash;
        }

        public static bool operator ==(UGCDeleteFilletSchema left, UGCDeleteFilletSchema right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(UGCDeleteFilletSchema left, UGCDeleteFilletSchema right)
        {
            return !Equals(left, right);
        }

        public static class ParameterKey
        {
            public const string VersionKey = "Version";
            public const string FilletDataKey = "FilletData";
            /// <summary>
            /// The JSON key is "PreventedFillet", not the property name.
            /// </summary>
            public const string PreventedFilletDataKey = "PreventedFillet";
        }
    }
}
