/*
 * Shows the local player's qualification result as an overlay and decides which navigation prompts
 * it offers. Awake takes Rewired player 0 and subscribes to the round-reveal and reward-screen
 * events, both of which hide the screen, and OnDestroy releases those same subscriptions through
 * the stored handles. SetData stores the StateQualificationScreen, and that object drives
 * _playerKnownPassed and the name toggle. On gaining focus the prompts are rebuilt: show-names is
 * always offered, while leaving is offered only when the player has not passed. A player who has
 * passed can still open the leave popup with a polled button while the overlay has focus.
 */
using UnityEngine;
using BrisaRa.UI;
using BrisaRa.UI.Core;
using System;
using System.Collections.Generic;
using Events;
using FG.Common.CMS;

namespace BrisaRa.UI
{
    /// <summary>
    /// Used to notify the player that they've been eliminated,
    /// also prompts the user to leave the match
    /// </summary>
    public class ClientQualificationOverlayViewModel : ScreenViewModel
    {
        // Inspector

        [SerializeField] private GameplayQualificationStatusPromptViewModel _qualificationStatus;

        // Members

        private StateQualificationScreen _stateQualificationScreen;

        /// <summary>
        /// Reads false while no StateQualificationScreen has been set, so a player with no data yet
        /// is treated as not passed and is given the leave prompt.
        /// </summary>
        private bool _playerKnownPassed => _stateQualificationScreen != null && _stateQualificationScreen.LocalPlayerSucceded;
        private bool _isShowingNames;

        /// <summary>
        /// The handles are kept so that OnDestroy can deregister exactly these two subscriptions.
        /// </summary>
        private EventSystem.Handle _roundRevealHandle;
        private EventSystem.Handle _rewardScreenPreparedHandle;
        
        private Rewired.Player _rewiredPlayer;

        protected override void Awake()
        {
            base.Awake();

            _rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);

            _roundRevealHandle = Broadcaster.Instance.Register<OnRoundRevealInstantiation>(DisableOverlay);
            _rewardScreenPreparedHandle = Broadcaster.Instance.Register<RewardScreenPreparedEvent>(OnRewardScreen);
        }

        public override void OnGainFocus()
        {
            base.OnGainFocus();

            UpdatePrompts();
        }
        
        private void UpdatePrompts()
        {
            // Asks the manager for the leave prompt key and its action under context None, so this
            // overlay uses whatever leave behaviour the manager picks.
            KeyValuePair<NavPrompt, Action> leavePrompt = LeaveMatchPopupManager.Instance.GetAppropriateLeaveMatchPrompt(LeaveMatchPopupManager.PopupContext.None);

            // Show-names is added first and unconditionally, so even a passed player gets at least
            // one prompt.
            var state = new Dictionary<NavPrompt, Action> { { NavPrompt.ShowNames, OnShowNamesToggle } };

            // don't allow the player to leave unless they've failed
            if (!_playerKnownPassed)
            {
                state.Add(leavePrompt.Key, leavePrompt.Value);
            }
            
            // Raising the event with this dictionary replaces the prompts that are shown, so they
            // match the pass state at the moment focus was gained.
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged(state));
        }

        protected override void InFocusUpdate()
        {
            base.InFocusUpdate();
            // A passed player has no leave prompt, so this polled check is their only way to reach
            // the leave popup.
            if (_playerKnownPassed)
            {
                CheckForHiddenQuitCommand();
            }
        }

        private void CheckForHiddenQuitCommand()
        {
            if (_rewiredPlayer != null)
            {
                // GetButtonDown is true only on the frame the button goes down, so holding it
                // opens the popup once per press rather than every frame.
                if (_rewiredPlayer.GetButtonDown(36))
                {
                    LeaveMatchPopupManager.Instance.ShowScreen(LeaveMatchPopupManager.PopupContext.None);
                }
            }
        }

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();

            // remove any prompts
            Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Broadcaster.Instance.Deregister(_roundRevealHandle);
            Broadcaster.Instance.Deregister(_rewardScreenPreparedHandle);
        }

        private void DisableOverlay(OnRoundRevealInstantiation obj)
        {
            // Both events hide the overlay so it does not stay over the round reveal or the reward
            // screen.
            HideScreen();
        }

        private void OnRewardScreen(RewardScreenPreparedEvent obj)
        {
            HideScreen();
        }

        private void OnShowNamesToggle()
        {
            // The flag flips on each press, for example false to true and then back to false, and
            // the new value is passed on so the qualification screen shows or hides names.
            _isShowingNames = !_isShowingNames;
            _stateQualificationScreen.ShowNames(_isShowingNames);
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            // Because of the as cast, data of any other type leaves the field null, which makes
            // _playerKnownPassed false.
            _stateQualificationScreen = data as StateQualificationScreen;
            if(_qualificationStatus != null && _stateQualificationScreen != null)
            {
                // Passes the stored pass result with fixed false and 0 for the remaining display
                // arguments.
                _qualificationStatus.UpdateDisplay(_stateQualificationScreen.LocalPlayerSucceded, false, 0);
            }
        }
    }
}
