/*
 * Maps editor parameter, colour, ammo, accuracy, carry-type and undo-action values to localisation
 * string IDs, and builds random default level names from localised adjective and noun lists. The
 * lookup methods are stateless switches. Most of them lower-case their input and return the
 * original text when nothing matches, so IsLocID can tell a mapped ID from a passed-through value
 * by its prefix. Name generation keeps one lazily built cache of 20 adjectives, 20 nouns and all
 * 400 index pairs, and drops that cache when the localised strings change. It draws pairs at
 * random until one names no existing level and no rejected pair.
 */
using System;
using System.Collections.Generic;
using Events;
using FG.Common;
using FG.Common.CMS;
using LiveOps.Challenges;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

public static class LevelEditorStringIDUtils
{
    #region Generic Strings

    /// <summary>
    /// Return the corresponding String ID for all parameter values, e.g. Medium to "wle_param_05" which will be processed by Loc string.
    /// Add this funciton every time a new parameter is created
    /// <param name="text"> passing in actual value of those parameters </param>
    /// <returns> String representation of those values </returns>
    /// </summary>
    public static string GetGeneric(string text)
    {
        // Matching ignores case because the input is lower-cased first, so "Very Slow" and "very
        // slow" both give "wle_param_09"; a null text throws here. Several inputs share an ID:
        // "8m" and "small", "12m" and "large", "gradient" and "steepness", and "start delay" with
        // or without "(s)".
        switch (text.ToLower())
        {
            case "very slow":
                return "wle_param_09";
            case "slow":
                return "wle_param_10";
            case "normal":
                return "wle_param_13";
            case "fast":
                return "wle_param_11";
            case "very fast":
                return "wle_param_12";
            case "weakest":
                return "wle_param_106";
            case "very weak":
                return "wle_param_14";
            case "weak":
                return "wle_param_15";
            case "medium":
                return "wle_param_05";
            case "strong":
                return "wle_param_17";
            case "strongest":
                return "wle_param_107";
            case "very strong":
                return "wle_param_16";
            case "single":
                return "wle_param_18";
            case "double":
                return "wle_param_19";
            case "light":
                return "wle_param_38";
            case "heavy":
                return "wle_param_37";
            case "once":
                return "wle_param_41";
            case "repeat":
                return "wle_param_40";
            case "face":
                return "wle_param_72";
            case "rainbow":
                return "wle_param_73";
            case "gentle":
                return "wle_param_22";
            case "moderate":
                return "wle_param_23";
            case "steep":
                return "wle_param_24";
            case "flat":
                return "wle_param_25";
            case "art":
                return "wle_art";
            // differing sizes
            case "extra small":
                return "wle_param_03";
            case "8m":
            case "small":
                return "wle_param_04";
            case "12m":
            case "large":
                return "wle_param_06";
            case "extra large":
                return "wle_param_07";
            case "full":
                return "wle_full";
            case "half":
                return "wle_half";
            case "on":
                return "wle_toolstatus_on";
            case "off":
                return "wle_toolstatus_off";
            case "very short":
                return "wle_param_103";
            case "short":
                return "wle_short";
            case "long":
                return "wle_param_42";
            case "very long":
                return "wle_param_104";
            case "up":
                return "wle_camera_up";
            case "down":
                return "wle_camera_down";
            case "type":
                return "wle_param_34";
            case "direction":
                return "wle_param_28";
            case "beam":
                return "wle_param_54";
            case "gradient":
                return "wle_param_33";
            case "shape":
                return "wle_shape";
            case "drift":
                return "wle_drift";
            case "overhang":
                return "wle_overhang";
            case "pile":
                return "wle_pile";
            case "left":
                return "wle_param_26";
            case "right":
                return "wle_param_27";
            case "start delay (s)":
                return "wle_param_30";
            case "start delay":
                return "wle_param_30";
            case "max distance":
                return "wle_param_81";
            case "slim":
                return "wle_slim";
            case "wide":
                return "wle_wide";
            case "style":
                return "wle_param_32";
            case "colour":
                return "wle_param_29";
            case "few":
                return "wle_few";
            case "average":
                return "wle_average";
            case "many":
                return "wle_many";
            case "slope distance":
                return "wle_slope_distance";
            case "edge type":
                return "wle_edge_type";
            case "depth":
                return "wle_depth";
            case "beams":
                return "wle_beams";
            case "steepness":
                return "wle_param_33";
            case "yeet":
                return "wle_param_105";
            case "disable ground object":
                return "wle_floor";
            case "random":
                return "wle_param_08";
            case "infinite":
                return "wle_param_141";
            case "thickness":
                return "wle_thickness";
            // An unmatched value comes back unchanged rather than as an ID, so the caller still
            // gets displayable raw text. IsLocID returns false for it unless it happens to begin
            // with the prefix.
            default:
                return text;
        }
    }

    public static string GetColour(string text)
    {
        // Works like GetGeneric: the match ignores case, and the original text is returned when no
        // colour matches.
        switch (text.ToLower())
        {
            case "yellow":
                return "wle_yellow";
            case "red":
                return "wle_red";
            case "pink":
                return "wle_pink";
            case "blue":
                return "wle_blue";
            default:
                return text;
        }
    }

    public static string GetAmmoType(string text)
    {
        // "random" maps to the same ID as in GetGeneric. Ammo names that match no case are
        // returned as given.
        switch (text.ToLower())
        {
            case "banana":
                return "wle_param_84";
            case "watermelon":
                return "wle_param_85";
            case "orange":
                return "wle_param_86";
            case "apple":
                return "wle_param_87";
            case "strawberry":
                return "wle_param_88";
            case "blueberry":
                return "wle_param_89";
            case "log":
                return "wle_param_90";
            case "football":
                return "wle_param_91";
            case "rugby ball":
                return "wle_param_92";
            case "egg":
                return "wle_param_93";
            case "confetti":
                return "wle_param_94";
            case "bin":
                return "wle_param_110";
            case "cursor":
                return "wle_param_111";
            case "hand":
                return "wle_param_112";
            case "house":
                return "wle_param_113";
            case "wifi":
                return "wle_param_114";
            case "speaker":
                return "wle_param_115";
            case "power ammo":
                return "wle_param_116";
            case "hourglass ammo":
                return "wle_param_117";
            case "boulder":
                return "wle_param_95";
            case "boulder 1":
                return "wle_param_boulder_1";
            case "boulder 2":
                return "wle_param_boulder_2";
            case "boulder 3":
                return "wle_param_boulder_3";
            case "boulder 4":
                return "wle_param_boulder_4";
            case "random":
                return "wle_param_08";
            default:
                return text;
        }
    }

    public static string GetCarryTypeName(CarryType carryType)
    {
        switch (carryType)
        {
            case CarryType.Egg:
                return "wle_param_93";
            case CarryType.Sausage:
                return "wle_item_106";
            case CarryType.Slug:
                return "wle_param_124";
            case CarryType.MysteryTV:
                return "wle_param_129";
            case CarryType.KaosCrown:
                return "wle_param_122";
            case CarryType.Bullseye:
                return "wle_param_123";
            case CarryType.Astronaut:
                return "wle_param_125";
            case CarryType.Chicken:
                return "wle_param_126";
            case CarryType.Shark:
                return "wle_param_127";
            case CarryType.Roadrunner:
                return "wle_param_128";
            // A carry type that is not listed gives an empty string, not its enum name, unlike the
            // text-based lookups, which echo their input.
            default:
                return string.Empty;
        }
    }

    public static string GetAccuracyType(string text)
    {
        // "normal" gives the same ID here as in GetGeneric.
        switch (text.ToLower())
        {
            case "focused":
                return "wle_param_97";
            case "scattered":
                return "wle_param_98";
            case "normal":
                return "wle_param_13";
            default:
                return text;
        }
    }

    public static string GetUndoActionType(LevelEditor.RecordType recordType)
    {
        switch (recordType)
        {
            // Unset returns the plain word "Unset", which lacks the prefix, so IsLocID does not
            // treat it as an ID.
            case LevelEditor.RecordType.Unset:
                return "Unset";
            case LevelEditor.RecordType.Unknown:
                return "wle_undoaction_unknown";
            case LevelEditor.RecordType.Created:
                return "wle_undoaction_created";
            case LevelEditor.RecordType.Resized:
                return "wle_undoaction_resized";
            case LevelEditor.RecordType.Transformed:
                return "wle_undoaction_transformed";
            case LevelEditor.RecordType.Deleted:
            // Deleted and DeleteFillet share one description.
            case LevelEditor.RecordType.DeleteFillet:
                return "wle_undoaction_deleted";
            case LevelEditor.RecordType.Cloned:
                return "wle_undoaction_cloned";
            case LevelEditor.RecordType.Selected:
                return "wle_undoaction_selected";
            case LevelEditor.RecordType.Unselected:
                return "wle_undoaction_unselected";
            case LevelEditor.RecordType.TriggerLinked:
                return "wle_undoaction_linked";
            case LevelEditor.RecordType.TriggerUnlinked:
                return "wle_undoaction_unlinked";
            case LevelEditor.RecordType.EditedParameters:
                return "wle_undoaction_edited";
            // Record types without a case fall back to the enum member's name as text.
            default:
                return recordType.ToString();
        }
    }
    #endregion
    /// <summary>
    /// The IDs returned by the lookups and name formats begin with this prefix, apart from the
    /// Unset undo text and passed-through values; IsLocID relies on it.
    /// </summary>
    private const string _LocIdPrefix = "wle_";

    public static bool IsLocID(string potentialLocId)
    {
        // Null and empty strings are rejected before StartsWith is called, since StartsWith would
        // throw on null. The prefix test is case-sensitive, so "WLE_x" does not count as an ID.
        return !String.IsNullOrEmpty(potentialLocId) && potentialLocId.StartsWith(_LocIdPrefix);
    }

    #region Name Generation
    /// <summary>
    /// "{0:00}" pads the number to two digits. The constructor passes i + 1, so the first noun ID
    /// is "wle_default_name_noun_01" and the twentieth is "wle_default_name_noun_20".
    /// </summary>
    private const string _LevelNameNounsFormat = "wle_default_name_noun_{0:00}";
    private const string _LevelNameAdjectivesFormat = "wle_default_name_adjective_{0:00}";
    /// <summary>
    /// With 20 of each, the cache holds 20 × 20 = 400 candidate pairs.
    /// </summary>
    private const int _LevelNamesNounsCount = 20;
    private const int _LevelNamesAdjectivesCount = 20;

    // Shared data that is created on-demand and persists until the application quits.
    private static CachedLevelNameGenerationData _levelNameGenerationData;
    /// <summary>
    /// Holds the subscription to StringsChangedEvent. Once it is set, rebuilding the cache after a
    /// language change does not register the handler a second time.
    /// </summary>
    private static EventSystem.Handle? _localisedStringsChangedEventHandle;

    /// <summary>
    /// Clearing the cache here, instead of rebuilding it, puts off re-reading all 40 strings until
    /// the next GenerateRandomLevelName call.
    /// </summary>
    private static void OnLocalisedStringsChanged(LocalisedStrings.StringsChangedEvent e)
    {
        _levelNameGenerationData = null;
    }

    public static string GenerateRandomLevelName()
    {
        GDbg.assert(LevelEditorManagerProxy.Instance.IsNotNull(), "LevelEditorStringIDUtils.GenerateRandomLevelName() - LevelEditorManagerProxy.Instance is null");
        var localisedStrings = LevelEditorManagerProxy.Instance.LocalisedStrings;
        GDbg.assert(localisedStrings.IsNotNull(), "LevelEditorStringIDUtils.GenerateRandomLevelName() - localisedStrings is null");
        // The cache is built on first use from the current localised strings. The event
        // subscription is made at the same moment, so later string changes invalidate the cache.
        if (_levelNameGenerationData == null)
        {
            _levelNameGenerationData = new CachedLevelNameGenerationData(localisedStrings);
            if (!_localisedStringsChangedEventHandle.HasValue)
            {
                _localisedStringsChangedEventHandle = Broadcaster.Instance.Register<LocalisedStrings.StringsChangedEvent>(OnLocalisedStringsChanged);
            }
        }
        // When CMS data is absent, the null-conditional passes null, and Generate then checks
        // names only against existing levels.
        return _levelNameGenerationData.Generate(localisedStrings, CMSLoader.Instance.CMSData?.FraggleRejectedLevelNamePairs.Values);
    }

    // Using classes instead of structs because the Loc strings arrays require allocation.
    private abstract class SequentialStringIDs
    {
        private readonly string[] _names;

        /// <summary>
        /// Looks up count localised strings once, numbering the IDs from 1. It stores the resolved
        /// text, not the IDs, so the indexer returns display words.
        /// </summary>
        protected SequentialStringIDs(LocalisedStrings localisedStrings, string format, int count)
        {
            _names = new string[count];
            for (int i = 0; i < count; i++)
            {
                _names[i] = localisedStrings.GetString(string.Format(format, i + 1));
            }
        }

        public int Length { get { return _names.Length; } }
        /// <summary>
        /// The index is zero-based into the resolved strings; an out-of-range value throws from the
        /// array.
        /// </summary>
        public string this[int index] { get { return _names[index]; } }
    }

    private class Nouns : SequentialStringIDs
    {
        public Nouns(LocalisedStrings localisedStrings) : base(localisedStrings, _LevelNameNounsFormat, _LevelNamesNounsCount) {}
    }

    private class Adjectives : SequentialStringIDs
    {
        public Adjectives(LocalisedStrings localisedStrings) : base(localisedStrings, _LevelNameAdjectivesFormat, _LevelNamesAdjectivesCount) { }
    }

    /// <summary>
    /// Owns the resolved word lists, the pool of (adjective index, noun index) pairs and one Random
    /// instance. Generate reorders the pair list in place, and that order carries over between
    /// calls.
    /// </summary>
    private class CachedLevelNameGenerationData
    {
        private readonly Nouns _nouns;
        private readonly Adjectives _adjectives;
        private readonly List<Pair<int, int>> _permutations;
        private readonly System.Random _random;

        public CachedLevelNameGenerationData(LocalisedStrings localisedStrings)
        {
            _nouns = new Nouns(localisedStrings);
            _adjectives = new Adjectives(localisedStrings);
            _random = new System.Random();
            // The capacity is preset to the product of the two lengths, 400 here, because the
            // nested loops add exactly one pair for each adjective and noun combination.
            _permutations = new List<Pair<int, int>>(_adjectives.Length * _nouns.Length);
            for (int ai = 0; ai < _adjectives.Length; ai++)
            {
                for (int ni = 0; ni < _nouns.Length; ni++)
                {
                    _permutations.Add(new Pair<int, int>(ai, ni));
                }
            }
        }

        // See http://en.wikipedia.org/wiki/Fisher%E2%80%93Yates_shuffle#The_modern_algorithm
        private void Swap(int i, ref int numPermutations)
        {
            // Moves the pair at i into the last slot of the still-eligible range, numPermutations
            // - 1. The caller then shrinks that range, so the rejected pair is not drawn again in
            // the same call. When j is 0 only one slot remains and nothing is moved. The ref
            // parameter is only read here.
            int j = numPermutations - 1;
            if (j > 0)
            {
                var swapped = _permutations[i];
                _permutations[i] = _permutations[j];
                _permutations[j] = swapped;
            }
        }

        public string Generate(LocalisedStrings localisedStrings, Dictionary<string, CMSFraggleRejectedLevelNamePairs>.ValueCollection rejectedPairs)
        {
            // Each pass draws from the first numPermutations entries and shrinks that range after
            // a failure. So at most 400 names are tried, and each pair at most once per call.
            // Example: with 400 pairs, a clash at index 57 swaps entry 57 with entry 399, and the
            // next draw uses Next(399) over indices 0 to 398.
            for (int numPermutations = _permutations.Count; numPermutations > 0; numPermutations--)
            {
                int index = _random.Next(numPermutations);
                var pair = _permutations[index];
                var adjective = _adjectives[pair.First];
                var noun = _nouns[pair.Second];
                // The localised "wle_default_name" format receives the adjective as argument 0 and
                // the noun as argument 1, so each language's format string decides the word order.
                var generated = string.Format(localisedStrings.GetString("wle_default_name"), adjective, noun);
                // A name is valid only if no existing editor level already uses it.
                bool valid = LevelEditorManagerProxy.LevelEditorLevels.GetLevelFromName(generated) == null;
                if (valid && rejectedPairs != null)
                {
                    foreach(var rejectedPair in rejectedPairs)
                    {
                        // Rejected pairs are matched on the exact ordinal text of both words,
                        // which means the comparison is against the localised words, not the
                        // indices.
                        if (string.Equals(rejectedPair.Adjective.Text, adjective, StringComparison.Ordinal)
                            && string.Equals(rejectedPair.Noun.Text, noun, StringComparison.Ordinal))
                        {
                            valid = false;
                            break;
                        }
                    }
                }
                if (valid)
                {
                    return generated;
                }
                // Only invalid pairs are swapped; a valid pair is returned at once and stays where
                // it is.
                Swap(index, ref numPermutations);
            }
            GDbg.DebugLogError("There are no valid names generated. This case is under design. Returning an empty name until design is finalised.");
            // Reached only after every pair has been rejected; the caller then gets an empty
            // string, not null.
            return String.Empty;
        }
    }
    #endregion
}
