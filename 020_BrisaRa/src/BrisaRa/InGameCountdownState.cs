/*
 * UI state shown while the 3-2-1-Go countdown runs. Enabling it starts the countdown, which plays
 * only once per view model. Gaining focus switches input to the active-player map and offers a
 * touch-menu prompt that opens the in-game options. Losing focus restores the previous map.
 * EnableIntroOverlay plays the intro banner when one is assigned.
 */
using System;
using System.Collections.Generic;
using Events;
using BrisaRa.UI;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// temporarily displays the intro cam UI while the 321Go countdown elements are being displayed
    /// </summary>
    public class InGameCountdownState : InGameUiState
    {
        [SerializeField] private CountdownViewModel _countdownViewModel;
        [SerializeField] private TweenLoadingScreenLevelTitle _introCamBannerUI;

        private void OnEnable() {
            // PlayAnimation ignores repeat calls, so re-enabling this state does not restart the
            // countdown.
            _countdownViewModel.PlayAnimation();
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();
            
            Singleton<RewiredManager>.Instance.SetActiveMap(RewiredConsts.Map.InGameActivePlayer);
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, Action> { { NavPrompt.TouchMenu, Singleton<InGameOptionsMenuManager>.Instance.ShowScreen } }));
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            // Undoes the map switch made in OnGainFocus.
            Singleton<RewiredManager>.Instance.RestorePreviousMapState((int)RewiredConsts.Player.One);
        }

        public void EnableIntroOverlay()
        {
            if (_introCamBannerUI != null)
            {
                _introCamBannerUI.Play();
            }
        }
    }
}
