/*
 * Pairs set-switcher entries from CMS with scene SetSwitcher components by key and decides which
 * set each one shows. Init matches each CMS entry to the mapping with the same CMSKey and
 * initialises it. It then activates the override key at the same index, picks a set at random
 * seeded by the round seed and mapping index, or activates set 0 when variants are off. After that
 * it sets IsInitialised and raises Initialised. SetSwitcherOverrides holds the chosen set keys as
 * strings. It is built from a round plus per-switcher variation indices, and converts to and from
 * object arrays.
 */
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace FG.Common
{
    /// <summary>
    /// Defines the list of set switchers in a level
    /// </summary>
    public class LevelSwitchablesManager : FGBehaviour
    {
        /// <summary>
        /// Scene-side list; its order decides the seed each switcher gets during random selection.
        /// </summary>
        [SerializeField]
        private SetSwitcherMapping[] _setSwitcherMappings;

        public SetSwitcherMapping[] SetSwitcherMappings => _setSwitcherMappings;

        public bool IsInitialised { get; private set; }

        public event Action Initialised;

        /// <summary>
        /// Filled on the first GetPossessables call and reused after that.
        /// </summary>
        private List<MIVAREXNetObjectPossessable> _possessables = null;

        /// <summary>
        /// Override keys are read by the position of the CMS entry, not the position of the
        /// mapping. So setSwitcherOverrides must be in the same order as setSwitchers.
        /// </summary>
        public void Init(CMS.SetSwitcher[] setSwitchers, bool variantsEnabled = true, SetSwitcherOverrides setSwitcherOverrides = null)
        {
            // Returning here leaves IsInitialised false and never raises Initialised.
            if (setSwitchers == null)
            {
                GDbg.DebugLogWarning("No variation for set switchers has been assigned in CMS. No Set switchers will be used.");
                return;
            }

            // A count mismatch only fails this assertion; the loop still runs over the CMS
            // entries.
            GDbg.assert(setSwitchers.Length == _setSwitcherMappings.Length, "[LevelSwitchablesManager] set switchers count defined in CMS does not match count defined in scene!");
            var hasVariationOverrides = setSwitcherOverrides != null;
            for (int i = 0; i < setSwitchers.Length; ++i)
            {
                var setSwitcher = setSwitchers[i];
                var found = false;
                foreach (var setSwitcherMapping in _setSwitcherMappings)
                {
                    if (setSwitcher.Key == setSwitcherMapping.CMSKey)
                    {
                        // Init comes before ActivateSet, because both the random and default
                        // selectors skip switchers that are not Initialised.
                        setSwitcherMapping.SetSwitcher.Init(setSwitcher);

                        found = true;
                        if (variantsEnabled && hasVariationOverrides)
                        {
                            setSwitcherMapping.SetSwitcher.ActivateSet(setSwitcherOverrides.SetSwitcherOverrideData[i]);
                        }

                        // Only the first mapping with a matching key is initialised; later
                        // duplicates are ignored.
                        break;
                    }
                }

                GDbg.assert(found, $"[LevelSwitchablesManager] no set switcher mapping found in scene for key {setSwitcher.Key}!");
            }

            // Randomise set indices
            if (variantsEnabled)
            {
                // When overrides exist, the loop above has already activated each matched set, so
                // random selection is skipped. With variants on but no overrides, each switcher
                // gets a random set.
                if (!hasVariationOverrides)
                {
                    RandomlySelectSeededSetIndices();
                }
            }
            else
            {
                // Activate first switch
                SelectDefaultSetIndices();
            }

            IsInitialised = true;
            Initialised?.Invoke();
        }

        public class SetSwitcherOverrides
        {
            public List<string> SetSwitcherOverrideData { get; private set; }

            /// <summary>
            /// Leaves SetSwitcherOverrideData null when the round has no level variation. Otherwise
            /// it stores, for each level set switcher, the key of the weighting at the given index.
            /// For example, indices [2, 0] give Weightings[2].Key of the first switcher and
            /// Weightings[0].Key of the second.
            /// </summary>
            public SetSwitcherOverrides(CMS.Round round, int[] variationIndices)
            {
                SetSwitcherOverrideData = null;

                if (round.LevelVariation == null)
                {
                    return;
                }

                var levelSetSwitchers = round.LevelVariation.SetSwitchers;
                GDbg.assert(variationIndices.Length == levelSetSwitchers.Length, $"Variation Override Indices length [{variationIndices.Length}] " +
                                                                                    $"does not match the levels SetSwitches Length [{levelSetSwitchers.Length}]");

                SetSwitcherOverrideData = new List<string>(levelSetSwitchers.Length);

                for (int i = 0; i < levelSetSwitchers.Length; ++i)
                {
                    GDbg.assert(variationIndices[i] < levelSetSwitchers[i].Weightings.Length, $"Variation override index [{i}] " +
                                                                                                $"exceeds the amount of switches [{levelSetSwitchers[i].Weightings.Length}]");
                    SetSwitcherOverrideData.Add(levelSetSwitchers[i].Weightings[variationIndices[i]].Key);
                }
            }

            public SetSwitcherOverrides(object[] objArray)
            {
                ConvertFromObjectArray(objArray);
            }

            // Need to explicitly convert to object array,
            // Since for some reason in MIVAREXNetObjectManager.ComposeSpawnCallParams(), the statement _spawnCallParams[i + 1] = spawnCallParams[i] does not work properly if _spawnCallParams is implicitly typed to SetSwitcherOverrides here and in MIVAREXNetObject
            // which results in the client receiving an 'empty' object instead of the variations send.
            public object[] ConvertToObjectArray()
            {
                // Both null and empty data become a zero-length array.
                if (SetSwitcherOverrideData == null || SetSwitcherOverrideData.Count == 0)
                {
                    // Return empty object array if there is no variation selected
                    return new object[] { };
                }

                object[] objArray = new object[SetSwitcherOverrideData.Count];

                var index = 0;
                foreach (var setSwitcherOverride in SetSwitcherOverrideData)
                {
                    objArray[index] = setSwitcherOverride;
                    index++;
                }

                return objArray;
            }

            public void ConvertFromObjectArray(object[] objArray)
            {
                // A zero-length array leaves the data untouched, so a fresh instance keeps it
                // null. This round-trips with ConvertToObjectArray.
                if (objArray.Length != 0)
                {
                    SetSwitcherOverrideData = new List<string>();
                    for (int i = 0; i < objArray.Length; ++i)
                    {
                        // Each element is turned back into a key with ToString.
                        SetSwitcherOverrideData.Add(objArray[i].ToString());
                    }
                }
            }

            public override string ToString()
            {
                // Returns null for null or empty data. Otherwise every key is followed by a comma,
                // so keys "a" and "b" give "a,b,".
                if (SetSwitcherOverrideData.IsNullOrEmpty())
                {
                    return null;
                }

                var levelSwitchableMangerString = "";
                foreach (var setSwitcher in SetSwitcherOverrideData)
                {
                    levelSwitchableMangerString += setSwitcher + ",";
                }

                return levelSwitchableMangerString;
            }
        }

        private void RandomlySelectSeededSetIndices()
        {
            for (int i = 0; i < _setSwitcherMappings.Length; ++i)
            {
                if (_setSwitcherMappings[i].SetSwitcher.Initialised)
                {
                    // Each switcher's generator is seeded from its mapping index and the round
                    // seed, so all machines sharing that seed pick the same sets.
                    _setSwitcherMappings[i].SetSwitcher.RandomlySelectSeededSet(FGRandom.Create((uint)i, GameState.RoundRandomSeed));
                }
            }
        }

        private void SelectDefaultSetIndices()
        {
            for (int i = 0; i < _setSwitcherMappings.Length; ++i)
            {
                if (_setSwitcherMappings[i].SetSwitcher.Initialised)
                {
                    // Set 0 is the default used when variants are disabled.
                    _setSwitcherMappings[i].SetSwitcher.ActivateSet(0);
                }
            }
        }

        private void SelectSeededSetIndicesWithOverrides(int[] setSwitcherOverrides)
        {
            for (int i = 0; i < setSwitcherOverrides.Length; ++i)
            {
                if (_setSwitcherMappings[i].SetSwitcher.Initialised)
                {
                    _setSwitcherMappings[i].SetSwitcher.ActivateSet(setSwitcherOverrides[i]);
                }
            }
        }

        [Serializable]
        public class SetSwitcherMapping
        {
            /// <summary>
            /// Matched against the Key of each CMS SetSwitcher in Init.
            /// </summary>
            public string CMSKey;
            public SetSwitcher SetSwitcher;
        }

        /// <summary>
        /// Built only once, so later changes to a switcher's possessables are not reflected in the
        /// cached list.
        /// </summary>
        public List<MIVAREXNetObjectPossessable> GetPossessables()
        {
            if (_possessables == null)
            {
                _possessables = new List<MIVAREXNetObjectPossessable>();
                foreach (var mapping in _setSwitcherMappings)
                {
                    _possessables.AddRange(mapping.SetSwitcher.GetPossessables());
                }
            }
            return _possessables;
        }
    }
}
