/*
 * Defines the "levels_variation" schema, where each entry holds set switchers and each switcher
 * holds a key plus weightings that reference a difficulty. Properties are backed by
 * [SerializeField] fields so Unity serializes the same data the CMS parser fills.
 * LevelVariationSchemaUtils builds working copies, so weightings can be adjusted without changing
 * the loaded CMS objects.
 */
using System;
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    public class LevelVariationData : Dictionary<string, LevelVariationSchema> { }

    [CMSGroup("levels_variation")]
    [Serializable]
    public class LevelVariationSchema : CMSDataGroup
    {
        [SerializeField]
        private SetSwitcher[] _setSwitchers;

        [CMSField("set_switchers")]
        public SetSwitcher[] SetSwitchers { get => _setSwitchers; private set => _setSwitchers = value; }
    }

    [Serializable]
    public class SetSwitcher : CMSDataCollection
    {
        [SerializeField]
        private string _key;

        [SerializeField]
        private SetWeighting[] _weightings;

        [CMSField("key")]
        public string Key { get => _key; set => _key = value; }

        [CMSField("weightings")]
        public SetWeighting[] Weightings { get => _weightings; set => _weightings = value; }
    }

    [Serializable]
    public class SetWeighting : CMSDataCollection
    {
        [SerializeField]
        private string _key;
        [SerializeField]
        private LevelVariationDifficultySchema _difficulty;
        [SerializeField]
        private int _baseWeighting;
        [SerializeField]
        private int _adjustedWeighting;

        [CMSField("key")]
        public string Key { get => _key; set => _key = value; }

        [CMSDefault(null), CMSReference, CMSField("difficulty")]
        public LevelVariationDifficultySchema Difficulty { get => _difficulty; set=> _difficulty = value; }

        [CMSField("weighting")]
        public int BaseWeighting { get => _baseWeighting; set => _baseWeighting = value; }

        /// <summary>
        /// No CMSField here, so this value is never read from CMS. It is a runtime value that
        /// CreateCopy seeds from BaseWeighting.
        /// </summary>
        public int AdjustedWeighting { get => _adjustedWeighting; set => _adjustedWeighting = value; }
    }

    public static class LevelVariationSchemaUtils
    {
        /// <summary>
        /// Copies each switcher in order through CreateCopy into a new array of the same length; an
        /// empty input gives an empty array.
        /// </summary>
        public static SetSwitcher[] CreateSetSwitchersCopy(SetSwitcher[] setSwitcher)
        {
            SetSwitcher[] newArray = new SetSwitcher[(setSwitcher.Length)];
            for (int i = 0; i < setSwitcher.Length; i++)
            {
                newArray[i] = CreateCopy(setSwitcher[i]);
            }
            return newArray;
        }

        public static SetWeighting CreateCopy(this SetWeighting setWeighting)
        {
            SetWeighting weightingCopy = new SetWeighting();
            weightingCopy.Key = setWeighting.Key;
            weightingCopy.BaseWeighting = setWeighting.BaseWeighting;
            // The copy starts with AdjustedWeighting equal to BaseWeighting, not the source's
            // adjusted value. For example, a source with base 5 and adjusted 8 yields a copy with
            // both values at 5.
            weightingCopy.AdjustedWeighting = setWeighting.BaseWeighting;
            // Difficulty is copied by reference, so the source and the copy share one difficulty
            // schema object.
            weightingCopy.Difficulty = setWeighting.Difficulty;
            return weightingCopy;
        }

        public static SetSwitcher CreateCopy(this SetSwitcher setSwitcher)
        {
            SetSwitcher setSwitcherCopy = new SetSwitcher();
            setSwitcherCopy.Key = setSwitcher.Key;

            // The copy gets a new array of new SetWeighting objects, so changing a copied
            // weighting leaves the source switcher untouched.
            setSwitcherCopy.Weightings = new SetWeighting[setSwitcher.Weightings.Length];
            for (int i = 0; i < setSwitcher.Weightings.Length; i++)
            {
                setSwitcherCopy.Weightings[i] = setSwitcher.Weightings[i].CreateCopy();
            }

            return setSwitcherCopy;
        }
    }

}
