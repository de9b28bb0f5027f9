/*
 * Shows a newsfeed widget whose visibility tracks whether the newsfeed has articles. It displays
 * the title and image of the first page of the first article. The widget refreshes on enable and
 * on each newsfeed-updated event, through a handler registered in Awake and released in OnDestroy.
 * Its button opens the newsfeed popup with all articles, unless a main-menu transition is
 * blocking.
 */
using Events;
using FG.Common.CMS;
using FG.Common.Definition;
using JetBrains.Annotations;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace BrisaRa
{
	public class NewsfeedWidgetViewModel : ViewModel
	{
		public string Title { get; private set; }
		public string ImageId { get; private set; }
		public bool IsVisible { get; private set; } = false;

		[SerializeField]
		[DefaultToFirstInstance(typeof(LocalisedStrings))]
		private LocalisedStrings _localisedStrings = null;
		[SerializeField]
		[DefaultToFirstInstance(typeof(Dlc))]
		private Dlc _dlc = null;

		private Events.EventSystem.Handle _newsfeedUpdatedHandler;

		/// <summary>
		/// Static, so one value is shared by every instance and can be read without one.
		/// </summary>
		public static bool IsNewsfeedActive { get; set; }

		[UsedImplicitly]
		private void Awake()
		{
			_newsfeedUpdatedHandler = Broadcaster.Instance.Register<Newsfeed.UpdatedEvent>(HandleNewsfeedUpdatedEvent);
		}

		[UsedImplicitly]
		private void OnEnable()
		{
			RefreshView();
		}

		protected override void OnDestroy()
		{
			Broadcaster.Instance.Deregister(_newsfeedUpdatedHandler);
		}

		private void RefreshView()
		{
			IsVisible = Newsfeed.Instance.HasArticles;
			RaisePropertyChanged("IsVisible");

			// Only the first article's first page feeds the widget. Later articles and pages are
			// shown only in the popup.
			if (Newsfeed.Instance.HasArticles)
			{
				Newsfeed.Article article = Newsfeed.Instance.Articles[0];

				// With no pages, Title and ImageId keep whatever they held before, and only a log
				// line records the case.
				if (article.Pages.Length > 0)
				{
					NewsfeedArticlePage page = article.Pages[0];
					// The raw page title goes through UIUtils.PrepareTextForUI before it is bound.
					Title = UIUtils.PrepareTextForUI(page.Title.Text);

					RaisePropertyChanged("Title");

					ImageId = page.Image;

					// Each property raises its own change notification right after it is set, so
					// bindings update title and image separately.
					RaisePropertyChanged("ImageId");
				}
				else
				{
					Debug.Log("NewsfeedWidgetViewModel.Start: Newsfeed.Instance.CurrentArticle.Pages is empty");
				}
			}
		}

		private void HandleNewsfeedUpdatedEvent(Newsfeed.UpdatedEvent obj)
		{
			RefreshView();
		}

		public void OnMoreButtonClicked()
		{
			if (!MainMenuViewModel.IsInBlockingTransition())
			{
				AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears, Vector3.zero);
				if (Newsfeed.Instance != null && Newsfeed.Instance.HasArticles)
				{
					IsNewsfeedActive = true;

					Newsfeed.Instance.ShowPopup(
						Newsfeed.Instance.Articles,
						IsNewsfeedActive = false,
						null,
						"main-menu");
				}
			}
		}
	}
}
