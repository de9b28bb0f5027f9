/*
 * Keeps at most one in-game menu screen open: ShowScreen opens it through the UI manager, and it
 * closes on request or when the victory-screen transition event is broadcast. Init must run first,
 * because it stores the client game manager passed to the view model and registers that event
 * handler. OnDestroy releases the handler. The held view model reference serves as the open flag
 * that IsScreenActive reads.
 */
using Events;
using MIVAREX.Utility;

namespace BrisaRa
{
	public class InGameOptionsMenuManager : Singleton<InGameOptionsMenuManager>
	{
		private ClientGameManager _clientGameManager;
		private InGameMenuViewModel _inGameMenuViewModel;
		private EventSystem.Handle? _onEpisodeCompleteHandle;

		public bool IsScreenActive => _inGameMenuViewModel != null;

		public void Init(ClientGameManager clientGameManager)
		{
			_clientGameManager = clientGameManager;

			_onEpisodeCompleteHandle = Broadcaster.Instance.Register<OnTransitionToVictoryScreen>(OnEpisodeCompleted);
		}

		public void ShowScreen()
		{
			// Returning early stops a second call from stacking another screen while one is
			// already open.
			if (_inGameMenuViewModel != null)
				return;

			var metaData = new UI.Core.ScreenMetaData()
			{
				ScreenStack = UI.Core.ScreenStackType.PartyMenu,
				Transition = UI.Core.ScreenTransitionType.FadeInAndOut,
				TransitionTime = 0.3f,
				RewiredMap = 7,
				UseScrim = true
			};

			_inGameMenuViewModel = UI.Core.UIManager.Instance.ShowScreen<InGameMenuViewModel>(metaData);
			_inGameMenuViewModel.Initialise(_clientGameManager);
			_inGameMenuViewModel.ToggleOpen(true, true);
		}

		private void OnEpisodeCompleted(OnTransitionToVictoryScreen obj)
		{
			CloseScreen();
		}

		public void CloseScreen()
		{
			if (_inGameMenuViewModel == null)
				return;

			_inGameMenuViewModel.ToggleOpen(false, false);
			// Clearing the reference lets ShowScreen open the screen again and makes
			// IsScreenActive false.
			_inGameMenuViewModel = null;
		}

		protected override void OnDestroy()
		{
			if (_onEpisodeCompleteHandle.HasValue)
			{
				// Only a handle that Init actually stored is released, so destroying the manager
				// before Init is harmless.
				Broadcaster.Instance.Deregister(_onEpisodeCompleteHandle);
				_onEpisodeCompleteHandle = null;
			}
		}
	}
}
