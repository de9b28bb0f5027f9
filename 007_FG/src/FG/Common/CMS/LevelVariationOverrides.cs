/*
 * Defines "levels_variation_overrides" entries. Each is an array of switcher overrides identified
 * by key, carrying replacement SetWeighting arrays and an UndefinedWeightingsBehaviours value.
 * Fields use [SerializeField] backing like LevelVariationSchema, so Unity can serialize them as
 * well.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.CMS
{
    public class LevelVariationOverridesData : Dictionary<string, LevelVariationOverridesSchema> { }

    [CMSGroup("levels_variation_overrides", false)]
    [Serializable]
    public class LevelVariationOverridesSchema : CMSDataGroup
    {
        [SerializeField]
        private SetSwitcherOverride[] _setSwitcherOverrides;

        /// <summary>
        /// The declared default is null, so code reading an entry without overrides must handle a
        /// null array.
        /// </summary>
        [CMSDefault(null), CMSField("set_switchers_overrides")]
        public SetSwitcherOverride[] SetSwitcherOverrides { get => _setSwitcherOverrides; private set => _setSwitcherOverrides = value; }
    }

    [Serializable]
    public class SetSwitcherOverride : CMSDataCollection
    {
        public enum UndefinedWeightingsBehaviours
        {
            UseDefaults,
            SetToZero
        }

        [SerializeField]
        private string _key;

        [SerializeField]
        private UndefinedWeightingsBehaviours _undefinedWeightingsBehaviour;

        [SerializeField]
        private SetWeighting[] _weightings;

        [CMSField("key")]
        public string Key { get => _key; private set => _key = value; }

        [CMSField("undefined_weightings_behaviour")]
        public UndefinedWeightingsBehaviours UndefinedWeightingsBehaviour { get => _undefinedWeightingsBehaviour; private set => _undefinedWeightingsBehaviour = value; }

        /// <summary>
        /// Reuses SetWeighting from the variation schema, so an override's weighting has the same
        /// key, difficulty reference and base weighting shape as a switcher's.
        /// </summary>
        [CMSField("weightings")]
        public SetWeighting[] Weightings { get => _weightings; private set => _weightings = value; }
    }
    
}
