/*
 * Loads game content in two stages and hands each parsed part to the ScriptableObject that serves
 * it at runtime. At startup a single persistent loader fetches a locale-specific pre-login JSON
 * file from Addressables. It falls back from full locale to language code to a default file, and
 * uses the result to fill localised strings and terms of service. Later, callers download the full
 * CMS JSON with DownloadCMSData and pass it to ParseDataParallel, which deserialises and parses it
 * on worker threads, then returns to the main thread to initialise the ScriptableObjects, set
 * State to Ready and broadcast a parsed event. The abstract common-data class holds the pools
 * shared by every data variant, reads the content version from metadata, and flattens itself into
 * the merged data object the loader keeps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FG.Benchmarking;
using FG.Common.Definition;
using FG.Common.Loadables;
using MiniJSON;
using Rennelor.Tools.ParsingUtils;
using Rennelor.Tools.CMS;
using MIVAREX.Utility;
using UniRx;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using TextAsset = UnityEngine.TextAsset;
using Rennelor.Tools.Utils;
using Events;
using Localisation;
using TMPro;

namespace FG.Common.CMS
{
    public class CMSLoader : MonoBehaviour
    {
        /// <summary>
        /// Turns a deserialised JSON dictionary into concrete common data; ParseData calls it on a
        /// worker thread with this loader's logger, asserts and pause delegate, so an
        /// implementation runs off the main thread.
        /// </summary>
        public delegate FallGuysCMSCommonData CMSDataProvider(Dictionary<string, object> jsonData, ILogger parsingLogger, BaseAsserts parsingAsserts,
            ParsingUtils.PauseApplicationDelegate pauseDelegate);

        
        /// <summary>
        /// Set by the first instance to run Awake; later instances leave it unchanged.
        /// </summary>
        public static CMSLoader Instance { get; private set; }

        /// <summary>
        /// Merged data built by ToFallGuysCMSData in InitItemsFromContent; null until the first
        /// full parse completes.
        /// </summary>
        public FallGuysCMSData CMSData { get; private set; }
        /// <summary>
        /// The provider's own result, kept alongside the merged copy so subclass-specific data and
        /// ContentVersion stay reachable.
        /// </summary>
        public FallGuysCMSCommonData CMSCommonData { get; private set; }
      
        /// <summary>
        /// Assigned only when the parsed data reports IsClient, so it stays null otherwise.
        /// </summary>
        public AFKUtilityData AFKUtilityData { get; private set; }
        public Definition.Dlc Dlc { get => _dlc; }
      
        /// <summary>
        /// Moves to Loading when a download or parse starts and to Ready at the end of
        /// InitItemsFromContent; nothing in this class sets it on failure, so a failed parse leaves
        /// it at Loading.
        /// </summary>
        public CMSLoaderState State { get; private set; } = CMSLoaderState.NotInit;

        /// <summary>
        /// False while pre-login JSON is being decoded and true once its strings are applied; it
        /// stays false if the first load throws.
        /// </summary>
        public bool HasActiveLocalisation { get; private set; }

        [SerializeField]
        private string _project;
        /// <summary>
        /// Each asset below is filled by an Init call with its slice of parsed data; most are set
        /// only in the client branch of InitItemsFromContent, while settings, episodes, shows,
        /// round pools, rounds, matchmaking buckets and nicknames are set on every parse.
        /// </summary>
        [SerializeField, Space]
        private RoundsSO _roundsSO;
        [SerializeField]
        private RoundPoolSO _roundPoolSO;
        [SerializeField]
        private EpisodesSO _episodesSO;
        [SerializeField]
        private ShowsSO _showsSO;
        [SerializeField]
        private ShowSelectorTabsSO _showSelectorTabsSO;
        [SerializeField]
        private SettingsSO _settingsSO;
        [SerializeField]
        private NicknamesSO _nicknamesSO;
        [SerializeField]
        private CosmeticsEmotesSO _cosmeticsEmoteSO;
        [SerializeField]
        private CosmeticsPunchlinesSO _cosmeticsPunchlinesSO;
        [SerializeField]
        private CostumesColourSchemasSO _costumesColourSchemasSO;
        [SerializeField]
        private CostumesFaceplatesSO _costumesFaceplatesSO;
        [SerializeField]
        private CostumesLowerSO _costumesLowerSO;
        [SerializeField]
        private CostumesPatternsSO _costumesPatternsSO;
        [SerializeField]
        private CostumesUpperSO _costumesUpperSO;
        [SerializeField]
        private CostumesFullSO _costumesFullSO;
        /// <summary>
        /// Initialised twice: first from the pre-login file, then again from the full CMS strings
        /// when the parsed data is client data.
        /// </summary>
        [SerializeField]
        private LocalisedStrings _localisedStrings;
        [SerializeField]
        private Definition.Dlc _dlc;
        [SerializeField]
        private SeasonsSO _seasonsSO;
        [SerializeField]
        private RewardsSO _rewardsSO;
        [SerializeField]
        private AchievementsSO _achievementsSO;
        /// <summary>
        /// Filled once from pre-login content; the flag below stops later pre-login loads from
        /// replacing it.
        /// </summary>
        [SerializeField]
        private TermsOfServiceSO _termsOfService;
        [SerializeField]
        private FallFeedDataSO _fallFeedData;
        [SerializeField]
        private PlayerComplaintsSO _playerComplaints;
        [SerializeField]
        private PlayerComplaintsCategoriesSO _playerComplaintsCategories;
        [SerializeField]
        private PrivateLobbiesShowsSO _privateLobbiesShows;
        [SerializeField]
        private PrivateLobbiesShowsTabsSO _privateLobbiesShowsTabs;
        [SerializeField]
        private LiveEventsSO _liveEventsSO;
        [SerializeField]
        private GoalsSO _goalsSO;
        [SerializeField]
        private MatchmakingBucketsSO _matchmakingBucketsSO;
        [SerializeField]
        private AudioLevelsThemesSO _audioLevelsThemesSO;
        [SerializeField]
        private AudioLevelsSoundtracksSO _audioLevelsSoundtracksSO;
       
        /// <summary>
        /// Passed to both pre-login parsing and every CMSDataProvider call.
        /// </summary>
        private ILogger _logger = new Unity3dParsingUtilsLogger();
        private BaseAsserts _assert = new Unity3dParsingUtilsAssert();

        /// <summary>
        /// Becomes true after the first successful pre-login parse and is never reset, so a second
        /// call to LoadPreLoginContent refreshes strings but keeps the first terms of service.
        /// </summary>
        private bool _hasLoadedTermsOfServiceData = false;
        /// <summary>
        /// Keeps the first loader alive across scene loads and starts the pre-login load at once
        /// without a callback; a duplicate removes only its own component with Destroy(this) and
        /// loads nothing.
        /// </summary>
        void Awake()
        {
            //Init singleton an DontDestroy this obj
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this);

                LoadPreLoginContent();
            }
            else
            {
                Debug.LogWarning("Multiple instances of CMSLoader detected");
                Destroy(this);
            }
        }
        
        /// <summary>
        /// Builds the first candidate key from the current locale, so locale "en-US" gives
        /// "prelogin_content-en-us", and starts the retrying routine at attempt 1; onComplete runs
        /// only if a file is parsed.
        /// </summary>
        public void LoadPreLoginContent(Action onComplete = null)
        {
            var fileName = GetPreLoginContentNameFromLocale(LocalisationUtils.LocaleCode);

            string path = $"prelogin_content-{fileName}";

            StartCoroutine(LoadPreLoginContentRoutine(path, 1, onComplete));
        }

        /// <summary>
        /// Two locale families map to a named language value instead of the raw code, and only when
        /// their helper check confirms the variant; every other locale is simply lower-cased.
        /// </summary>
        private string GetPreLoginContentNameFromLocale(string locale)
        {
            if (locale.StartsWith("zh") && LocalisationUtils.IsLocaleChineseTR(locale))
            {
                return Language.ChineseTraditional.ToLower();
            }
            else if (locale.StartsWith("es") && LocalisationUtils.IsLocaleSpanishLA(locale))
            {
                return Language.SpanishLatinAmerica.ToLower();
            }
            return locale.ToLower();
        }

        /// <summary>
        /// The attempt number drives the fallback chain: attempt 1 tries the locale key, 2 the
        /// language-code key, 3 the bare "prelogin_content" key, and a failing attempt 3 throws.
        /// Each fallback is a nested coroutine awaited with yield return, so the outer routine
        /// resumes only after the inner one finishes.
        /// </summary>
        private IEnumerator LoadPreLoginContentRoutine(string path, int attempt, Action onComplete = null)
        {
            GDbg.DebugLog($"[CMSLoader].LoadLocalisation | Path: {path} | Attempt: {attempt}");

            RuntimeProfiler.Begin<LoadResourceAsset>();
            var resourceLocationHandle =
                Addressables.LoadResourceLocationsAsync(path, typeof(TextAsset));
            yield return resourceLocationHandle;
            RuntimeProfiler.End<LoadResourceAsset>();

            // Only the location count is needed, to check whether the key exists without loading
            // the asset, which is why the handle is released straight away.
            var addressableKeyExist = resourceLocationHandle.Result.Count > 0;

            Addressables.Release(resourceLocationHandle);

            if (addressableKeyExist)
            {
                RuntimeProfiler.Begin<LoadLocalisation>();
                TextAsset file = null;
                // The callback leaves file null when the load fails, which the next check treats
                // as a retryable failure.
                yield return AddressableAssetManager.Instance.LoadAssetAsync<TextAsset>(path, x => file = x);
                RuntimeProfiler.End<LoadLocalisation>();

                if (file == null)
                {
                    // A key that exists but fails to load skips the language-code step and goes
                    // straight to the default file as attempt 3; at attempt 3 the exception stops
                    // the coroutine before onComplete is reached.
                    if (attempt < 3)
                    {
                        yield return LoadPreLoginContentRoutine("prelogin_content", 3, onComplete);
                    }
                    else
                    {
                        throw new Exception($"[CMSLoader] Failure loading localisation! Path: {path}");
                    }
                }
                else
                {
                    // The text is captured here so the thread-pool task below works on a plain
                    // string rather than on the asset.
                    var fileText = file.text;

                    HasActiveLocalisation = false;
                    RuntimeProfiler.Begin<DecodeLocalisation>();
                    var task = Task.Run(() => Json.Deserialize(fileText) as Dictionary<string, object>);

                    // Polls the task each frame so the main thread keeps running while the JSON is
                    // decoded.
                    yield return CoroutineUtils.WaitUntil(() => task.IsCompleted);

                    RuntimeProfiler.BeginNext<DecodeLocalisation, LoadPreLoginData>();
                    var preLoginData = new FallGuysPreLoginData(task.Result, _logger, _assert, Unity3dParsingUtilsPauseer.Pause, true);

                    // Pre-login strings go in first so text is available before login; the full
                    // CMS parse may later re-initialise the same asset.
                    _localisedStrings.Init(preLoginData.LocalisedStrings);

                    //this is a little bit hacky as the Prelogin content should be completely split from the cms data,
                    //but because we need glyphs which we only have access to from the cms data, we have to set the ToS after
                    //all content has been parsed, sometimes the ToS is updated post login but not pre login. As the Toss should not be
                    //highly modified between full send, we will look to only refetch them if we have not already successfully fetched and loaded them
                    HasActiveLocalisation = true;
                    if (!_hasLoadedTermsOfServiceData)
                    {
                        _termsOfService.Init(preLoginData.TermsOfService);
                        _hasLoadedTermsOfServiceData = true;
                    }
                    RuntimeProfiler.End<LoadPreLoginData>();

                    // Called only after strings and terms are in place, so the callback can rely
                    // on both.
                    onComplete?.Invoke();
                }

                // Also reached after a nested retry finishes, and the key released is this
                // attempt's path, not the fallback's.
                AddressableAssetManager.Instance.Release(path);
            }
            else
            {
                // Missing key on the first try: if the language code is "pt", attempt 2 tries
                // "prelogin_content-pt", and if that is also missing attempt 3 tries the default
                // key.
                if (attempt == 1)
                {
                    var lang = LocalisationUtils.LanguageCode.ToLower();
                    path = $"prelogin_content-{lang}";

                    yield return LoadPreLoginContentRoutine(path, 2, onComplete);
                }
                else if (attempt == 2)
                {
                    yield return LoadPreLoginContentRoutine("prelogin_content", 3, onComplete);
                }
                else
                {
                    // Reached only when even the default key has no location; the exception stops
                    // this coroutine before onComplete is reached.
                    throw new Exception(
                        $"Could not load pre login content - soft lock loading into game. Check to make sure files are in the PreLoginContent addressables group");
                }
            }
        }

        //Download data by uri
        public IEnumerator DownloadCMSData(Uri contentUri, CMSDownloader.Result resultRef)
        {
            // Downloading is delegated to a fresh CMSDownloader per call; the result lands in
            // resultRef, which the caller reads once this coroutine finishes. State is marked
            // Loading before the download starts.
            RuntimeProfiler.Begin<DownloadCMS>();
            State = CMSLoaderState.Loading;
            CMSDownloader downloader = new CMSDownloader();

            yield return downloader.DownloadCMSDataRoutine(contentUri.ToString(), resultRef);
            RuntimeProfiler.End<DownloadCMS>();
        }

        //Parse data in parallel threads and init items when completed
        public IObservable<FallGuysCMSCommonData> ParseDataParallel(string platform, string jsonString, CMSDataProvider cmsDataProvider, string cmsBranchUrl)
        {
            // Deserialisation and provider parsing each run through Observable.Start, off the main
            // thread; ObserveOnMainThread moves the result back before the Do step, because
            // InitItemsFromContent touches Unity objects. The Do side effect runs only inside a
            // subscription, so the caller must subscribe for the ScriptableObjects to be
            // initialised.
            State = CMSLoaderState.Loading;

            // ContinueWith feeds the resulting dictionary into ParseData, so the provider never
            // sees raw text.
            var deserialised = DeserializeData(jsonString);

            return deserialised.ContinueWith(dict => ParseData(dict, cmsDataProvider)).ObserveOnMainThread().Do(
                cmsData => InitItemsFromContent(cmsData, platform, cmsBranchUrl));
        }

        private IObservable<Dictionary<string, object>> DeserializeData(string jsonString)
        {
            return Observable.Start(() =>
                                    {
                                        RuntimeProfiler.Begin<Deserialize>();
                                        try
                                        {
                                            // The cast yields null when the top-level JSON is not
                                            // an object, and that null is passed on to the
                                            // provider unchanged.
                                            return Json.Deserialize(jsonString) as Dictionary<string, object>;
                                        }
                                        finally
                                        {
                                            // The finally block closes the profiler span even when
                                            // Json.Deserialize throws, and the exception still
                                            // reaches the observable's subscriber.
                                            RuntimeProfiler.End<Deserialize>();
                                        }
                                    });
        }

        private IObservable<FallGuysCMSCommonData> ParseData(Dictionary<string, object> dict, CMSDataProvider cmsDataProvider)
        {
            return Observable.Start(() =>
                                    {
                                        try
                                        {
                                            RuntimeProfiler.Begin<Parse>();
                                            // An exception thrown here ends the observable chain
                                            // before InitItemsFromContent runs, so no
                                            // ScriptableObject is touched.
                                            return cmsDataProvider(dict, _logger, _assert, Unity3dParsingUtilsPauseer.Pause);
                                        }
                                        finally
                                        {
                                            RuntimeProfiler.End<Parse>();
                                        }
                                    });
        }

        //init items with Unity object scripts
        private void InitItemsFromContent(FallGuysCMSCommonData cmsData, string platform, string cmsBranchUrl)
        {
            // Merge the common data and runtime data.
            CMSData = cmsData.ToFallGuysCMSData();
            // The merged object feeds every Init call below, while the provider's original object
            // is kept for callers needing the common type.
            CMSCommonData = cmsData;

            //init settings so it's ready for the rest of the game
            _settingsSO.Init(CMSData.Settings);
            // Settings go first, and these shared pools are initialised on every parse, client or
            // not.
            _episodesSO.Init(CMSData.Episodes);
            _showsSO.Init(CMSData.Shows);
            _roundPoolSO.Init(CMSData.RoundPools);
            _roundsSO.Init(CMSData.Rounds);
            _matchmakingBucketsSO.Init(CMSData.MatchmakingBuckets);

            //For now Nicknames are initialised pre-login but this may change
            _nicknamesSO.Init(CMSData.Nicknames);

            //Init global settings that need to be made available step-nicely at the earliest point we have 
            //access to strings after they are localised.
            CMSGlobalSettings.Load(platform, CMSData);

            // Only client data fills the UI, cosmetics, localisation, seasons, rewards, lobbies
            // and item database; other data stops after the shared pools and the global settings
            // load.
            if (cmsData.IsClient)
            {
                AFKUtilityData = CMSData.AFKUtility;
                _showSelectorTabsSO.Init(CMSData.ShowSelectorTabs);
                _liveEventsSO.Init(CMSData.LiveEvents);
                _goalsSO.Init(CMSData.Goals);
                _achievementsSO.Init(CMSData.Achievements);
                _fallFeedData.Init(CMSData.SettingsFallFeed);
                _playerComplaints.Init(CMSData.PlayerComplaints);
                _playerComplaintsCategories.Init(CMSData.PlayerComplaintsCategories);

                _localisedStrings.Init(CMSData.LocalisedStrings);
                _audioLevelsThemesSO.Init(CMSData.LevelsThemes);
                _audioLevelsSoundtracksSO.Init(CMSData.LevelsSoundtracks);
                // Cosmetics assets are initialised before the item database is built below.
                InitCustomisationItemData(CMSData);

                _seasonsSO.Init(CMSData.Seasons);
                _rewardsSO.Init(CMSData.Rewards);

                _privateLobbiesShows.Init(CMSData.PrivateLobbiesShows);
                _privateLobbiesShowsTabs.Init(CMSData.PrivateLobbiesShowTabs);

                // UpdateItemDefinitionWithCMSData comes after this call, so its lookups run
                // against the database as it stands after creation.
                CMSDatabaseSO.CreateItemsFromCmsData(CMSData);

                UpdateItemDefinitionWithCMSData(CMSData);

                // Only the "singleton" entry of the localisation settings is used; without it the
                // name filter and glyph setting are left as they were.
                if (CMSData.SettingsLocalisation.TryGetValue("singleton", out var settingsLocalisationSchema))
                {
                    RenderableStringProcessor.Setup(settingsLocalisationSchema?.PlayerNameFilter);
                    if (settingsLocalisationSchema?.PlayerNameFilter?.Enabled  == true &&
                        !string.IsNullOrEmpty(settingsLocalisationSchema?.PlayerNameFilter?.Replacement))
                    {
                        // The guard above ensures Replacement is non-empty, so index 0 is valid; a
                        // Replacement of "*#" makes '*' the character shown for missing glyphs.
                        TMP_Settings.missingGlyphCharacter = settingsLocalisationSchema.PlayerNameFilter.Replacement[0];
                    }
                }

                // The loader passes itself along with the image data.
                _dlc.Init(CMSData.DlcImages, this);
            }

            // Set before the event below so listeners see the loader as Ready.
            State = CMSLoaderState.Ready;

            // Unity runs a coroutine up to its first yield inside StartCoroutine, so the broadcast
            // happens during this call, before InitItemsFromContent returns.
            StartCoroutine(OnCmsDataParsedCoroutine(cmsBranchUrl));
        }
                
        private IEnumerator OnCmsDataParsedCoroutine(string cmsBranchUrl)
        {
            // The event carries the merged data and the branch URL that was passed to
            // ParseDataParallel.
            Broadcaster.Instance.Broadcast(new CMSDataParsedEvent(CMSData, cmsBranchUrl));
            yield return null;
        }

        /// <summary>
        /// Each customisation asset takes the matching dictionary from the merged data.
        /// </summary>
        private void InitCustomisationItemData(FallGuysCMSData cmsData)
        {
            _cosmeticsEmoteSO.Init(cmsData.CustomiserEmotes);
            _cosmeticsPunchlinesSO.Init(cmsData.CustomiserPunchlines);

            _costumesColourSchemasSO.Init(cmsData.CustomiserColours);
            _costumesFaceplatesSO.Init(cmsData.CustomiserFaceplates);
            _costumesPatternsSO.Init(cmsData.CustomiserPatterns);

            _costumesUpperSO.Init(cmsData.CustomiserCostumesTop);
            _costumesLowerSO.Init(cmsData.CustomiserCostumesBottom);
            _costumesFullSO.Init(cmsData.CustomiserCostumesFull);
        }

        /// <summary>
        /// Applies per-item CMS data to eight customisation categories plus currencies and
        /// nameplates; the other pools are not touched here.
        /// </summary>
        private void UpdateItemDefinitionWithCMSData(FallGuysCMSData cmsData)
        {
            UpdateItemDefinitionWithCMSData(cmsData.CustomiserEmotes);
            UpdateItemDefinitionWithCMSData(cmsData.CustomiserPunchlines);

            UpdateItemDefinitionWithCMSData(cmsData.CustomiserColours);
            UpdateItemDefinitionWithCMSData(cmsData.CustomiserFaceplates);
            UpdateItemDefinitionWithCMSData(cmsData.CustomiserPatterns);

            UpdateItemDefinitionWithCMSData(cmsData.CustomiserCostumesTop);
            UpdateItemDefinitionWithCMSData(cmsData.CustomiserCostumesBottom);
            UpdateItemDefinitionWithCMSData(cmsData.CustomiserCostumesFull);

            UpdateItemDefinitionWithCMSData(cmsData.Currencies);
            UpdateItemDefinitionWithCMSData(cmsData.Nameplates);
        }

        /// <summary>
        /// Looks up each entry by group and id and, when found, attaches its CMS data; an item with
        /// no match is logged with its full id and skipped, and an empty dictionary does nothing.
        /// </summary>
        private void UpdateItemDefinitionWithCMSData<T>(Dictionary<string, T> data) where T : CMSItemDefinition
        {
            IItemDefinition curItemInConstDb;

            foreach (var keyValuePair in data)
            {
                curItemInConstDb = CMSDatabaseSO.GetAssetWithId(keyValuePair.Value.GroupId, keyValuePair.Value.Id, false);
                if (curItemInConstDb != null)
                {
                    curItemInConstDb.SetCMSData(keyValuePair.Value);
                }
                else
                {
                        Debug.LogWarning("Missing item: [" + keyValuePair.Value.FullItemId + "] on ItemDatabase!");
                }
            }
        }
    }


    /// <summary>
    /// Base for the data a CMSDataProvider returns; subclasses decide IsClient, which picks the
    /// client-only branch of InitItemsFromContent, and the public fields hold the pools every
    /// variant shares.
    /// </summary>
    public abstract class FallGuysCMSCommonData : CMSData
    {
        /// <summary>
        /// Set only by ReadContentVersionFromMetadata; stays null until that method finds a
        /// version.
        /// </summary>
        public string ContentVersion { get; private set; }

        // For runtime Code
        #region Client Only Pools

        public abstract bool IsClient { get; }

        #endregion Client Only Pools

        // Shared pools
        #region Shared Pools

        public AsymmetricTeamGameRulesData AsymmetricTeamGameRules;
        /// <summary>
        /// Shared pool fields are copied into the merged data by ToFallGuysCMSData, so a new shared
        /// pool must also be added there.
        /// </summary>
        public BotsCustomisationPoolsData BotCostumePools;
        public BotsPaddingRulesData BotsPaddingRules;
        public CollectableSpawnData CollectableSpawn;
        public CollectableSpawnOverrideData CollectableSpawnOverride;
        public CollectableTypeCMSSData CollectableTypes;
        public CreativeEditorValuesData CreativeEditorValues;
        public CustomisableImageData CustomisableImages;
        public CustomiserColoursData CustomiserColours;
        public CustomiserCostumesBottomData CustomiserCostumesBottom;
        public CustomiserCostumesFullData CustomiserCostumesFull;
        public CustomiserCostumesTopData CustomiserCostumesTop;
        public CustomiserEmotesData CustomiserEmotes;
        public CustomiserEvolvingData CustomiserEvolving;
        public CustomiserFaceplatesData CustomiserFaceplates;
        public CustomiserFirstItemsData CustomiserFirstItems;
        public CustomiserPatternsData CustomiserPatterns;
        public CustomiserPunchlinesData CustomiserPunchlines;
        public DirectorsData Directors;
        public DlcLevelsData DlcLevels;
        public DlcLevelsJSONData DlcLevelsJSON;
        public EnvironmentLiveEventCMSData EnvironmentLiveEvents;
        public EpisodesData Episodes;
        public FraggleSettingsData FraggleSettingsData;
        public GameplayValueData GameplayValues;
        public GameRulesData GameRules;
        public LevelsSoundtracksData LevelsSoundtracks;
        public LevelsThemesData LevelsThemes;
        public LevelVariationAdjustmentData LevelVariationAdjustments;
        public LevelVariationData LevelVariation;
        public LevelVariationDifficultyData LevelVariationDifficulties;
        public LevelVariationOverridesData LevelVariationOverrides;
        public LivesSystemData LivesSystems;
        public MatchmakingBucketsData MatchmakingBuckets;
        public NameplateData Nameplates;
        public NicknamesData Nicknames;
        public PlayerInitialLoadoutData PlayerInitialLoadout;
        public PrimeLevelsData PrimeLevels;
        public RoundPoolsData RoundPools;
        public RoundsData Rounds;
        public SettingsAnalyticsData SettingsAnalytics;
        public SettingsCharacterModifiersData SettingsCharacterModifiers;
        public SettingsData Settings;
        public ShowsData Shows;
        public TimeAttackSpawnData TimeAttackSpawns;

        #endregion Shared Pools

        /// <summary>
        /// Runs the shared dictionary validation over this object and returns a fresh result on
        /// each call.
        /// </summary>
        public override CMSValidationResult Validate()
        {
            var result = new CMSValidationResult();
            Parsing.ValidateDataDictionaries(this, result);

            return result;
        }

        protected void ReadContentVersionFromMetadata(Dictionary<string, object> jsonData)
        {
            // Expects a top-level "_meta" object holding a "_content_version" string.
            if (jsonData.TryGetValue("_meta", out var rawMetaData))
            {
                var metaData = rawMetaData as Dictionary<string, object>;
                object rowVersion = null;
                
                // The null-conditional and ?? false treat a "_meta" value that is not a dictionary
                // the same as a missing one.
                if (metaData?.TryGetValue("_content_version", out rowVersion) ?? false)
                {
                    // A non-string version value casts to null, which triggers the error log
                    // below.
                    ContentVersion = rowVersion as string;
                }
            }

            // Any missing, non-string or blank version logs an error but does not throw, so
            // parsing continues.
            if (string.IsNullOrWhiteSpace(ContentVersion))
            {
                Debug.LogError("Failed to read content version from CMS data!");
            }
        }

        /// <summary>
        /// Virtual so a subclass can add its own pools; this base copies each shared field by
        /// assignment and leaves out ContentVersion, which stays on the common object.
        /// </summary>
        public virtual FallGuysCMSData ToFallGuysCMSData()
        {
            return new FallGuysCMSData
            {
                // Shared
                AsymmetricTeamGameRules = AsymmetricTeamGameRules,
                BotCostumePools = BotCostumePools,
                BotsPaddingRules = BotsPaddingRules,
                CollectableSpawn = CollectableSpawn,
                CollectableSpawnOverride = CollectableSpawnOverride,
                CollectableTypes = CollectableTypes,
                CreativeEditorValues = CreativeEditorValues,
                CustomisableImages = CustomisableImages,
                CustomiserColours = CustomiserColours,
                CustomiserCostumesBottom = CustomiserCostumesBottom,
                CustomiserCostumesFull = CustomiserCostumesFull,
                CustomiserCostumesTop = CustomiserCostumesTop,
                CustomiserEmotes = CustomiserEmotes,
                CustomiserEvolving = CustomiserEvolving,
                CustomiserFaceplates = CustomiserFaceplates,
                CustomiserFirstItems = CustomiserFirstItems,
                CustomiserPatterns = CustomiserPatterns,
                CustomiserPunchlines = CustomiserPunchlines,
                Directors = Directors,
                DlcLevels = DlcLevels,
                DlcLevelsJSON = DlcLevelsJSON,
                EnvironmentLiveEvents = EnvironmentLiveEvents,
                Episodes = Episodes,
                FraggleSettingsData = FraggleSettingsData,
                GameRules = GameRules,
                GameplayValues = GameplayValues,
                LevelVariation = LevelVariation,
                LevelVariationAdjustments = LevelVariationAdjustments,
                LevelVariationDifficulties = LevelVariationDifficulties,
                LevelVariationOverrides = LevelVariationOverrides,
                LevelsSoundtracks = LevelsSoundtracks,
                LevelsThemes = LevelsThemes,
                LivesSystems = LivesSystems,
                MatchmakingBuckets = MatchmakingBuckets,
                Nameplates = Nameplates,
                Nicknames = Nicknames,
                PlayerInitialLoadout = PlayerInitialLoadout,
                PrimeLevels = PrimeLevels,
                RoundPools = RoundPools,
                Rounds = Rounds,
                Settings = Settings,
                SettingsAnalytics = SettingsAnalytics,
                SettingsCharacterModifiers = SettingsCharacterModifiers,
                Shows = Shows,
                TimeAttackSpawns = TimeAttackSpawns,
            };
        }
    }
}
