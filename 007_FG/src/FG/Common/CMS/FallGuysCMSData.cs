/*
 * Builds the client's full CMS data set, and a smaller pre-login set, from an already-parsed JSON
 * dictionary. Each constructor sets up the shared static ParsingUtils only if it is not yet
 * initialised, then parses either through the reflection path or through the codegen path, which
 * logs an error and falls back to reflection. The reflection path passes this object and one
 * reference cache to Parsing.ParseDictionariesParallel. Cross-referencing runs in the callback it
 * is given. For the full data set, that callback also closes the parse profiling section, times
 * cross-referencing and finally resolves ScheduleItems. The pre-login set also offers Validate
 * over its dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using FG.Benchmarking;
using FallGuys.Scheduling.Config;
using FallGuys.Scheduling.Config.Content;
using FallGuys.Scheduling.Config.Validation;
using FallGuys.Scheduling.Resolution;
using FallGuys.Scheduling.Resolution.Extensions;
using Rennelor.Logging;
using Rennelor.Tools.CMS;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;
using ILogger = Rennelor.Tools.ParsingUtils.ILogger;

namespace FG.Common.CMS
{
    [CMSData.FullCMSData]
    public class FallGuysCMSData : FallGuysCMSCommonData
    {
        /// <summary>
        /// Declared as a byte, so this limit cannot exceed 255.
        /// </summary>
        public const byte MaxItemIdLength = 50;

        /// <summary>
        /// None of these fields is assigned in this file. They are filled through the object passed
        /// to Parsing.ParseDictionariesParallel, each one holding one CMS group keyed by string.
        /// </summary>
        public AchievementsData Achievements;
        public AFKUtilityData AFKUtility;
        public AudioEventAndBankPairsData AudioEventAndBankPairs;
        public BadgesData Badges;
        public ChallengeBackgroundSchedulesData ChallengeBackgroundSchedules;
        public ChallengeListsData ChallengeLists;
        public ChallengeListsUIData ChallengeListsUI;
        public ChallengeRarityData ChallengeRarity;
        public ChallengesData Challenges;
        public CMSColourData CMSColours;
        public CMSCreditsDepartmentsData CreditsDepartments;
        public CMSCreditsStringsData CreditsStrings;
        public CMSCreditsStringsDepartmentsData CreditsStringsDepartments;
        public CMSCreditsStringsRolesData CreditsStringsRoles;
        public CMSSettingsStoreData SettingsStore;
        public CMSStoreBundlesData StoreBundles;
        public CMSStoreSymphonyBundlesData SymphonyStoreBundles;
        public CMSStoreSymphonySectionsData SymphonyStoreSections;
        public CMSStoreSymphonyStorefrontsData SymphonyStorefronts;
        public CMSStoreSymphonyStoresData SymphonyStores;
        public CollisionTypeCMSSData CollisionTypes;
        public ConnectionQualityManagerData ConnectionQualityManager;
        public ConnectionQualitySettingsData ConnectionQualitySettings;
        public CurrenciesData Currencies;
        public DeeplinkData Deeplinks;
        public DiscoveryQueriesData DiscoveryQueries;
        public DlcImagesData DlcImages;
        public EconomyBoostSchedulesData EconomyBoostSchedulesData;
        public FallFeedsData FallFeeds;
        public FraggleBudgetAdditionalCostData FraggleBudgetAdditionalCost;
        public FraggleBudgetData FraggleBudget;
        public FraggleRejectedLevelNamePairsData FraggleRejectedLevelNamePairs;
        public GoalsData Goals;
        public IapsData Iaps;
        public LevelArchetypesData LevelArchetypes;
        public LevelsAudioAmbiencesData LevelsAudioAmbiences;
        public LevelsAudioStingersData LevelsAudioStingers;
        public LiveEventsData LiveEvents;
        public LocalisedStringData LocalisedStrings;
        public MatchmakingGatesData MatchMakingGates;
        public MatchmakingSchedulesData MatchmakingSchedules;
        public NewsfeedData Newsfeed;
        public PlayerActionsData PlayerActions;
        public PlayerComplaintsCategoriesData PlayerComplaintsCategories;
        public PlayerComplaintsData PlayerComplaints;
        public PlayerLevelsData PlayerLevels;
        public PrivateLobbiesShowData PrivateLobbiesShows;
        public PrivateLobbiesShowTabData PrivateLobbiesShowTabs;
        public RaritiesData Rarities;
        public RequirementsData Requirements;
        public RewardsData Rewards;
        public ScheduleContentData ScheduleContentData;
        public SeasonPassConfirmationPopupData SeasonPassConfirmationPopupData;
        public SeasonPassesData SeasonPasseses;
        public SeasonPassTierSkipButtonData SeasonPassTierSkipButtonData;
        public SeasonPassTierSkipConfirmationPopupData SeasonPassTierSkipConfirmationPopupData;
        public SeasonPassUpgradeButtonData SeasonPassUpgradeButtonData;
        public SeasonPassUpsellPopupData SeasonPassUpsellPopupData;
        public SeasonsData Seasons;
        public SettingsAudioData SettingsAudio;
        public SettingsAutoDetectData SettingsAutoDetect;
        public SettingsDiscoveryData SettingsDiscovery;
        public SettingsEconomyData SettingsEconomy;
        public SettingsEnvironmentData SettingsEnvironment;
        public SettingsEpisodeRewardsData SettingsEpisodeRewards;
        public SettingsFallFeedData SettingsFallFeed;
        public SettingsLocalisationData SettingsLocalisation;
        public SettingsMatchmakingMultiplayProfilesData SettingsMatchmakingMultiplayProfiles;
        public SettingsMultiplayRegionsData SettingsMultiplayRegions;
        public ShowSelectorSectionData ShowSelectorSection;
        public ShowSelectorSettingsData ShowSelectorSettings;
        public ShowSelectorTabsData ShowSelectorTabs;
        public ShowTagData ShowTags;
        public TagsData Tags;
        public TagWeightingsData TagWeightings;
        public TermsOfServiceData TermsOfService;
        public TutorialData Tutorial;
        public UrlData Urls;
        public WelcomeSlideAlbumData WelcomeSlideAlbum;

        /// <summary>
        /// Stays null until ResolveAllScheduleItems runs at the end of the parse callback. Being an
        /// ILookup, one key can map to several schedule items.
        /// </summary>
        public ILookup<string, IScheduleItem> ScheduleItems { get; private set; }

        /// <summary>
        /// Overrides the base flag to mark this as the client-side data set.
        /// </summary>
        public override bool IsClient => true;

        /// <summary>
        /// Leaves every data field and ScheduleItems null and performs no parsing.
        /// </summary>
        public FallGuysCMSData(){}

        public FallGuysCMSData(
            Dictionary<string, object> jsonData,
            ILogger parsingLogger,
            BaseAsserts parsingAsserts,
            ParsingUtils.PauseApplicationDelegate pauseDelegate,
            bool useParserV2
        )
        {
            // ParsingUtils is shared static state, initialised only on first use. A later
            // construction therefore ignores the logger, asserts and pause delegate it is given.
            bool initParsing = !ParsingUtils.IsInitialised;
            if (initParsing)
            {
                ParsingUtils.Init(parsingLogger, parsingAsserts, pauseDelegate);
            }

            // The content version is read before parsing so the log line below can report it.
            ReadContentVersionFromMetadata(jsonData);

            Debug.Log($"[FallGuysCMSData] Parsing CMS content with version: {ContentVersion}, useParserV2: {useParserV2}");

            // The Parse section begun here is only ended inside the InitWithReflection callback,
            // so every branch below has to reach that method.
            RuntimeProfiler.Begin<CMSLoading.Parse>();

            if (useParserV2)
            {
                TryInitWithCodegen(jsonData);
            }
            else
            {
                InitWithReflection(jsonData);
            }
        }

        private void InitWithReflection(Dictionary<string, object> jsonData)
        {
            // The same cache passed to parsing is later handed to CrossReferenceAll, which is why
            // cross-referencing must wait for the completion callback.
            var referenceCache = new CMSReferenceCache();
            Parsing.ParseDictionariesParallel(this, jsonData, referenceCache, () =>
            {
                RuntimeProfiler.End<CMSLoading.Parse>();
                RuntimeProfiler.Begin<CMSLoading.CrossReference>();
                Parsing.CrossReferenceAll(this, referenceCache);
                RuntimeProfiler.End<CMSLoading.CrossReference>();
                // Runs after cross-referencing, so the schedule content is read once its
                // references have been linked.
                ResolveAllScheduleItems();
            });
        }

        private void TryInitWithCodegen(Dictionary<string, object> jsonData)
        {
            bool codeGenOutOfDate = true;
            if (codeGenOutOfDate)
            {
#pragma warning disable CS0162
                MTLog.Debug.LogError(Category.CMS, "[{0}.{1}] Code gen is forbidden/incomplete but we are trying to init with code gen parser. Falling back to v1 parser", nameof(FallGuysCMSData), nameof(TryInitWithCodegen));
                InitWithReflection(jsonData);
#pragma warning restore CS0162
            }
        }


        /// <summary>
        /// Converts each schedule content entry with ToValidConfigOrDefault and skips entries that
        /// yield null, then resolves the remaining configs into ScheduleItems. For example, three
        /// entries with one invalid give two configs to resolve. Values is read directly, so a null
        /// ScheduleContentData throws.
        /// </summary>
        protected void ResolveAllScheduleItems()
        {
            var validConfigs = new List<IScheduleConfig>();
            foreach (var scheduleContent in ScheduleContentData.Values)
            {
                var config = scheduleContent.ToValidConfigOrDefault();
                if (config != null) validConfigs.Add(config);
            }

            ScheduleItems = validConfigs.ResolveScheduleItems();
        }

        /// <summary>
        /// Returns this same instance rather than a copy, so any change made through the result
        /// affects this object.
        /// </summary>
        public override FallGuysCMSData ToFallGuysCMSData()
        {
            return this;
        }
    }

    [PreLoginCMSData]
    public class FallGuysPreLoginData : CMSData
    {
        public const byte MaxItemIdLength = 50;

        /// <summary>
        /// Only strings and terms of service are parsed before login, so only these two groups are
        /// filled.
        /// </summary>
        public LocalisedStringData LocalisedStrings;
        public TermsOfServiceData TermsOfService;


        public FallGuysPreLoginData(
            Dictionary<string, object> jsonData,
            ILogger parsingLogger,
            BaseAsserts parsingAsserts,
            ParsingUtils.PauseApplicationDelegate pauseDelegate,
            bool useParserV2
        )
        {
            // Same one-time shared initialisation as in the full data constructor.
            bool initParsing = !ParsingUtils.IsInitialised;
            if (initParsing)
            {
                ParsingUtils.Init(parsingLogger, parsingAsserts, pauseDelegate);
            }

            // Unlike the full data set, no content version is read and no profiling sections are
            // recorded here.
            if (useParserV2)
            {
                TryInitWithCodegen(jsonData);
            }
            else
            {
                InitWithReflection(jsonData);
            }
        }

        private void InitWithReflection(Dictionary<string, object> jsonData)
        {
            var referenceCache = new CMSReferenceCache();
            // After parsing only cross-referencing runs, because pre-login data has no schedule
            // items to resolve.
            Parsing.ParseDictionariesParallel(this, jsonData, referenceCache, () =>
            {
                Parsing.CrossReferenceAll(this, referenceCache);
            });
        }

        private void TryInitWithCodegen(Dictionary<string, object> jsonData)
        {
            // Always true, so the codegen request falls back to the reflection parser just as in
            // the full data class.
            bool codeGenOutOfDate = true;
            if (codeGenOutOfDate)
            {
#pragma warning disable CS0162
                MTLog.Debug.LogError(Category.CMS, "[{0}.{1}] Code gen is forbidden/incomplete but we are trying to init with code gen parser. Falling back to v1 parser", nameof(FallGuysPreLoginData), nameof(TryInitWithCodegen));
                InitWithReflection(jsonData);
#pragma warning restore CS0162
            }
        }


        /// <summary>
        /// Builds a fresh result on each call and lets Parsing.ValidateDataDictionaries record
        /// findings about this object's dictionaries. The result is returned as it stands, with no
        /// check of its contents here.
        /// </summary>
        public override CMSValidationResult Validate()
        {
            var result = new CMSValidationResult();

            // Validate referenced objects
            Parsing.ValidateDataDictionaries(this, result);

            return result;
        }
    }
}
