/*
 * Exposes an IsVisible flag that tracks whether the newsfeed has any articles. The flag refreshes
 * on enable and on each newsfeed-updated event. Clicking the button opens the newsfeed popup with
 * every article. The registration made in Awake is released in OnDestroy.
 */
using Events;
using FG.Common.CMS;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa
{
	public class NewsfeedButtonViewModel : ViewModel
	{
		public bool IsVisible { get; private set; } = false;
		
		private Events.EventSystem.Handle _newsfeedUpdatedHandler;	

		private void Awake()
		{
			_newsfeedUpdatedHandler = Broadcaster.Instance.Register<Newsfeed.UpdatedEvent>(HandleNewsfeedUpdatedEvent);
		}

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
			// Bindings only see the new visibility after this notification.
			RaisePropertyChanged("IsVisible");
		}

		private void HandleNewsfeedUpdatedEvent(Newsfeed.UpdatedEvent obj)
		{
			RefreshView();
		}
		
		public void OnMoreButtonClicked()
		{
			// Clicks during a blocking main-menu transition are ignored completely, including the
			// sound.
			if (!MainMenuViewModel.IsInBlockingTransition())
			{
				AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericPopUpAppears, Vector3.zero);
				if (Newsfeed.Instance != null && Newsfeed.Instance.HasArticles)
				{
					Newsfeed.Instance.ShowPopup(Newsfeed.Instance.Articles, true, null, "main-menu");
				}
			}
		}
	}
}
