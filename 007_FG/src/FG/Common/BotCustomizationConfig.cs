/*
 * Supplies randomised bot appearances from per-slot option lists, which a CMS bot customisation
 * pool can narrow and bias. Initialise points the runtime lists at the serialized inspector lists.
 * When a pool is given, it replaces most of them with options resolved by id through the
 * CustomisationManager singleton and caches one default option per slot. GetRandomCustomisationSet
 * builds a random selection from this config and, only if a pool was stored, overrides slots with
 * those cached defaults by percentage rolls. Initialise must run first; until then the runtime
 * lists are the empty lists created at construction and no pool is applied.
 */
using System.Collections.Generic;
using System.Linq;
using FG.Common.CMS;
using FG.Common.Definition;
using MIVAREX.Utility;
using UnityEngine;
using Random = UnityEngine.Random;
namespace FG.Common
{
    [CreateAssetMenu(fileName = "BotCustomization", menuName = "Fall Guys/BotCustomization", order = 2)]
    public class BotCustomizationConfig : ScriptableObject, ICustomizationConfig
    {
        /// <summary>
        /// Inspector-authored option lists; bots draw from these when Initialise receives no CMS
        /// pool.
        /// </summary>
        [Header("Customisation Data")]
        #region SerialiseFields
        [SerializeField] private List<CostumeOption> bottomCostumes = new List<CostumeOption>();
        [SerializeField] private List<CostumeOption> topCostumes = new List<CostumeOption>();
        [SerializeField] private List<ColourOption> colourOptions = new List<ColourOption>();
        [SerializeField] private List<SkinPatternOption> patternOptions = new List<SkinPatternOption>();
        [SerializeField] private List<EmotesOption> emoteOptions = new List<EmotesOption>();
        [SerializeField] private List<FaceplateOption> faceplateOptions = new List<FaceplateOption>();
        [SerializeField] private List<VictoryOption> victoryOptions = new List<VictoryOption>();
        [SerializeField] private List<NameplateOption> nameplateOptions = new List<NameplateOption>();
        [SerializeField] private List<string> nicknameOptions = new List<string>();
        
        [SerializeField] private NicknamesSO nicknamesSO;
        #endregion
        
        #region Private vars
        
        /// <summary>
        /// These are the lists the public properties expose. Initialise assigns the serialized list
        /// objects themselves, not copies, so with no pool, changes made through these properties
        /// also change the asset's serialized lists.
        /// </summary>
        private List<CostumeOption> runtimeBottomCostumes = new List<CostumeOption>();
        private List<CostumeOption> runtimeTopCostumes = new List<CostumeOption>();
        private List<ColourOption> runtimeColourOptions = new List<ColourOption>();
        private List<SkinPatternOption> runtimePatternOptions = new List<SkinPatternOption>();
        private List<EmotesOption> runtimeEmoteOptions = new List<EmotesOption>();
        private List<FaceplateOption> runtimeFaceplateOptions = new List<FaceplateOption>();
        private List<VictoryOption> runtimeVictoryOptions = new List<VictoryOption>();
        private List<NameplateOption> runtimeNameplateOptions = new List<NameplateOption>();
        private List<string> runtimeNicknameOptions = new List<string>();
        private NicknamesSO runtimeNicknamesSO;

        /// <summary>
        /// Stored by Initialise; a non-null value is what makes GetRandomCustomisationSet apply the
        /// default-chance rolls.
        /// </summary>
        private CMSBotsCustomisationPoolsSchema _botCostumePool;

        /// <summary>
        /// One fallback option per slot, resolved from the pool's default ids in Initialise and
        /// read only while a pool is set. There is no emote default, because emotes take no part in
        /// the pool handling.
        /// </summary>
        private ColourOption _defaultColourScheme;
        private SkinPatternOption _defaultPattern;
        private CostumeOption _defaultUpper;
        private CostumeOption _defaultLower;
        private FaceplateOption _defaultFaceplate;
        private NameplateOption _defaultNameplate;
        private NicknameOption _defaultNickname;
        private VictoryOption _defaultVictory;
        #endregion

        #region Helpers

        public List<CostumeOption> BottomCostumes => runtimeBottomCostumes;
        public List<CostumeOption> TopCostumes => runtimeTopCostumes;
        public List<ColourOption> ColourOptions => runtimeColourOptions;
        public List<SkinPatternOption> PatternOptions => runtimePatternOptions;
        public List<EmotesOption> EmoteOptions => runtimeEmoteOptions;
        public List<FaceplateOption> FaceplateOptions => runtimeFaceplateOptions;
        public List<VictoryOption> VictoryOptions => runtimeVictoryOptions;
        public List<NameplateOption> NameplateOptions => runtimeNameplateOptions;
        
        public NicknamesSO NicknamesSO => runtimeNicknamesSO;
        public List<string> NicknameOptions => runtimeNicknameOptions;
        
        #endregion

        /// <summary>
        /// Can be called again with another pool: every runtime list is reset to its serialized
        /// source before the pool is examined, but the cached defaults are overwritten only when a
        /// pool is given.
        /// </summary>
        public void Initialise(CMSBotsCustomisationPoolsSchema botCostumePool)
        {
            _botCostumePool = botCostumePool;
            runtimeNicknamesSO = nicknamesSO;
            runtimeBottomCostumes = bottomCostumes;
            runtimeTopCostumes = topCostumes;
            runtimeColourOptions = colourOptions;
            runtimePatternOptions = patternOptions;
            runtimeEmoteOptions = emoteOptions;
            runtimeFaceplateOptions = faceplateOptions;
            runtimeVictoryOptions = victoryOptions;
            runtimeNameplateOptions = nameplateOptions;
            runtimeNicknameOptions = nicknameOptions;
            
            if (botCostumePool == null) return;

            GDbg.DebugLog("[BotCustomizationConfig] Bot costume pool provided");            
            // Each slot keeps only the pool ids the manager can resolve; an entry whose lookup
            // returns null is dropped, so a list can end up shorter than the pool or empty. Emote
            // options stay as the serialized list.
            runtimeTopCostumes = GetCustomisationOptions(botCostumePool.UpperCostumes, Singleton<CustomisationManager>.Instance.GetUpperCostumeWithId);
            runtimeBottomCostumes = GetCustomisationOptions(botCostumePool.LowerCostumes, Singleton<CustomisationManager>.Instance.GetLowerCostumeWithId);
            runtimeFaceplateOptions = GetCustomisationOptions(botCostumePool.Faceplates, Singleton<CustomisationManager>.Instance.GetFaceplateOptionWithId);
            runtimePatternOptions = GetCustomisationOptions(botCostumePool.Patterns, Singleton<CustomisationManager>.Instance.GetSkinPatternOptionWithId);
            runtimeColourOptions = GetCustomisationOptions(botCostumePool.ColourSchemes, Singleton<CustomisationManager>.Instance.GetColourOptionWithId);
            runtimeNameplateOptions = GetCustomisationOptions(botCostumePool.Nameplates, Singleton<CustomisationManager>.Instance.GetNameplateOptionWithId);
            // Nicknames are resolved like the other slots but stored as their ItemId strings,
            // matching the string-typed NicknameOptions property.
            runtimeNicknameOptions = GetCustomisationOptions(botCostumePool.Nicknames, Singleton<CustomisationManager>.Instance.GetNicknameOptionWithId).Select(x => x.ItemId).ToList();
            runtimeVictoryOptions = GetCustomisationOptions(botCostumePool.Punchlines, Singleton<CustomisationManager>.Instance.GetVictoryOptionWithId);
            
            // Defaults are looked up with the second argument true, the same flag
            // GetCustomisationOptions passes as logOutOfStock. Each default entry of the pool must
            // be non-null, since .Id is read on it.
            _defaultUpper = Singleton<CustomisationManager>.Instance.GetUpperCostumeWithId(botCostumePool.DefaultUpperCostume.Id, true);            
            _defaultLower = Singleton<CustomisationManager>.Instance.GetLowerCostumeWithId(botCostumePool.DefaultLowerCostume.Id, true);
            _defaultFaceplate = Singleton<CustomisationManager>.Instance.GetFaceplateOptionWithId(botCostumePool.DefaultFaceplate.Id, true);
            _defaultPattern = Singleton<CustomisationManager>.Instance.GetSkinPatternOptionWithId(botCostumePool.DefaultPattern.Id, true);
            _defaultColourScheme = Singleton<CustomisationManager>.Instance.GetColourOptionWithId(botCostumePool.DefaultColourScheme.Id, true);
            _defaultNameplate = Singleton<CustomisationManager>.Instance.GetNameplateOptionWithId(botCostumePool.DefaultNameplate.Id, true);
            _defaultNickname = Singleton<CustomisationManager>.Instance.GetNicknameOptionWithId(botCostumePool.DefaultNickname.Id, true);
            _defaultVictory = Singleton<CustomisationManager>.Instance.GetVictoryOptionWithId(botCostumePool.DefaultPunchline.Id, true);
        }

        /// <summary>
        /// Maps each CMS item's Id through the supplied manager lookup and collects the non-null
        /// results in pool order. The cmsItems array must not be null, as foreach over it would
        /// throw.
        /// </summary>
        private List<U> GetCustomisationOptions<T, U>(T[] cmsItems, System.Func<string, bool, U> optionFetcher)
            where T : CMSItemDefinition
        {
            List<U> options = new List<U>();
            foreach (var cmsItem in cmsItems)
            {
                bool logOutOfStock = true;
                // internal checks are done in the manager
                var option = optionFetcher(cmsItem.Id, logOutOfStock);
                if (option != null)
                {
                    options.Add(option);
                }
            }

            return options;

        }
        
        /// <summary>
        /// Returns a fresh random selection; with no stored pool the result of CreateRandom is
        /// returned unchanged.
        /// </summary>
        public CustomisationSelections GetRandomCustomisationSet()
        {
            var customisations = CustomisationSelections.CreateRandom(this);
            if (_botCostumePool != null)
            {
                customisations = ModifyCustomisationsUsingPool(customisations, _botCostumePool);
            }
            
            return customisations;
        }
        
        /// <summary>
        /// A single first roll decides whether every pool-managed slot becomes its default at once;
        /// otherwise each slot rolls independently against its own chance. Emote choices are never
        /// touched here.
        /// </summary>
        private CustomisationSelections ModifyCustomisationsUsingPool(CustomisationSelections customisations, CMSBotsCustomisationPoolsSchema botCostumePool)
        {
            // Random.Range with int arguments returns an integer from 0 to 99, so the chance works
            // as a percentage. With NothingChance 25, rolls 0 to 24 pass, a 25 percent chance; a
            // value of 0 or below never passes and 100 or above always does.
            float nothingRoll = Random.Range(0, 100);
            if (nothingRoll < botCostumePool.NothingChance)
            {
                customisations.ColourOption = _defaultColourScheme;
                customisations.PatternOption = _defaultPattern;
                customisations.CostumeTopOption = _defaultUpper;
                customisations.CostumeBottomOption = _defaultLower;
                customisations.FaceplateOption = _defaultFaceplate;
                customisations.NameplateOption = _defaultNameplate;
                customisations.NicknameOption = _defaultNickname;
                customisations.VictoryPoseOption = _defaultVictory;
            }
            else
            {
                // Each call rolls again, so with ColourSchemeDefaultChance 40 and
                // PatternDefaultChance 40 a bot gets both defaults 16 percent of the time. The ref
                // arguments need CustomisationSelections to expose these as fields, not
                // properties.
                SetOrSkipDefaultCustomisation(ref customisations.ColourOption, _defaultColourScheme, botCostumePool.ColourSchemeDefaultChance);
                SetOrSkipDefaultCustomisation(ref customisations.PatternOption, _defaultPattern, botCostumePool.PatternDefaultChance);
                SetOrSkipDefaultCustomisation(ref customisations.CostumeTopOption, _defaultUpper, botCostumePool.UpperCostumeDefaultChance);
                SetOrSkipDefaultCustomisation(ref customisations.CostumeBottomOption, _defaultLower, botCostumePool.LowerCostumeDefaultChance);
                SetOrSkipDefaultCustomisation(ref customisations.FaceplateOption, _defaultFaceplate, botCostumePool.FaceplateDefaultChance);
                SetOrSkipDefaultCustomisation(ref customisations.NameplateOption, _defaultNameplate, botCostumePool.NameplateDefaultChance);
                SetOrSkipDefaultCustomisation(ref customisations.NicknameOption, _defaultNickname, botCostumePool.NicknameDefaultChance);
                SetOrSkipDefaultCustomisation(ref customisations.VictoryPoseOption, _defaultVictory, botCostumePool.PunchlineDefaultChance);
            }
            
            return customisations;
        }
        
        /// <summary>
        /// Overwrites the slot with the default only when the roll falls below defaultChance; on a
        /// miss the random pick from CreateRandom stays.
        /// </summary>
        void SetOrSkipDefaultCustomisation<T>(ref T customisationOption, T defaultOption, float defaultChance)
        {
            float defaultRoll = Random.Range(0, 100);
            if (defaultRoll < defaultChance)
            {
                customisationOption = defaultOption;
            }
        }

    
    }
}
