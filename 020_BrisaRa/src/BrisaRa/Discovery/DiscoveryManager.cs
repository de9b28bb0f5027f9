/*
 * Coordinates automated discovery: it turns downloaded round pools into show selector sections and
 * keeps them refreshed. A targets update turns the feature on or off. When it is on, CMS data
 * supplies timing settings and the discovery sections, and a coroutine waits for login and then
 * downloads every discovery query's pool. The cache then broadcasts DiscoveryDataUpdatedEvent,
 * which both reschedules the refresh timer and rebuilds DiscoveryShowsDefCache. The timer
 * downloads only pools that have fallen due, and that download ends in the same event, forming a
 * repeating cycle.
 */
using FG.Common;
using FG.Common.CMS;
using BrisaRa.CatapultServices;
using MIVAREX.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using Events;
using FG.Common.UGCNetworking;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace BrisaRa.Discovery
{
    public class DiscoveryManager : Singleton<DiscoveryManager>
    {
        #region Private Members

        private DiscoveryDataDownloader _dataDownloader = new DiscoveryDataDownloader();
        private DiscoveryDataRuntimeCache _dataCache = new DiscoveryDataRuntimeCache();
        private ShowSelectorSectionData _showSelectorSectionsData = null;
        private Coroutine _waitForRoundPoolRefreshRoutine = null;

        /// <summary>
        /// These defaults apply until CMS settings arrive and stay if the settings entry is
        /// missing: 15 minutes retry, 30 s jitter, 30 s minimum wait and six shows per section.
        /// </summary>
        private int _minutesRetryRefresh = 15;
        private float _refreshJitterSeconds = 30f;
        private float _minSecondsBetweenRefresh = 30f;
        private int _maxDiscoveryShowsShown = 6;

        /// <summary>
        /// A handle with a value means its registration is active; the data-updated handle also
        /// serves as the flag that discovery is already set up.
        /// </summary>
        private EventSystem.Handle? _onOnTargetsUpdatedHandle;
        private EventSystem.Handle? _cmsParsedHandle;
        private EventSystem.Handle? _onDiscoveryDataUpdatedHandle;

        private DateTime _lastRefreshTime;
        #endregion

        #region Public Members

        /// <summary>
        /// Flat list of every discovery ShowData from the last successful page build; each
        /// GetDiscoveryShowsPageData call that gets past its early returns clears and refills it.
        /// </summary>
        public List<ShowData> DiscoveryShowsDefCache { get; private set; }
        #endregion

        #region Lifecycle
        /// <summary>
        /// Only the targets registration happens here; the rest waits for a targets update, because
        /// InitDeferred reads the discovery flag from PlayerTargetSettings.
        /// </summary>
        void Awake()
        {
            _onOnTargetsUpdatedHandle = Broadcaster.Instance.Register<OnTargetsUpdatedEvent>(OnTargetsUpdated);
            DiscoveryShowsDefCache = new List<ShowData>();
        }

        private void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_onOnTargetsUpdatedHandle);

            // The extra handles and coroutine are released whatever the current discovery flag.
            base.OnDestroy();
            Broadcaster.Instance.Deregister(_cmsParsedHandle);
            Broadcaster.Instance.Deregister(_onDiscoveryDataUpdatedHandle);
            CoroutineUtils.SafeStopCoroutine(this, ref _waitForRoundPoolRefreshRoutine);
        }

        private void OnTargetsUpdated(OnTargetsUpdatedEvent evt)
        {
            InitDeferred();
        }

        /// <summary>
        /// Can run on every targets update. When enabled, it registers the data listener once, then
        /// either processes the CMS data now or waits for its parsed event. When disabled, it drops
        /// the data listener and clears its handle, so a later enable sets everything up again.
        /// </summary>
        private void InitDeferred()
        {
            if (PlayerTargetSettings.AutomatedDiscoveryEnabled)
            {
                // Already set up by an earlier targets update.
                if (_onDiscoveryDataUpdatedHandle.HasValue)
                {
                    return;
                }

                GDbg.DebugLog("[DiscoveryManager] Automated Discovery Enabled");

                // Register first before to do any requests
                _onDiscoveryDataUpdatedHandle = Broadcaster.Instance.Register<DiscoveryDataUpdatedEvent>(OnDiscoveryDataUpdated);

                if (CMSLoader.Instance.State == CMSLoaderState.Loaded)
                {
                    OnCMSLoaded(CMSLoader.Instance.CMSData);
                }
                else
                {
                    _cmsParsedHandle = Broadcaster.Instance.Register<CMSDataParsedEvent>(OnCMSLoaded);
                }
            }
            else
            {
                Broadcaster.Instance.Deregister(_onDiscoveryDataUpdatedHandle);
                _onDiscoveryDataUpdatedHandle = null;
                GDbg.DebugLog("[DiscoveryManager] Automated Discovery Disabled");
            }
        }

        #endregion

        #region data & settings setup

        private IEnumerator InitDiscoveryData()
        {
            // Polls once per frame until UGCNetworkAzure reports a login, so the download below is
            // sent only after login.
            yield return new WaitUntil(() => UGCNetworkAzure.IsLoggedIn());

            List<string> discoveryQueryIds = new List<string>();

            foreach (KeyValuePair<string, FG.Common.CMS.ShowSelectorSection> section in _showSelectorSectionsData)
            {
                if (section.Value.Section.IsDiscoverySection)
                {
                    discoveryQueryIds.Add(section.Value.Section.DiscoveryQuery.Id);
                }
            }

            if (discoveryQueryIds.IsNullOrEmpty())
            {
                GDbg.DebugLogWarning($"[{nameof(DiscoveryManager)}][{nameof(InitDiscoveryData)}] There are no show selector sections set up on CMS for discovery shows");
                // Stopping here sends no request and raises no update event on this path, so this
                // path schedules no refresh.
                yield break;
            }

            // Only a success callback is passed; a successful response goes to the cache, which
            // prunes duplicates against the stored sections and then broadcasts the update.
            _dataDownloader.DownloadRoundPools(discoveryQueryIds, UpdateRoundPools);
        }

        private void OnCMSLoaded(CMSDataParsedEvent evt)
        {
            OnCMSLoaded(evt.CMSData);
        }

        /// <summary>
        /// Settings are applied and sections stored before the coroutine starts, because the
        /// download, the duplicate pruning and the scheduling all read them.
        /// </summary>
        private void OnCMSLoaded(FallGuysCMSData cmsData)
        {
            InitCMSSettings(cmsData);
            _showSelectorSectionsData = cmsData.ShowSelectorSection;

            StartCoroutine(InitDiscoveryData());
        }

        private void OnDiscoveryDataUpdated(DiscoveryDataUpdatedEvent evt)
        {
            // Every cache update restarts the refresh timer from the new data and rebuilds the
            // show cache; the returned page is not used here.
            ScheduleNextRoundPoolRefresh(evt.RoundPools);
            GetDiscoveryShowsPageData();
        }

        private void UpdateRoundPool(RoundPoolDto roundPoolDto)
        {
            _dataCache.UpdateRoundPoolAndRemoveDuplicates(roundPoolDto, _showSelectorSectionsData);
        }

        private void UpdateRoundPools(IList<RoundPoolDto> roundPoolDtos)
        {
            _dataCache.UpdateRoundPoolsAndRemoveDuplicates(roundPoolDtos, _showSelectorSectionsData);
        }

        private void InitCMSSettings(FallGuysCMSData cmsData)
        {
            if (!cmsData.SettingsDiscovery.TryGetValue("singleton", out var settingsDiscovery))
            {
                GDbg.DebugLogError($"[{nameof(DiscoveryManager)}] Couldn't find 'singleton' in CMS settings discovery");
            }
            else
            {
                _minutesRetryRefresh = (int)settingsDiscovery.MinutesRetryRefresh;
                // The jitter is drawn once per CMS load and then added unchanged to every wait.
                // Example: a MaxJitterSeconds of 60 might yield 17.4, so each refresh fires 17.4 s
                // after its due time or minimum wait.
                _refreshJitterSeconds = UnityEngine.Random.Range(0f, (float)settingsDiscovery.MaxJitterSeconds);
                _minSecondsBetweenRefresh = (float)settingsDiscovery.MinSecondsBetweenRefresh;
                _maxDiscoveryShowsShown = (int)settingsDiscovery.MaxDiscoveryShowsShown;

                GDbg.DebugLog($"[{nameof(DiscoveryManager)}] Minutes retry refresh: {_minutesRetryRefresh}, Jitter seconds: {_refreshJitterSeconds}, Min seconds between refresh: {_minSecondsBetweenRefresh}");
            }
        }

        private void ScheduleNextRoundPoolRefresh(Dictionary<string, RoundPoolData> roundPools)
        {
            // Stopping the old routine first means at most one refresh timer is pending at a time.
            CoroutineUtils.SafeStopCoroutine(this, ref _waitForRoundPoolRefreshRoutine);

            var nextRefreshDate = DateTime.MaxValue;

            // With no pools cached, the wait is the retry interval from now instead of a pool
            // time.
            if (roundPools.Values.IsNullOrEmpty())
            {
                GDbg.DebugLogWarning($"[{nameof(DiscoveryManager)}][{nameof(ScheduleNextRoundPoolRefresh)}] There is no round pools data");
                nextRefreshDate = ScheduleItemsUtils.GetCurrentDate().AddMinutes(_minutesRetryRefresh);
            }
            else
            {
                // The earliest RefreshTimeUtc or Caching.Expiry across all pools wins, so a single
                // pool that falls due soon sets the wait for every pool.
                foreach (var roundPool in roundPools.Values)
                {
                    if (roundPool.RefreshTimeUtc < nextRefreshDate)
                    {
                        nextRefreshDate = roundPool.RefreshTimeUtc;
                    }

                    if (roundPool.Caching.Expiry < nextRefreshDate)
                    {
                        nextRefreshDate = roundPool.Caching.Expiry;
                    }
                }
            }

            var timeUntilNextRefresh = (float)(nextRefreshDate - ScheduleItemsUtils.GetCurrentDate()).TotalSeconds;
            // Example: an earliest due time 10 s away gives 10, which is raised to the 30 s
            // minimum, and 12 s of jitter makes the wait 42 s. A due time already past gives a
            // negative value, which is also raised to the minimum. With no pools and default
            // settings the wait is 900 s plus jitter.
            timeUntilNextRefresh = timeUntilNextRefresh < _minSecondsBetweenRefresh ? _minSecondsBetweenRefresh : timeUntilNextRefresh;
            _waitForRoundPoolRefreshRoutine = StartCoroutine(ScheduleItemsUtils.WaitForRefresh(timeUntilNextRefresh + _refreshJitterSeconds, ()=>
            {
                RefreshOutdatedRoundPools();
            }));
        }

        private void RefreshOutdatedRoundPools()
        {
            // With nothing cached yet, the initial download is attempted again.
            if (_dataCache.RoundPools.Values.IsNullOrEmpty())
            {
                StartCoroutine(InitDiscoveryData());
                return;
            }

            List<string> roundPoolsToRefresh = new List<string>();

            // A pool counts as outdated once either its refresh time or its cache expiry has been
            // reached.
            foreach (var roundPool in _dataCache.RoundPools.Values)
            {
                if (roundPool.RefreshTimeUtc <= ScheduleItemsUtils.GetCurrentDate() ||
                    roundPool.Caching.Expiry <= ScheduleItemsUtils.GetCurrentDate())
                {
                    roundPoolsToRefresh.Add(roundPool.Id);
                }
            }

            if (roundPoolsToRefresh.IsNullOrEmpty())
            {
                GDbg.DebugLogWarning($"[{nameof(DiscoveryManager)}][{nameof(RefreshOutdatedRoundPools)}] There are no expired round pools to refresh");
                // Returning here starts no download, so no update event follows and this path sets
                // no new timer.
                return;
            }

            // On success the download goes through UpdateRoundPools, whose broadcast reschedules
            // the timer from the refreshed data.
            _dataDownloader.DownloadRoundPools(roundPoolsToRefresh, UpdateRoundPools);
            _lastRefreshTime = ScheduleItemsUtils.GetCurrentDate();
            GDbg.DebugLog($"[{nameof(DiscoveryManager)}][{nameof(ScheduleNextRoundPoolRefresh)}] Refreshing outdated round pools");
        }
        #endregion

        #region UI Data

        /// <summary>
        /// Builds a page with one section for each discovery section that has at least one show. A
        /// missing pool cache, missing section data or missing default template show returns an
        /// empty page.
        /// </summary>
        public ShowSelectorPage GetDiscoveryShowsPageData()
        {
            ShowSelectorPage showSelectorPage = new ShowSelectorPage();
            showSelectorPage.Sections = new List<ShowSelectorSection>();

            if (_dataCache.RoundPools.Values.IsNullOrEmpty())
            {
                GDbg.DebugLogWarning($"[{nameof(DiscoveryManager)}][{nameof(GetDiscoveryShowsPageData)}] There is no round pools data");
                return showSelectorPage;
            }

            if (_showSelectorSectionsData == null)
            {
                GDbg.DebugLogError($"[{nameof(DiscoveryManager)}][{nameof(GetDiscoveryShowsPageData)}] CMS data is null");
                return showSelectorPage;
            }

            UGCTemplateManager.TryGetTemplateFromShowType(UGCTemplateManager.ShowType.Default, out var templateShow);
            // We need a template show to go on the Show Selector UI button
            if (templateShow == null)
            {
                GDbg.DebugLogError($"[{nameof(DiscoveryManager)}][{nameof(GetDiscoveryShowsPageData)}] Couldn't find template show on CMS");
                return showSelectorPage;
            }

            // The cache is cleared only after every check has passed, so an early return keeps the
            // previous shows.
            DiscoveryShowsDefCache.Clear();

            foreach (var section in _showSelectorSectionsData.Values)
            {
                if (!section.Section.IsDiscoverySection)
                {
                    continue;
                }

                ShowSelectorSection showsSection = new ShowSelectorSection();
                showsSection.SectionId = section.Id;
                showsSection.SectionTitle = section.Title;
                showsSection.Index = section.SortingIndex;

                showsSection.Shows = GetDiscoveryShowsData(section, templateShow);
                if (showsSection.Shows.Count > 0)
                {
                    showSelectorPage.Sections.Add(showsSection);
                }
            }
           
            // Runs only after DiscoveryShowsDefCache holds the rebuilt shows.
            ShowsManager.Instance.UpdateShows();
            return showSelectorPage;
        }

        private List<ShowData> GetDiscoveryShowsData(FG.Common.CMS.ShowSelectorSection section, Show templateShow)
        {
            List<ShowData> showDataList = new List<ShowData>();

            // A section whose query id has no cached pool yields an empty list, and the caller
            // leaves that section off the page.
            if (_dataCache.RoundPools.TryGetValue(section.Section.DiscoveryQuery.Id, out RoundPoolData roundPool))
            {
                foreach (var level in roundPool.Levels)
                {
                    // For newly created UGC levels to be shown, we need a template show to put the new 
                    // UGC level info into and then pass the fabricated Show to ShowSelector 
                    Show fabricatedShow = Show.CreateInstanceForUGC(level.LevelInfo, templateShow, UGCTemplateManager.ShowType.Default, false);
                    // Each show closes at its pool's RefreshTimeUtc, so it closes when that pool
                    // falls due for refresh.
                    fabricatedShow.ClosesAt = roundPool.RefreshTimeUtc;
                    // The thumbnail URL is passed only while
                    // CMSGlobalSettings.UGCPreviewPicturesShowSelectorEnabled is set; otherwise it
                    // is null.
                    var showData = new ShowData
                    {
                        ShowSelectorShow = new ShowSelectorShow(fabricatedShow,
                            ScheduleItemsUtils.GetCurrentDate(),
                            fabricatedShow.ClosesAt,
                            CMSGlobalSettings.UGCPreviewPicturesShowSelectorEnabled ? level?.LevelInfo?.ThumbnailImageUrl : null,
                            level.LevelInfo.ShareCode,
                            level.Token,
                            ShowsManager.GameMode.PrivateLobbyMinimal)
                    };

                    showData.ShowSelectorShow.UseLocalImage = true;

                    showDataList.Add(showData);

                    // Contains relies on ShowData equality, so an equal entry already in the cache
                    // is not added again.
                    if (!DiscoveryShowsDefCache.Contains(showData))
                    {
                        DiscoveryShowsDefCache.Add(showData);
                    }

                    // The check runs after adding, so the setting caps the shows per section: with
                    // 6, levels past the sixth are skipped, and with 0 or less, one show is still
                    // added before the break.
                    if (showDataList.Count >= _maxDiscoveryShowsShown)
                    {
                        break;
                    }
                }
            }
            else
            {
                GDbg.DebugLogWarning($"[{nameof(DiscoveryManager)}][{nameof(GetDiscoveryShowsPageData)}] Couldn't find data for discovery query id '{section.Section.DiscoveryQuery.Id}'");
            }

            return showDataList;
        }
        #endregion
    }
}
