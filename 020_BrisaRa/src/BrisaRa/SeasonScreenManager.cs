/*
 * Picks which season screen view is shown through a SwitchableView whose indices follow
 * SeasonScreenSwitchableView. Enabling shows either the reward sequence or the main view depending
 * on _hasRewards, which SetHasRewards sets beforehand; every show method first falls back to the
 * ComingSoon view when seasons are off or there is no current season. Focus changes are passed to
 * the focus handler, and ReturnToMainSeasonScreenEvent plays a back sound and returns to the main
 * view.
 */
using MIVAREX.Utility;
using FG.Common.UI;
using UnityEngine;

namespace BrisaRa
{
    public partial class SeasonScreenManager : FocusableViewModel
    {
        /// <summary>
        /// Values are cast to int and used as SwitchableView indices, so their order has to match
        /// the order of its views: Main 0, Rewards 1, SkipTier 2, ComingSoon 3.
        /// </summary>
        public enum SeasonScreenSwitchableView
        {
            Main,
            Rewards,
            SkipTier,
            ComingSoon,
        }
        
        [SerializeField] 
        private SwitchableView _switchableView;
        [SerializeField]
        private SwitchableViewFocusHandler _focusHandler;
        
        private bool _hasRewards = false;
        /// <summary>
        /// All three must hold; a missing SeasonPass singleton or current season counts as
        /// disabled.
        /// </summary>
        private bool _isSeasonScreenEnabled => PlayerTargetSettings.SeasonsEnabled &&
                                   Singleton<SeasonPass>.Instance != null &&
                                   Singleton<SeasonPass>.Instance.CurrentSeason != null;

        protected override void Awake()
        {
            base.Awake();
            Events.Broadcaster.Instance.Register<ReturnToMainSeasonScreenEvent>(ReturnToMainSeasonScreen);
        }

        protected override void OnDestroy()
        {
            Cleanup();
            base.OnDestroy();
            Events.Broadcaster.Instance.Deregister<ReturnToMainSeasonScreenEvent>(ReturnToMainSeasonScreen);
        }

        /// <summary>
        /// The view choice is made each time the object is enabled, after the broadcast.
        /// </summary>
        private void OnEnable()
        {
            // check if the player can access the season screen as soon as they go to it
            Events.Broadcaster.Instance.Broadcast(new SeasonScreenEnabledEvent { SeasonScreenManager = this });

            if (_hasRewards)
            {
                ShowRewardSequence();
            }
            else
            {
                ShowSeasonScreen();
            }
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            _focusHandler.OnParentViewGainedFocus();
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            _focusHandler.OnParentViewLostFocus();
        }

        public void ShowSeasonScreen()
        {
            if (ShowComingSoonScreen())
            {
                return;
            }
            
            _switchableView.SetView((int)SeasonScreenSwitchableView.Main);
        }
        
        /// <summary>
        /// The flag is written to the shared SeasonPass singleton, and because of the default
        /// argument any call without it resets the flag to false.
        /// </summary>
        public void ShowRewardSequence(bool showAllPremiumRewards = false)
        {
            if (ShowComingSoonScreen())
            {
                return;
            }

            Singleton<SeasonPass>.Instance.ShowAllPremiumRewards = showAllPremiumRewards;
            _switchableView.SetView((int)SeasonScreenSwitchableView.Rewards);
            // Cleared only when the Rewards view was actually shown; if ComingSoon was shown
            // instead, the next enable tries the reward sequence again.
            _hasRewards = false;
        }
        
        public void ShowTierSkip()
        {
            if (ShowComingSoonScreen())
            {
                return;
            }
            
            _switchableView.SetView((int)SeasonScreenSwitchableView.SkipTier);
        }

        /// <summary>
        /// Shared gate for all three show methods: it switches to ComingSoon itself and returns
        /// true so the caller stops.
        /// </summary>
        private bool ShowComingSoonScreen()
        {
            if (!_isSeasonScreenEnabled)
            {
                _switchableView.SetView((int)SeasonScreenSwitchableView.ComingSoon);
                return true;
            }

            return false;
        }
        
        private void ReturnToMainSeasonScreen()
        {
            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericBack, default(Vector3));
            ShowSeasonScreen();
        }
	/// <summary>
	/// Event-typed overload that Awake registers and OnDestroy deregisters by the same method
	/// group.
	/// </summary>
	private void ReturnToMainSeasonScreen(ReturnToMainSeasonScreenEvent evt)
	{
		ReturnToMainSeasonScreen();
	}
        public void SetHasRewards(bool value)
        {
            _hasRewards = value;
        }

        /// <summary>
        /// Returns false when no SwitchableView is assigned; the input handler uses this to block
        /// navigation on the Rewards view.
        /// </summary>
        public bool IsOnSwitchableViewScreen(SeasonScreenSwitchableView seasonScreenSwitchableView)
        {
            return _switchableView != null && _switchableView.CurrentViewIndex == (int)seasonScreenSwitchableView;
        }
    }
}
