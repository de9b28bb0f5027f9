/*
 * Keeps downloaded round pools in memory, keyed by pool id, and announces every change with a
 * DiscoveryDataUpdatedEvent. Each update converts DTOs through RoundPoolDataAdapter and stores
 * them via AddRoundPool. It can then prune levels that appear in several discovery sections of the
 * show selector data, and it broadcasts last. The event carries the cache's own dictionary, so
 * listeners read the same instance that later updates change.
 */
using FG.Common.UGCNetworking;
using System.Collections;
using System.Collections.Generic;
using FG.Common;

namespace BrisaRa.Discovery
{
    public struct DiscoveryDataUpdatedEvent : Events.IEvent
    {
        public Dictionary<string, RoundPoolData> RoundPools { get; }

        public DiscoveryDataUpdatedEvent(Dictionary<string, RoundPoolData> roundPools)
        {
            RoundPools = roundPools;
        }
    }

    public class DiscoveryDataRuntimeCache : IDiscoveryDataCache<RoundPoolDto, RoundPoolData>
    {
        public Dictionary<string, RoundPoolData> RoundPools { get; }

        public DiscoveryDataRuntimeCache()
        {
            RoundPools = new Dictionary<string, RoundPoolData>();
        }

        public void UpdateRoundPool(RoundPoolDto roundPoolDto)
        {
            UpdateRoundPoolAndRemoveDuplicates(roundPoolDto);
        }

        /// <summary>
        /// A null DTO or null section data only skips its own step; the broadcast still happens, so
        /// a call with both null still notifies listeners.
        /// </summary>
        public void UpdateRoundPoolAndRemoveDuplicates(RoundPoolDto roundPoolDto, FG.Common.CMS.ShowSelectorSectionData showSelectorSectionData = null)
        {
            if (roundPoolDto != null)
            {
                AddRoundPool(RoundPoolDataAdapter.ToRoundPoolData(roundPoolDto));
            }

            if (showSelectorSectionData != null)
            {
                RemoveDuplicates(showSelectorSectionData);
            }
            
            Events.Broadcaster.Instance.Broadcast(new DiscoveryDataUpdatedEvent(RoundPools));
        }

        public void UpdateRoundPools(IList<RoundPoolDto> roundPoolDtos)
        {
            UpdateRoundPoolsAndRemoveDuplicates(roundPoolDtos);
        }

        public void UpdateRoundPoolsAndRemoveDuplicates(IList<RoundPoolDto> roundPoolDtos, FG.Common.CMS.ShowSelectorSectionData showSelectorSectionData = null)
        {
            if (!roundPoolDtos.IsNullOrEmpty())
            {
                foreach (RoundPoolDto roundPool in roundPoolDtos)
                {
                    if (roundPool != null)
                    {
                        AddRoundPool(RoundPoolDataAdapter.ToRoundPoolData(roundPool));
                    }
                }
            }
            if (showSelectorSectionData != null)
            {
                RemoveDuplicates(showSelectorSectionData);
            }
            Events.Broadcaster.Instance.Broadcast(new DiscoveryDataUpdatedEvent(RoundPools));
        }

        public void AddRoundPool(RoundPoolData roundPool)
        {
            // Indexer assignment replaces an existing entry with the same Id instead of throwing,
            // so a refreshed pool overwrites its older copy; roundPool must not be null.
            RoundPools[roundPool.Id] = roundPool;
        }

        /// <summary>
        /// Walks the discovery sections in the order the section data enumerates them and records,
        /// for each level share code, which section owns it. A later section holding the same level
        /// either takes ownership or loses its copy, depending on both sections' duplicate flags
        /// and priorities.
        /// </summary>
        private void RemoveDuplicates(FG.Common.CMS.ShowSelectorSectionData showSelectorSectionData)
        {
            var indexedSectionLevels = new Dictionary<string, FG.Common.CMS.SectionContainer>(); //<share_code, SectionContainer>

            foreach (var section in showSelectorSectionData.Values)
            {
                if (!section.Section.IsDiscoverySection)
                {
                    continue;
                }

                FG.Common.CMS.SectionContainer sectionSchema = section.Section;

                RoundPoolData roundPoolData = GetRoundPoolDataById(sectionSchema.DiscoveryQuery.Id);

                if (roundPoolData == null)
                {
                    continue;
                }

                var levelsToRemove = new List<RoundPoolLevelData>();

                // Iterates a copy because DeleteLevelInRound can remove entries from a pool's
                // Levels during the loop, including this pool when an earlier section uses the
                // same query id.
                foreach (var roundPoolLevelData in new List<RoundPoolLevelData>(roundPoolData.Levels))
                {
                    if (indexedSectionLevels.TryGetValue(roundPoolLevelData.LevelInfo.ShareCode, out var indexedLevel))
                    {
                        // Example: a share code is seen first in section A (priority 1, duplicates
                        // not allowed) and now in B (priority 2), so A's copy is deleted and B
                        // becomes owner. With B at priority 0 this test fails, and if B disallows
                        // duplicates, B's copy is queued for removal. If A allows duplicates, B
                        // keeps its copy only when B allows them too.
                        if (!indexedLevel.DiscoveryDuplicatedAllowed &&
                            (sectionSchema.DiscoveryDuplicatedAllowed ||
                             indexedLevel.DiscoverySectionPriority < sectionSchema.DiscoverySectionPriority))
                        {
                            // Indexed shouldn't be duplicated, and we either allowed duplication or our
                            // level section has higher priority — replace the indexed level with the current one.
                            DeleteLevelInRound(GetRoundPoolDataById(indexedLevel.DiscoveryQuery.Id), roundPoolLevelData);
                            indexedSectionLevels[roundPoolLevelData.LevelInfo.ShareCode] = sectionSchema;
                            continue;
                        }

                        if (!sectionSchema.DiscoveryDuplicatedAllowed)
                        {
                            // Current level is a duplicate and duplicates are not allowed — mark for removal later.
                            levelsToRemove.Add(roundPoolLevelData);
                        }
                    }
                    else
                    {
                        indexedSectionLevels.Add(roundPoolLevelData.LevelInfo.ShareCode, sectionSchema);
                    }
                }

                // Queued levels are deleted by share code, so each removal drops the first
                // matching level in this pool.
                if (levelsToRemove.Count > 0)
                {
                    foreach (var levelDataToRemove in levelsToRemove)
                    {
                        DeleteLevelInRound(roundPoolData, levelDataToRemove);
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the first level whose share code matches; the break leaves the foreach
        /// right after Remove, before the changed list's enumerator advances again.
        /// </summary>
        private void DeleteLevelInRound(RoundPoolData roundPoolData, RoundPoolLevelData levelDataToRemove)
        {
            foreach (var level in roundPoolData.Levels)
            {
                if (level.LevelInfo.ShareCode == levelDataToRemove.LevelInfo.ShareCode)
                {
                    roundPoolData.Levels.Remove(level);
                    break;
                }
            }
        }

        /// <summary>
        /// Linear search over the keys; returns null when no pool with that id is cached.
        /// </summary>
        private RoundPoolData GetRoundPoolDataById(string Id)
        {
            foreach (KeyValuePair<string, RoundPoolData> item in RoundPools)
            {
                if (Id == item.Key)
                {
                    return item.Value;
                }
            }

            return null;
        }
    }
}
