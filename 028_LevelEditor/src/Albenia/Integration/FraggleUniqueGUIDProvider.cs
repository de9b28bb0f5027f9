using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

namespace Albenia.Integration
{
    /// <summary>
    /// Hands out network and geometry IDs that are unique within one level load, starting from a
    /// hash of the owning GameObject.
    /// </summary>
    public static class FraggleUniqueGUIDProvider
    {
        // Need to have a set of UniqueIDs as each ID can be (theoretically) mapped multiple times for a single game object.
        // This list contains `UniqueIdComponents` as well as `MIVAREXNetObjects`
        private static HashSet<uint> _uniqueIds = new HashSet<uint>();
        
        public static void ClearCachedHashes() => _uniqueIds.Clear();

        /// <summary>
        /// A clash is resolved by probing upward from the hashed ID, up to 10000 steps. Say the
        /// hash gives 500 and both 500 and 501 are taken: the result is 502. Running out of
        /// attempts returns 0, which the loader treats as unassigned.
        /// </summary>
        public static uint GetNewUniqueID(GameObject owner)
        {
            // A null static ID becomes 0 before probing.
            var uniqueId = (uint) (LevelLoader.GetStaticIDFromHashcode(owner.GetHashCode()) ?? 0);

            var maxAttempts = 10000;

            while (_uniqueIds.Contains(uniqueId) && maxAttempts-- > 0)
            {
                uniqueId++;
            }

            // The loop's post-decrement leaves maxAttempts at -1 only when every attempt hit a
            // taken ID.
            if (maxAttempts < 0)
            {
                GDbg.DebugLogError("Error while trying to get an Unique Id. Max num of attempts reached.");

                return 0;
            }

            _uniqueIds.Add(uniqueId);

            return uniqueId;
        }
    }
}
