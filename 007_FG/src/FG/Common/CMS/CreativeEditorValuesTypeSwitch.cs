/*
 * Describes how one creative editor value is configured. Type marks it as a Reference or a Number,
 * alongside theme and soundtrack references and integer min, max, interval and default. Each value
 * sits in a private serialized field so Unity can store it, and a CMS-tagged property with a
 * private setter exposes it. The attribute keys come from the nested Keys struct.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    [Serializable]
    public class CreativeEditorValuesTypeSwitch : CMSDataCollection
    {
        #region private fields

        [SerializeField] private CreativeEditorValuesType _type;
        [SerializeField] private LevelsThemes _levelsThemes;
        [SerializeField] private LevelsSoundtracks _levelsSoundtracks;
        [SerializeField] private int _min;
        [SerializeField] private int _max;
        [SerializeField] private int _interval;
        [SerializeField] private int _default;
        
        #endregion
        
        #region public properties

        /// <summary>
        /// Type declares no default, unlike every other field here; a backing field that is never
        /// assigned holds the enum's first member, Reference.
        /// </summary>
        [CMSField(Keys.Type)]
        public CreativeEditorValuesType Type
        {
            get => _type;
            private set => _type = value;
        }
        
        [CMSField(Keys.LevelsThemes)]
        [CMSDefault()]
        public LevelsThemes LevelsThemes
        {
            get => _levelsThemes;
            private set => _levelsThemes = value;
        }
        
        [CMSField(Keys.LevelsSoundtracks)]
        [CMSDefault(null)]
        public LevelsSoundtracks LevelsSoundtracks
        {
            get => _levelsSoundtracks;
            private set => _levelsSoundtracks = value;
        }
        
        /// <summary>
        /// Min, Max, Interval and Default use an empty default attribute. Nothing in this class
        /// checks that Default lies between Min and Max or that Interval is positive.
        /// </summary>
        [CMSField(Keys.Min)]
        [CMSDefault()]
        public int Min
        {
            get => _min;
            private set => _min = value;
        }
        
        [CMSField(Keys.Max)]
        [CMSDefault()]
        public int Max
        {
            get => _max;
            private set => _max = value;
        }
        
        [CMSField(Keys.Interval)]
        [CMSDefault()]
        public int Interval
        {
            get => _interval;
            private set => _interval = value;
        }
        
        [CMSField(Keys.Default)]
        [CMSDefault()]
        public int Default
        {
            get => _default;
            private set => _default = value;
        }
        
        #endregion

        /// <summary>
        /// Reference is value 0 and Number is value 1, so reordering the members changes the
        /// meaning of stored values.
        /// </summary>
        public enum CreativeEditorValuesType
        {
            Reference,
            Number,
        }

        /// <summary>
        /// Attribute arguments must be compile-time constants, which is why the keys are const
        /// strings rather than readonly fields.
        /// </summary>
        public struct Keys
        {
            public const string Type = "type";
            public const string LevelsThemes = "levels_themes";
            public const string LevelsSoundtracks = "levels_soundtracks";
            public const string Min = "min";
            public const string Max = "max";
            public const string Interval = "interval";
            public const string Default = "default";
        }
    }
}
