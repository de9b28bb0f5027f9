/*
 * Identifies a level by share code and optional version, and treats version 0 the same as no
 * version.
 */
using UnityEngine;

namespace FG.Common
{
    public class LevelLookupKey
    {
        public string ShareCode;
        public int? Version;

        public LevelLookupKey(string shareCode, int? version = null)
        {
            ShareCode = shareCode;
            // For example, new LevelLookupKey(code, 0) and new LevelLookupKey(code) both store a
            // null Version.
            Version = version == 0 ? null : version;
        }
    }
}
