/*
 * Holds one CMS entry of the "toms_customisation_pools" group, the same text as
 * CMSConstants.Groups.BotsCustomisationPools. For each of eight cosmetic categories (upper
 * costume, lower costume, faceplate, colour scheme, pattern, nameplate, nickname, punchline) it
 * stores a single default reference, an array of references and a float default chance. One extra
 * float, NothingChance, sits apart from the categories. Every property is a thin wrapper over a
 * private [SerializeField] field with a private setter. The class has no logic of its own, so any
 * choice made from these values happens in the code that reads it.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    [Serializable]
    [CMSGroup("toms_customisation_pools")]
    public class CMSBotsCustomisationPoolsSchema : CMSDataGroup
    {
        /// <summary>
        /// Unity matches serialized data by field name, so renaming any private field here drops
        /// values already saved under the old name unless the old name is mapped, for example with
        /// FormerlySerializedAs.
        /// </summary>
        [SerializeField]
        float _nothingChance;

        /// <summary>
        /// None of the eight default_* fields has a CMSDefault, unlike the chance floats, and
        /// nothing in this class assigns them, so a reader cannot assume from this class alone that
        /// they are non-null.
        /// </summary>
        [SerializeField]
        CustomiserCostumeTop _defaultUpperCostume;

        [SerializeField]
        CustomiserCostumeBottom _defaultLowerCostume;

        [SerializeField]
        CustomiserFaceplates _defaultFaceplate;

        [SerializeField]
        CustomiserColour _defaultColourScheme;

        [SerializeField]
        CustomiserPattern _defaultPattern;

        [SerializeField]
        Nameplate _defaultNameplate;

        [SerializeField]
        Nickname _defaultNickname;

        [SerializeField]
        CustomiserPunchlines _defaultPunchline;

        /// <summary>
        /// Each array field is followed by its matching chance float, keyed as a pair such as
        /// upper_costumes and upper_costume_default_chance; the other seven categories follow the
        /// same key pattern.
        /// </summary>
        [SerializeField]
        CustomiserCostumeTop[] _upperCostumes;

        [SerializeField]
        float _upperCostumeDefaultChance;

        [SerializeField]
        CustomiserCostumeBottom[] _lowerCostumes;

        [SerializeField]
        float _lowerCostumeDefaultChance;

        [SerializeField]
        CustomiserFaceplates[] _faceplates;

        [SerializeField]
        float _faceplateDefaultChance;

        [SerializeField]
        CustomiserColour[] _colourSchemes;

        [SerializeField]
        float _colourSchemeDefaultChance;

        [SerializeField]
        CustomiserPattern[] _patterns;

        [SerializeField]
        float _patternDefaultChance;

        [SerializeField]
        Nameplate[] _nameplates;

        [SerializeField]
        float _nameplateDefaultChance;

        [SerializeField]
        Nickname[] _nicknames;

        [SerializeField]
        float _nicknameDefaultChance;

        [SerializeField]
        CustomiserPunchlines[] _punchlines;

        [SerializeField]
        float _punchlineDefaultChance;

        /// <summary>
        /// NothingChance is the only float not paired with an array or a default reference, and its
        /// key nothing_chance has no category prefix. No property here clamps any of these floats,
        /// so values outside 0 to 1 pass through unchanged.
        /// </summary>
        [CMSField("nothing_chance"), CMSDefault(0)]
        public float NothingChance
        {
            get => _nothingChance;
            private set => _nothingChance = value;
        }

        [CMSField("default_upper_costume"), CMSReference]
        public CustomiserCostumeTop DefaultUpperCostume
        {
            get => _defaultUpperCostume;
            private set => _defaultUpperCostume = value;
        }

        [CMSField("default_lower_costume"), CMSReference]
        public CustomiserCostumeBottom DefaultLowerCostume
        {
            get => _defaultLowerCostume;
            private set => _defaultLowerCostume = value;
        }

        [CMSField("default_faceplate"), CMSReference]
        public CustomiserFaceplates DefaultFaceplate
        {
            get => _defaultFaceplate;
            private set => _defaultFaceplate = value;
        }

        [CMSField("default_colour_scheme"), CMSReference]
        public CustomiserColour DefaultColourScheme
        {
            get => _defaultColourScheme;
            private set => _defaultColourScheme = value;
        }

        [CMSField("default_pattern"), CMSReference]
        public CustomiserPattern DefaultPattern
        {
            get => _defaultPattern;
            private set => _defaultPattern = value;
        }

        [CMSField("default_nameplate"), CMSReference]
        public Nameplate DefaultNameplate
        {
            get => _defaultNameplate;
            private set => _defaultNameplate = value;
        }

        [CMSField("default_nickname"), CMSReference]
        public Nickname DefaultNickname
        {
            get => _defaultNickname;
            private set => _defaultNickname = value;
        }

        [CMSField("default_punchline"), CMSReference]
        public CustomiserPunchlines DefaultPunchline
        {
            get => _defaultPunchline;
            private set => _defaultPunchline = value;
        }

        /// <summary>
        /// The getter returns the stored array itself, not a copy, so a caller that writes into
        /// UpperCostumes or any other array property changes the data held by this entry.
        /// </summary>
        [CMSField("upper_costumes"), CMSReference]
        public CustomiserCostumeTop[] UpperCostumes
        {
            get => _upperCostumes;
            private set => _upperCostumes = value;
        }

        /// <summary>
        /// Each array and its chance are independent values; nothing here checks that a chance
        /// above 0 comes with a non-empty array, or the reverse.
        /// </summary>
        [CMSField("upper_costume_default_chance"), CMSDefault(0)]
        public float UpperCostumeDefaultChance
        {
            get => _upperCostumeDefaultChance;
            private set => _upperCostumeDefaultChance = value;
        }

        [CMSField("lower_costumes"), CMSReference]
        public CustomiserCostumeBottom[] LowerCostumes
        {
            get => _lowerCostumes;
            private set => _lowerCostumes = value;
        }

        [CMSField("lower_costume_default_chance"), CMSDefault(0)]
        public float LowerCostumeDefaultChance
        {
            get => _lowerCostumeDefaultChance;
            private set => _lowerCostumeDefaultChance = value;
        }

        [CMSField("faceplates"), CMSReference]
        public CustomiserFaceplates[] Faceplates
        {
            get => _faceplates;
            private set => _faceplates = value;
        }

        [CMSField("faceplate_default_chance"), CMSDefault(0)]
        public float FaceplateDefaultChance
        {
            get => _faceplateDefaultChance;
            private set => _faceplateDefaultChance = value;
        }

        [CMSField("colour_schemes"), CMSReference]
        public CustomiserColour[] ColourSchemes
        {
            get => _colourSchemes;
            private set => _colourSchemes = value;
        }

        [CMSField("colour_scheme_default_chance"), CMSDefault(0)]
        public float ColourSchemeDefaultChance
        {
            get => _colourSchemeDefaultChance;
            private set => _colourSchemeDefaultChance = value;
        }

        [CMSField("patterns"), CMSReference]
        public CustomiserPattern[] Patterns
        {
            get => _patterns;
            private set => _patterns = value;
        }

        [CMSField("pattern_default_chance"), CMSDefault(0)]
        public float PatternDefaultChance
        {
            get => _patternDefaultChance;
            private set => _patternDefaultChance = value;
        }

        [CMSField("nameplates"), CMSReference]
        public Nameplate[] Nameplates
        {
            get => _nameplates;
            private set => _nameplates = value;
        }

        [CMSField("nameplate_default_chance"), CMSDefault(0)]
        public float NameplateDefaultChance
        {
            get => _nameplateDefaultChance;
            private set => _nameplateDefaultChance = value;
        }

        [CMSField("nicknames"), CMSReference]
        public Nickname[] Nicknames
        {
            get => _nicknames;
            private set => _nicknames = value;
        }

        [CMSField("nickname_default_chance"), CMSDefault(0)]
        public float NicknameDefaultChance
        {
            get => _nicknameDefaultChance;
            private set => _nicknameDefaultChance = value;
        }

        [CMSField("punchlines"), CMSReference]
        public CustomiserPunchlines[] Punchlines
        {
            get => _punchlines;
            private set => _punchlines = value;
        }

        [CMSField("punchline_default_chance"), CMSDefault(0)]
        public float PunchlineDefaultChance
        {
            get => _punchlineDefaultChance;
            private set => _punchlineDefaultChance = value;
        }
    }
}
