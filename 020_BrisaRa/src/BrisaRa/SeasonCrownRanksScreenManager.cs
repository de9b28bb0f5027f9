/*
 * Hosts the season and crown rank tabs in one switchable view, whose view index matches the
 * ScreenState value (0 season, 1 crown rank). Enabling the screen, or a new season starting,
 * returns it to the season tab. Switching tabs plays a sound outside loading screens, broadcasts
 * which tab is showing and records a navigation event. The crown toggle is hidden while the season
 * rewards screen or the tier skip screen is open; the first is tracked through events, the second
 * is polled each focused frame. Broadcast events also refresh the bound season rank and crown
 * level text and clear the FTUE pip.
 */
using Events;
using BrisaRa;
using BrisaRa.CatapultServices;
using BrisaRa.UI.Core;
using FG.Common.UI;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;
using UnityEngine.Serialization;

namespace BrisaRa
{
	public class SeasonCrownRanksScreenManager : FocusableViewModel
	{
		public enum ScreenState
		{
			Season,
			CrownRank
		}
		/// <summary>
		/// Polled while in focus to see whether its tier skip view is showing; Cleanup is forwarded
		/// to it.
		/// </summary>
		public SeasonScreenManager _seasonScreenManager;

		[SerializeField]
		SwitchableView _switchableView;

		[SerializeField]
		SwitchableViewFocusHandler _focusHandler;

		/// <summary>
		/// Rewired Player used to read input for this view.
		/// Used to determined if this view is the current active view when there are multiple views active.
		/// </summary>
		protected Rewired.Player _rewiredPlayer;

		bool _showNotificationPip;
		/// <summary>
		/// SetScreenState sets these two as opposites for either valid state.
		/// </summary>
		bool _toggleCrownSelected;
		bool _toggleSeasonSelected;
		bool _isInSeasonRewardsScreen;

		#region ViewBoundProperties
		/// <summary>
		/// Unlike the guarded setters below, these raise a change on every assignment, even when
		/// the value is the same.
		/// </summary>
		public bool ShowNotificationPip
		{
			get => _showNotificationPip;
			set
			{
				_showNotificationPip = value;
				RaisePropertyChanged(nameof(ShowNotificationPip));
			}
		}

		public bool ToggleCrownSelected
		{
			get => _toggleCrownSelected;
			set
			{
				_toggleCrownSelected = value;
				RaisePropertyChanged(nameof(ToggleCrownSelected));
			}
		}

		public bool ToggleSeasonSelected
		{
			get => _toggleSeasonSelected;
			set
			{
				_toggleSeasonSelected = value;
				RaisePropertyChanged(nameof(ToggleSeasonSelected));
			}
		}

		bool _isInTierSkipsScreen = false;
		/// <summary>
		/// A change to either screen flag also re-raises ShowCrownToggle, which is derived from
		/// both.
		/// </summary>
		public bool IsInSeasonRewardsScreen
		{
			get
			{
				return _isInSeasonRewardsScreen;
			}
			private set
			{
				if (_isInSeasonRewardsScreen != value)
				{
					_isInSeasonRewardsScreen = value;
					RaisePropertyChanged(nameof(ShowCrownToggle));
					RaisePropertyChanged(nameof(IsInSeasonRewardsScreen));
				}
			}
		}

		public bool IsInTierSkipsScreen
		{
			get
			{
				return _isInTierSkipsScreen;
			}
			private set
			{
				if (_isInTierSkipsScreen != value)
				{
					_isInTierSkipsScreen = value;
					RaisePropertyChanged(nameof(ShowCrownToggle));
				}
			}
		}

		/// <summary>
		/// The crown toggle shows only when neither the season rewards screen nor the tier skip
		/// screen is open.
		/// </summary>
		public bool ShowCrownToggle => !IsInSeasonRewardsScreen && !IsInTierSkipsScreen;

		/// <summary>
		/// Refreshed on enable and on each PlayerLevelUpdateEvent.
		/// </summary>
		public string CurrentCrowns => CrownRankManager.Instance.PlayerCrownRankLevel.ToString();
		public string CurrentSeasonRank
		{
			get
			{
				if (SeasonPass.Instance == null)
				{
					GDbg.DebugLogError("[SeasonCrownRanksScreenManager][CurrentSeasonRank Property] SeasonPass.Instance is NULL");
					// Without a season pass instance the bound text is empty.
					return string.Empty;
				}

				var currentSeasonRank = SeasonPass.Instance.GetCurrentSeasonRank();

				// A completed season shows one past the rank it reports; for example, rank 10
				// completed shows 11.
				if (SeasonPass.Instance.IsSeasonCompleted)
					currentSeasonRank++;

				return currentSeasonRank.ToString();
			}
		}
		#endregion

		void Start()
		{
			_rewiredPlayer = ReInput.players.GetPlayer(0);

			// Only FTUE notification regarding Crown Ranks needs to be shown
			if (CrownRankManager.Instance.ShouldShowFtue)
			{
				ShowNotificationPip = true;
			}

			// Registered in Start and deregistered in OnDestroy, so these handlers run for the
			// object's whole lifetime, including while it is disabled.
			Events.Broadcaster.Instance.Register<CrownRankFtueCompleteEvent>(HideCrownRankNotificationPip);

			Events.Broadcaster.Instance.Register<SeasonRewardBackgroundSpawner.OnSeasonRewardsScreenShown>(SeasonRewardsScreenShown);
			Events.Broadcaster.Instance.Register<SeasonRewardBackgroundSpawner.OnSeasonRewardsScreenHidden>(SeasonRewardsScreenHidden);

			Events.Broadcaster.Instance.Register<PlayerSeasonUpdateEvent>(OnPlayerSeasonUpdated);
			Events.Broadcaster.Instance.Register<SeasonPassNewSeasonStartedEvent>(OnNewSeasonStarted);
			Events.Broadcaster.Instance.Register<PlayerLevelUpdateEvent>(OnPlayerLevelUpdate);
		}

		protected override void OnDestroy()
		{
			Events.Broadcaster.Instance.Deregister<CrownRankFtueCompleteEvent>(HideCrownRankNotificationPip);
			Events.Broadcaster.Instance.Deregister<SeasonRewardBackgroundSpawner.OnSeasonRewardsScreenShown>(SeasonRewardsScreenShown);
			Events.Broadcaster.Instance.Deregister<SeasonRewardBackgroundSpawner.OnSeasonRewardsScreenHidden>(SeasonRewardsScreenHidden);
			Events.Broadcaster.Instance.Deregister<PlayerSeasonUpdateEvent>(OnPlayerSeasonUpdated);
			Events.Broadcaster.Instance.Deregister<SeasonPassNewSeasonStartedEvent>(OnNewSeasonStarted);
			Events.Broadcaster.Instance.Deregister<PlayerLevelUpdateEvent>(OnPlayerLevelUpdate);

			base.OnDestroy();
		}

		public override void Cleanup()
		{
			_seasonScreenManager.Cleanup();
		}

		void OnEnable()
		{
			RaisePropertyChanged(nameof(CurrentSeasonRank));
			RaisePropertyChanged(nameof(CurrentCrowns));
			// The toggle flags are set every time, but the view switch, sound, broadcast and
			// analytics happen only when the season view is not already current.
			ShowDefaultScreen();
		}

		protected override void InFocusUpdate()
		{
			base.InFocusUpdate();

			if (_seasonScreenManager != null)
			{
				// Polled each focused frame because no event is used for the tier skip view.
				IsInTierSkipsScreen = _seasonScreenManager.IsOnSwitchableViewScreen(SeasonScreenManager.SeasonScreenSwitchableView.SkipTier);
			}
		}

		#region Button Handlers
		void SetScreenState(ScreenState toggleType)
		{
			switch (toggleType)
			{
				case ScreenState.Season:
					ToggleCrownSelected = false;
					ToggleSeasonSelected = true;
					break;
				case ScreenState.CrownRank:
					ToggleSeasonSelected = false;
					ToggleCrownSelected = true;
					break;
				default:
					// Reached only through TriggerSeasonCrownRankToggle with a value other than 0
					// or 1.
					GDbg.DebugLogWarning("[SeasonCrownRanksScreenManager] SetToggleTab not supported toggle");
					break;
			}
		}

		void ShowDefaultScreen()
		{
			SetScreenState(ScreenState.Season);
			ShowSeasonPassScreen();
		}

		public void ShowSeasonPassScreen()
		{
			// Index 0 is the season view, the same value as (int)ScreenState.Season.
			if (_switchableView.CurrentViewIndex != 0)
			{
				if (!GlobalGameStateClient.Instance.IsShowingLoadingScreen)
				{
					AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericTabMove);
				}

				_switchableView.SetView((int)ScreenState.Season);
				SetScreenState(ScreenState.Season);

				Broadcaster.Instance.Broadcast(new ShowingSeasonEvent());
				CatapultAnalytics.NavigationEvent.TrackEvent("SeasonCrownRanksScreen/season");
			}
		}

		public void ShowCrownRanksScreen()
		{
			if (_switchableView.CurrentViewIndex != (int)ScreenState.CrownRank)
			{
				if (!GlobalGameStateClient.Instance.IsShowingLoadingScreen)
				{
					// Leaving the season rewards screen for crown ranks plays the rewind sound
					// instead of the usual tab sound.
					AudioManager.PlayOneShot(IsInSeasonRewardsScreen ? AudioManager.EventMasterData.SeasonPassPurchaseTabRewind : AudioManager.EventMasterData.GenericTabMove);
				}

				_switchableView.SetView((int)ScreenState.CrownRank);
				SetScreenState(ScreenState.CrownRank);

				Broadcaster.Instance.Broadcast(new ShowingCrownRankEvent());
				CatapultAnalytics.NavigationEvent.TrackEvent("SeasonCrownRanksScreen/crownranks");
			}
		}
		#endregion

		public void TriggerSeasonCrownRankToggle(int screen)
		{
			// Only the toggle flags change here; the visible view stays as it is.
			SetScreenState((ScreenState)screen);
		}

		void HideCrownRankNotificationPip(CrownRankFtueCompleteEvent evt)
		{
			ShowNotificationPip = false;
		}

		public override void OnGainFocus()
		{
			base.OnGainFocus();

			// Focus is passed on to the handler for the switchable view's child views.
			_focusHandler.OnParentViewGainedFocus();
		}

		public override void OnLoseFocus()
		{
			base.OnLoseFocus();

			_focusHandler.OnParentViewLostFocus();
		}

		#region handlers
		void SeasonRewardsScreenShown(SeasonRewardBackgroundSpawner.OnSeasonRewardsScreenShown evt)
		{
			IsInSeasonRewardsScreen = true;
		}

		void SeasonRewardsScreenHidden(SeasonRewardBackgroundSpawner.OnSeasonRewardsScreenHidden evt)
		{
			IsInSeasonRewardsScreen = false;
		}

		void OnPlayerSeasonUpdated(PlayerSeasonUpdateEvent evt)
		{
			RaisePropertyChanged(nameof(CurrentSeasonRank));
		}

		void OnNewSeasonStarted(SeasonPassNewSeasonStartedEvent evt)
		{
			// A new season returns the screen to the season tab.
			ShowDefaultScreen();
		}

		void OnPlayerLevelUpdate(PlayerLevelUpdateEvent evt)
		{
			RaisePropertyChanged(nameof(CurrentCrowns));

		}

		#endregion
	}
}
