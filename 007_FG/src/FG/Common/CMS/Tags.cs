/*
 * Models level tags and the per-tag scoring weights loaded from the CMS. A TagWeightings group
 * holds an array of TagScore entries. Each entry references one Tag and carries a bonus, a repeat
 * malus and a repeat decay, plus an ApplyBonusWhenData that picks when the bonus applies: always,
 * before or after a stage, or within a range. The stage and range numbers sit in a nested Setting,
 * which may be null. The scoring types are Unity-serializable and store values in private backing
 * fields behind private setters.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class TagsData : System.Collections.Generic.Dictionary<string, Tag>
    {
    }

    /// <summary>
    /// Tag declares no fields of its own; TagScore entries refer to it as a CMS reference.
    /// </summary>
    [CMSGroup("level_tags")]
    public class Tag : CMSDataGroup
    {
    }

    public class TagWeightingsData : System.Collections.Generic.Dictionary<string, TagWeightings>
    {
    }

    [CMSGroup("level_tag_weightings"),System.Serializable]
    public class TagWeightings : CMSDataGroup
    {
        [CMSField("tag_score")]
        public TagScore[] Scores { get; private set; }
    }

    [System.Serializable]
    public class TagScore : CMSDataCollection
    {
        public enum ApplyBonusWhen
        {
            always,
            before_stage,
            after_stage,
            range
        }

        [System.Serializable]
        public class ApplyBonusWhenData : CMSDataCollection
        {
            [UnityEngine.SerializeField] private ApplyBonusWhen _applyBonusWhen;
            [CMSField("type")]
            public ApplyBonusWhen ApplyBonusWhen
            {
                get => _applyBonusWhen;
                
                private set => _applyBonusWhen = value;
            }

            [System.Serializable]
            public class Setting : CMSDataCollection
            {
                [UnityEngine.SerializeField] private int _stage;
                /// <summary>
                /// When the CMS entry leaves them out, Stage falls back to -1 and From and To both
                /// fall back to 1, so an unset range has From equal to To.
                /// </summary>
                [CMSField("stage"), CMSDefault(-1)]
                public int Stage
                {
                    get => _stage;
                    
                    private set => _stage = value;
                }
        
                [UnityEngine.SerializeField] private int _from;
                [CMSField("from"), CMSDefault(1)]
                public int From
                {
                    get => _from;
                    
                    private set => _from = value;
                }
        
                [UnityEngine.SerializeField] private int _to;
                [CMSField("to"), CMSDefault(1)]
                public int To
                {
                    get => _to;
                    
                    private set => _to = value;
                }
            }
            
            [UnityEngine.SerializeField] private Setting _setting;
            /// <summary>
            /// setting defaults to null, so it must be null-checked before Stage, From or To is
            /// read.
            /// </summary>
            [CMSField("setting"), CMSDefault(null)]
            public Setting setting
            {
                get => _setting;
                
                private set => _setting = value;
            }

            /// <summary>
            /// Only the type is set to always; setting keeps its unassigned null value.
            /// </summary>
            public void CreateForTest()
            {
                ApplyBonusWhen = ApplyBonusWhen.always;
            }
        }

        [UnityEngine.SerializeField] private Tag _tag;
        [CMSField("tag"), CMSReference]
        public Tag Tag
        {
            get => _tag;
            
            private set => _tag = value;
        }

        [UnityEngine.SerializeField] private int _bonus;
        [CMSField("bonus")]
        public int Bonus
        {
            get => _bonus;
            
            private set => _bonus = value;
        }

        [UnityEngine.SerializeField] private int _repeatMalus;
        [CMSField("repeat_malus")]
        public int RepeatMalus
        { 
            get => _repeatMalus;
            
            private set => _repeatMalus = value;
        }
        
        [UnityEngine.SerializeField] private int _repeatDecay;
        [CMSField("repeat_decay")]
        public int RepeatDecay
        { 
            get => _repeatDecay;
            
            private set => _repeatDecay = value;
        }

        [UnityEngine.SerializeField] private ApplyBonusWhenData _application;
        [CMSField("apply_bonus_when")]
        public ApplyBonusWhenData Application
        {
            get => _application;
            
            private set => _application = value;
        }
    }
}
