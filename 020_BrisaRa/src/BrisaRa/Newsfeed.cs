/*
 * Builds the list of newsfeed articles the player may see, and the subset still unread, from CMS
 * data, a date window and a player-targeting service. UpdateData loads the read-id list from
 * player prefs, drops ids no longer in CMS and keeps the entries whose schedule covers the current
 * date. It then asks the targeting service asynchronously which of them apply to this player.
 * HandleTargetedArticles sorts the matches and fills the unread list, and
 * UpdatingArticlesCompleted sets IsReady and raises UpdatedEvent. A rebuild runs at Awake if CMS
 * is already loaded, on login when nothing has been loaded yet or a parse or reload flagged a
 * change, and on the debug toggle. In cabin mode no data is loaded and the model is only marked
 * ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Events;
using FG.Common.CMS;
using BrisaRa;
using UnityEngine;
using MIVAREX.Utility;
using static MIVAREX.Utility.Keys;
using FGDebug;
using BrisaRa.CatapultServices;
using UniRx;
using FG.Common;
using BrisaRa.UI.Core;

namespace BrisaRa
{
    /// <summary>
    /// Main model for the newsfeed.
    /// </summary>
    public partial class Newsfeed : Singleton<Newsfeed>
    {
        /// <summary>
        /// Persisted under Prefs.NEWSFEED. Holds plain CMS keys, without the "newsfeed." prefix.
        /// </summary>
        [Serializable]
        private class SavedData
        {
            public List<string> ArticlesRead { get; set; } = new List<string>();
        }

        public class Article
        {
            /// <summary>
            /// Plain CMS key; this is the value MarkArticleAsRead expects.
            /// </summary>
            public string Id { get; set; }
            public DateTime StartsAt { get; set; }
            public int Priority { get; set; }
            public NewsfeedArticlePage[] Pages { get; set; }
        }

        /// <summary>
        /// False while a rebuild is in flight. It stays false if the targeting request fails,
        /// because then no completion step runs.
        /// </summary>
        public bool IsReady { get; private set; } = false;
        public bool HasFailedProcessing { get; private set; }
        public List<Article> Articles { get; private set; } = new();
        public List<Article> UnreadArticles { get; private set; } = new();
        public bool HasArticles => Articles.Count > 0;
        public bool HasUnreadArticles => UnreadArticles.Count > 0;
        /// <summary>
        /// Set by the first UpdateData; nothing here sets it back to false.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Null until the first UpdateData. HandleLoginSuccessfulEvent treats null as never loaded,
        /// and MarkArticleAsRead needs it to be loaded.
        /// </summary>
        private SavedData _savedData = null;
        /// <summary>
        /// Set by CMS-parse and reload events; the rebuild waits for the next login, which clears
        /// it.
        /// </summary>
        private bool _cmsDataChanged = false;
        /// <summary>
        /// Keyed "newsfeed." + CMS key. That is the string sent to the targeting service and
        /// matched against ContentReference.
        /// </summary>
        private Dictionary<string, Article> _availableArticles = new();
        private bool _debugShowAllNews = false;
        private const float InputDelay = 1f;

        private EventSystem.Handle _cmsParsedHandle;
        private EventSystem.Handle _loginSuccessfulHandle;
        private EventSystem.Handle _reloadGameEventHandler;
        /// <summary>
        /// Static, so the one-second guard applies across every ShowPopup call.
        /// </summary>
        private static float _lastInputTime;
        private EventSystem.Handle _toggleShowAllNewsHandle;

        /// <summary>
        /// Calls within InputDelay of the last accepted one are dropped. If a call is accepted at
        /// 10.0s, one at 10.8s is ignored and one at 11.1s opens the popup. Because the field
        /// starts at 0, calls made in the first second of play are ignored too.
        /// </summary>
        public void ShowPopup(List<Article> articles, bool showCloseButton = true, Action onClosedCallback = null, string entryPoint = "main-menu")
        {
            if (Time.time - _lastInputTime > InputDelay)
            {
                _lastInputTime = Time.time;
                UIManager.Instance.ShowScreen<NewsfeedPopupViewModel>(new ScreenMetaData
                {
                    ScreenStack = ScreenStackType.Popup,
                    RewiredMap = 5,
                    UseScrim = true,
                    Transition = ScreenTransitionType.FadeInAndOut,
                    Data = new NewsfeedPopupData
                    {
                        Articles = articles,
                        IsCloseButtonVisible = showCloseButton,
                        EntryPoint = entryPoint
                    },
                    OnClosedAction = onClosedCallback
                });
            }
        }

        public void HidePopup()
        {
            // Does nothing if no newsfeed popup is on the popup stack.
            var screen = UIManager.Instance.GetScreen<NewsfeedPopupViewModel>(ScreenStackType.Popup);
            if (screen != null)
            {
                UIManager.Instance.HideScreen(screen);
            }
        }

        void Awake()
        {
            _cmsParsedHandle = Broadcaster.Instance.Register<CMSDataParsedEvent>(HandleCMSDataParsedEvent);
            _loginSuccessfulHandle = Broadcaster.Instance.Register<LoginSuccessfulEvent>(HandleLoginSuccessfulEvent);
            _toggleShowAllNewsHandle = Broadcaster.Instance.Register<GlobalDebug.DebugToggleShowAllNews>(ToggleDebugAllNews);
            _reloadGameEventHandler = Broadcaster.Instance.Register<ReloadGameEvent>(OnReloadGameEventHandler);

            // CMS data may have already been parsed by the time we get to here - in which case
            // the event to populate the data will have already been fired and we won't get it
            if (CMSLoader.Instance != null && CMSLoader.Instance.State == CMSLoaderState.Ready)
            {
                // Cabin mode marks the model ready without loading, so Articles stays empty.
                if (CabinModeStatusHelper.IsUserInCabinMode())
                {
                    IsReady = true;
                    return;
                }

                UpdateData(CMSLoader.Instance.CMSData.Newsfeed);
            }
        }

        private void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_cmsParsedHandle);
            Broadcaster.Instance.Deregister(_loginSuccessfulHandle);
            Broadcaster.Instance.Deregister(_toggleShowAllNewsHandle);
            Broadcaster.Instance.Deregister(_reloadGameEventHandler);
            base.OnDestroy();
        }

        /// <summary>
        /// Takes the plain article Id. An id already read is a no-op. Otherwise it is saved at
        /// once, and ArticleReadEvent is broadcast only if the id was actually in the unread list.
        /// </summary>
        public void MarkArticleAsRead(string key)
        {
            if (!_savedData.ArticlesRead.Contains(key))
            {
                _savedData.ArticlesRead.Add(key);
                PlayerPrefsSerializer.Set(Prefs.NEWSFEED, _savedData);

                var unreadArticlesBefore = UnreadArticles.Count;
                UnreadArticles.RemoveAll(a => a.Id == key);
                if (UnreadArticles.Count != unreadArticlesBefore)
                {
                    Broadcaster.Instance.Broadcast(new ArticleReadEvent());
                }
            }
        }

        /// <summary>
        /// Clears only the in-memory list; the saved read ids stay as they are, so the next rebuild
        /// adds these articles back as unread.
        /// </summary>
        public void ClearUnreadArticles()
        {
            var unreadArticlesBefore = UnreadArticles.Count;
            UnreadArticles.Clear();
            if (unreadArticlesBefore > 0)
            {
                Broadcaster.Instance.Broadcast(new ArticleReadEvent());
            }
        }

        private void OnReloadGameEventHandler(ReloadGameEvent evt)
        {
            _cmsDataChanged = true;
        }

        void HandleCMSDataParsedEvent(CMSDataParsedEvent evt)
        {
            _cmsDataChanged = true;
        }

        void HandleLoginSuccessfulEvent(LoginSuccessfulEvent evt)
        {
            if (CabinModeStatusHelper.IsUserInCabinMode())
            {
                IsReady = true;
                return;
            }

            // We update the data if we've never loaded it before, or we know it changed
            if (_savedData == null || _cmsDataChanged)
            {
                UpdateData(CMSLoader.Instance.CMSData.Newsfeed);
                // Cleared once the rebuild has started; the targeting result may still arrive
                // later.
                _cmsDataChanged = false;
            }
        }

        void UpdateData(NewsfeedData cmsNewsfeedData)
        {
            IsReady = false;
            IsInitialized = true;
            _savedData = PlayerPrefsSerializer.Load(Prefs.NEWSFEED, new SavedData());
            // UnreadArticles is not cleared here; HandleTargetedArticles removes an entry with the
            // same Id before adding it again.
            Articles.Clear();
            _availableArticles.Clear();

            // Remove any entries in the save data that aren't in the CMS list anymore
            string[] cmsKeys = new string[cmsNewsfeedData.Keys.Count];
            // Pruning compares against the raw CMS keys, so a read id is kept as long as CMS still
            // lists the article, even when it is out of its date window.
            cmsNewsfeedData.Keys.CopyTo(cmsKeys, 0);
            RemoveSavedDataNoInCMSAnymore(cmsKeys);

            // If no date is available, no article passes the range check unless the debug show-all
            // flag is on.
            DateTime? currentTime = ScheduleItemsUtils.GetCurrentDate();

            foreach (KeyValuePair<string, NewsfeedArticleSchema> entry in cmsNewsfeedData)
            {
                // don't show article if the current time is outside the range specified in the CMS
                // Or the full newsfeed has been specifically requested for debug purposes
                bool isNewsItemInScheduledDateRange = currentTime != null && (currentTime >= entry.Value.StartsAt && currentTime <= entry.Value.EndsAt);
                if (!(isNewsItemInScheduledDateRange || _debugShowAllNews))
                {
                    continue;
                }

                // Add to available articles list even if targeting isn't met
                _availableArticles["newsfeed." + entry.Key] = new Article
                {
                    Id = entry.Key,
                    StartsAt = entry.Value.StartsAt,
                    Priority = entry.Value.Priority,
                    Pages = entry.Value.Pages
                };
            }

            // No point calling the targeting service if there's nothing available
            if (_availableArticles.Count > 0)
            {
                // Check the targeting service to see if the newsfeed items are to appear for this player or not.
                var requestToken = CatapultServices.CatapultServices.Instance.PlayerTargetService.GetTargetedItems(_availableArticles.Keys.ToList())
                    .Subscribe(
                        result =>
                        {
                            if (result != null && result.IsSuccess)
                            {
                                var targetingResults = result.Body;
                                HandleTargetedArticles(targetingResults);
                            }
                            else
                            {
                                Debug.LogError("Error getting the targets for newsfeed");
                                HasFailedProcessing = true;
                            }
                        },
                        error =>
                        {
                            Debug.LogError("Error getting the targets for newsfeed");
                            HasFailedProcessing = true;
                        }
                    );
            }
            else
            {
                GDbg.DebugLogWarning("No newsfeed items available right now");
                // With nothing in range this finishes at once, leaving Articles empty.
                UpdatingArticlesCompleted();
            }
        }

        private void HandleTargetedArticles(FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto targetingResults)
        {
            // A result whose ContentReference is not in _availableArticles is ignored.
            foreach (var targetingResult in targetingResults.TargetingResults)
            {
                // Skip if targeting isn't met
                var showNewsItem = targetingResult.IsTargetMet;

                // But if the newsfeed has been specifically requested for debug purposes then show the item anyway
                showNewsItem |= _debugShowAllNews;

                if(showNewsItem)
                {
                    if (_availableArticles.TryGetValue(targetingResult.ContentReference, out Article article))
                    {
                        Articles.Add(article);
                    }
                }
            }

            // Sort to put the highest priority ones first, then by start date
            Articles = Articles.OrderByDescending(e => e.Priority).ThenBy(e => e.StartsAt).ToList();
            foreach (var article in Articles)
            {
                if (!_savedData.ArticlesRead.Contains(article.Id))
                {
                    // Removing any entry with the same Id first means repeated rebuilds never add
                    // an article to the unread list twice.
                    UnreadArticles.RemoveAll(item => item.Id == article.Id);
                    UnreadArticles.Add(article);
                }
            }

            UpdatingArticlesCompleted();
        }

        private void UpdatingArticlesCompleted()
        {
            // Done
            IsReady = true;
            // raise event to notify all the newsfeed pages they can refresh their data
            Broadcaster.Instance.RaiseEvent(new UpdatedEvent());
        }

        /// <summary>
        /// Walks backwards so RemoveAt never shifts an index still to be visited. Prefs are written
        /// only when at least one id was removed.
        /// </summary>
        private void RemoveSavedDataNoInCMSAnymore(string[] cmsKeys)
        {
            List<string> saveKeys = _savedData.ArticlesRead;
            int itemsRemoved = 0;
            for (int i = saveKeys.Count - 1; i >= 0; i--)
            {
                if (!cmsKeys.Contains(saveKeys[i]))
                {
                    saveKeys.RemoveAt(i);
                    itemsRemoved++;
                }
            }

            if (itemsRemoved > 0)
            {
                PlayerPrefsSerializer.Set(Prefs.NEWSFEED, _savedData);
            }
        }

        /// <summary>
        /// Rebuilds at once with the new flag; the change flag is cleared because this rebuild
        /// already uses the current CMS data.
        /// </summary>
        private void ToggleDebugAllNews(GlobalDebug.DebugToggleShowAllNews debugToggleShowAllNews)
        {
            _debugShowAllNews = debugToggleShowAllNews.ShowAll;
            UpdateData(CMSLoader.Instance.CMSData.Newsfeed);
            _cmsDataChanged = false;
        }
    }
}
