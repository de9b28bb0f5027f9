/*
 * Presents newsfeed articles as a paged popup, one page at a time, with the position held in
 * CurrentArticleIndex and CurrentPageIndex. SetData copies the articles from NewsfeedPopupData,
 * records the analytics entry point, and then either refreshes the button label and header or
 * hides the popup when there is nothing to show. The Next and Previous buttons step through pages
 * and then articles, sending an analytics event before and after each move. An article is marked
 * read when it is left forward or closed, and unread articles are cleared after the last one.
 * Derived properties expose the current page, neighbour checks and the continue label for binding.
 */
namespace BrisaRa
{
    using System.Collections.Generic;
    using UnityEngine;
    using Rennelor.Tools.Utils;

    using MIVAREX.Utility;

    using BrisaRa.UI.Core;

    using FG.Common.CMS;
    public class NewsfeedPopupViewModel : ScreenViewModel
    {
        /// <summary>
        /// Enumerates the list lazily, so it reflects what _articles holds at the time it is
        /// iterated; it is empty when the list is null.
        /// </summary>
        public IEnumerable<Newsfeed.Article> Articles
        {
            get
            {
                if (_articles != null)
                {
                    foreach (Newsfeed.Article article in _articles)
                    {
                        yield return article;
                    }
                }
            }
        }

        /// <summary>
        /// Covers only the current article's pages and is empty once the index has moved past the
        /// last article.
        /// </summary>
        public IEnumerable<NewsfeedArticlePage> ArticlePages
        {
            get
            {
                if (_articles != null && CurrentArticleIndex < _articles.Count)
                {
                    foreach (NewsfeedArticlePage page in _articles[CurrentArticleIndex].Pages)
                    {
                        yield return page;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null rather than throwing when either index is out of range or the article has
        /// no pages, so the header code can call it safely at any position.
        /// </summary>
        public NewsfeedArticlePage CurrentPage
        {
            get
            {
                if (_articles != null && CurrentArticleIndex < _articles.Count)
                {
                    if (_articles[CurrentArticleIndex].Pages != null && CurrentPageIndex < _articles[CurrentArticleIndex].Pages.Length)
                    {
                        return _articles[CurrentArticleIndex].Pages[CurrentPageIndex];
                    }
                }

                return null;
            }
        }

        public int CurrentArticleIndex { get; private set; }
        public int CurrentPageIndex { get; private set; }

        public bool HasPreviousArticle => CurrentArticleIndex > 0;
        /// <summary>
        /// Example: with 3 articles this is true at indices 0 and 1 and false at 2; a single
        /// article is never followed by another.
        /// </summary>
        public bool HasNextArticle => (_articles.Count > 1 && CurrentArticleIndex < (_articles.Count - 1));

        public bool HasPreviousPage => CurrentPageIndex > 0;
        /// <summary>
        /// Example: an article with 4 pages gives true for page indices 0 to 2; a one-page article
        /// never has a next page.
        /// </summary>
        public bool HasNextPage => CurrentArticleIndex < _articles.Count &&
                                   _articles[CurrentArticleIndex].Pages.Length > 1 &&
                                   CurrentPageIndex < _articles[CurrentArticleIndex].Pages.Length - 1;

        public string Header { get; private set; }
        public bool HasHeader => !Header.IsNullOrEmpty();

        /// <summary>
        /// Copied from the popup data. It also steers the continue label, because the close key
        /// appears on the last article only while this is false.
        /// </summary>
        public bool IsCloseButtonVisible { get; private set; } = false;
        public string ContinueButtonLabel { get; private set; } = string.Empty;

        #region Inspector Variables
        /// <summary>
        /// Localisation keys that RefreshContinueButtonLabel resolves through _localisedStrings.
        /// </summary>
        [SerializeField] private string _nextStringKey = string.Empty;
        [SerializeField] private string _closeStringKey = string.Empty;
        [SerializeField][DefaultToFirstInstance(typeof(LocalisedStrings))] private LocalisedStrings _localisedStrings = null;

        [SerializeField][DefaultToFirstInstance(typeof(FG.Common.Definition.Dlc))] private FG.Common.Definition.Dlc _dlc = null;
        #endregion

        #region Member Variables
        /// <summary>
        /// Cleared in SetData and then replaced by a new list when valid data arrives.
        /// </summary>
        private List<Newsfeed.Article> _articles = new List<Newsfeed.Article>();
        #endregion

        /// <summary>
        /// Clears the static active flags on both widget view models when the popup is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            NewsfeedWidgetCycleViewModel.IsNewsfeedActive = false;
            NewsfeedWidgetViewModel.IsNewsfeedActive = false;
        }
        /// <summary>
        /// Valid data needs at least one article. Null data, a null list or an empty list logs an
        /// error and hides the popup, leaving _articles empty.
        /// </summary>
        public override void SetData(object data)
        {
            base.SetData(data);

            NewsfeedPopupData popupData = data as NewsfeedPopupData;

            _articles.Clear();

            if (popupData != null && popupData.Articles != null && popupData.Articles.Count > 0)
            {
                // Got valid data
                _articles = new List<Newsfeed.Article>(popupData.Articles);

                IsCloseButtonVisible = popupData.IsCloseButtonVisible;

                AnalyticsUtilsClient.NewsfeedCurrentEntryPoint = popupData.EntryPoint;
                AnalyticsUtilsClient.NewsfeedSetCurrentTime();

                RefreshContinueButtonLabel();
                RefreshHeaderText();

                // Raised so bindings re-read the indices against the newly loaded article list.
                RaisePropertyChanged(nameof(CurrentArticleIndex));
                RaisePropertyChanged(nameof(CurrentPageIndex));

                SendNavigationAnalyticsEvent();
            }
            else
            {
                // Newsfeed data should be valid by now (ig Command.FetchNewsFeed() should have returned a response)... this is a programmer mistake.
                Debug.LogError("NewsfeedPopupViewMode.SetData: No Newsfeed.Articles available", this);

                HideScreen();
            }
        }

        public void OnCloseButtonClicked()
        {
            // Marks only the article currently shown as read before closing; the analytics event
            // records that article and the current page.
            Singleton<Newsfeed>.Instance.MarkArticleAsRead(_articles[CurrentArticleIndex].Id); 
            SendNewsfeedAnalyticsEvent();

            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericCancel, Vector3.zero);
            HideScreen();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Newsfeed script is contained in core IG code.")]
        public void SendNewsfeedAnalyticsEvent(bool deepLinkClicked = false)
        {
            if (CurrentArticleIndex >= 0 && CurrentArticleIndex < _articles.Count)
            {
                AnalyticsUtilsClient.SendNewsfeedAnalyticsEvent($"newsfeed/{_articles[CurrentArticleIndex].Id}/{System.Convert.ToString(CurrentPageIndex)}", CurrentPage?.Deeplink?.Id, CurrentPage?.Deeplink?.Link == DeeplinkType.Local ? "internal" : "external", deepLinkClicked);
            }
        }

        /// <summary>
        /// Skipped when the index is out of range, as happens after Next has stepped past the last
        /// article.
        /// </summary>
        private void SendNavigationAnalyticsEvent()
        {
            if (CurrentArticleIndex >= 0 && CurrentArticleIndex < _articles.Count)
            {
                CatapultAnalytics.NavigationEvent.TrackEvent($"newsfeed/{_articles[CurrentArticleIndex].Id}", FG.Common.CatapultAnalyticsService.EventPriority.UserAction);
            }
        }

        /// <summary>
        /// On the first page of an article, Previous moves to the previous article's first page,
        /// not its last page. On the very first page nothing moves, but both analytics events are
        /// still sent and the entry point becomes "scroll".
        /// </summary>
        public void OnPreviousButtonClicked()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);

            if (CurrentArticleIndex >= 0 && CurrentPageIndex >= 0)
            {
                SendNewsfeedAnalyticsEvent();
                AnalyticsUtilsClient.NewsfeedCurrentEntryPoint = "scroll";

                if (CurrentPageIndex > 0)
                {
                    // Go to previous page
                    CurrentPageIndex--;
                    RaisePropertyChanged(nameof(CurrentPageIndex));

                    RefreshContinueButtonLabel();
                    RefreshHeaderText();
                }
                else if (CurrentArticleIndex > 0)
                {
                    // Go to previous article, first page
                    CurrentArticleIndex--;
                    RaisePropertyChanged(nameof(CurrentArticleIndex));
                    RaisePropertyChanged(nameof(ArticlePages));

                    CurrentPageIndex = 0;
                    RaisePropertyChanged(nameof(CurrentPageIndex));

                    RefreshContinueButtonLabel();
                    RefreshHeaderText();
                }

                SendNavigationAnalyticsEvent();
            }
        }

        public void OnNextButtonClicked()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericAccept, Vector3.zero);

            if (CurrentArticleIndex < _articles.Count)
            {
                SendNewsfeedAnalyticsEvent();
                AnalyticsUtilsClient.NewsfeedCurrentEntryPoint = "scroll";

                Newsfeed.Article article = _articles[CurrentArticleIndex];

                // Incremented before the range check, so stepping past the last page falls into
                // the else branch. Example: a 2-page article at page 1 becomes page 2, fails the
                // check, is marked read and the view moves to the next article's page 0.
                CurrentPageIndex++;                
                if (CurrentPageIndex >= 0 && CurrentPageIndex < article.Pages.Length)
                {
                    // Go to next page
                    RaisePropertyChanged(nameof(CurrentPageIndex));

                    RefreshContinueButtonLabel();
                    RefreshHeaderText();
                }
                else
                {
                    // End of article
                    Singleton<Newsfeed>.Instance.MarkArticleAsRead(article.Id); 

                    // After the last article the index equals the count, so the range check fails,
                    // unread articles are cleared and the popup hides; the navigation event that
                    // follows is then skipped by its own range check.
                    CurrentArticleIndex++;
                    if (CurrentArticleIndex < _articles.Count)
                    {
                        // Go to next pre-load article
                        RaisePropertyChanged(nameof(CurrentArticleIndex));
                        RaisePropertyChanged(nameof(ArticlePages));

                        CurrentPageIndex = 0;
                        RaisePropertyChanged(nameof(CurrentPageIndex));

                        RefreshContinueButtonLabel();
                        RefreshHeaderText();
                    }
                    else
                    {
                        // End of all articles
                        Singleton<Newsfeed>.Instance.ClearUnreadArticles();

                        HideScreen();
                    }
                }

                SendNavigationAnalyticsEvent();
            }
        }

        private void RefreshContinueButtonLabel()
        {
            // Example: with 3 articles and the close button hidden, articles 0 and 1 use the next
            // key and article 2 uses the close key; with the close button visible the next key is
            // always used.
            string labelKey = (CurrentArticleIndex == _articles.Count - 1 && !IsCloseButtonVisible) ? _closeStringKey : _nextStringKey;
            ContinueButtonLabel = _localisedStrings.GetString(labelKey);

            RaisePropertyChanged(nameof(ContinueButtonLabel));
        }

        private void RefreshHeaderText()
        {
            // When CurrentPage is null the previous header is kept. A page whose Header is null
            // gives an empty string, which makes HasHeader false.
            if (CurrentPage != null)
            {
                Header = CurrentPage.Header != null ? UIUtils.PrepareTextForUI(CurrentPage.Header.Text) : string.Empty;

                RaisePropertyChanged(nameof(Header));
                RaisePropertyChanged(nameof(HasHeader));
            }
        }
    }
}
