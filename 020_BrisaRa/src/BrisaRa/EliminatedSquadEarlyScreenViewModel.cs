/*
 * Shows a squad elimination banner with fixed title and subtitle localisation keys, then after a
 * configurable unscaled-time delay either moves the player into spectating or closes. Show builds
 * a Data object holding both keys and the spectate callback. UIManager delivers that object to
 * SetData, which raises the bound text properties and arms the countdown. InFocusUpdate caches
 * whether spectating is possible and publishes navigation prompts only when that changes, and
 * Update ticks the timer. On expiry the cached flag chooses GoToSpectate or HideScreen. A
 * reward-screen-prepared broadcast hides the screen early, and the in-game message audio parameter
 * stays at 1 while it is open.
 */
using UnityEngine;

using BrisaRa.UI.Core;

using MIVAREX.Utility;

using System;

using global::Events;

namespace BrisaRa
{
    public class EliminatedSquadEarlyScreenViewModel : ScreenViewModel
    {

        // Specifically here for the localisation key id
        private const string ELIMINATED_BANNER_TITLE_ID = "eliminated";
        /// <summary>
        /// Both keys are private constants and are the only values Show sends, so callers cannot
        /// change the banner text.
        /// </summary>
        private const string ELIMINATED_BANNER_SUBTEXT_ID = "eliminated_squads_score";

        #region Serialized Fields
        /// <summary>
        /// Delay in unscaled seconds; a value of zero or below leaves the countdown unarmed, and
        /// the screen then closes only through a prompt, a close or the reward event.
        /// </summary>
        [SerializeField] private float _eliminatedMessageTime = 3.5f;
        #endregion

        #region Private Fields
        /// <summary>
        /// Stored so OnDestroy removes exactly the subscription Awake created.
        /// </summary>
        private EventSystem.Handle? _rewardScreenPreparedHandle;

        private string _titleId;
        private string _subtitleId;

        private bool _timerEnabled;
        private float _timerRemainingTime;

        /// <summary>
        /// False until the first focused check. Transitions of this flag republish the prompts, and
        /// the timer reads it at expiry to decide between spectating and hiding.
        /// </summary>
        private bool _canSpectateGame;

        #endregion

        #region Unity Methods
        protected override void Awake()
        {
            base.Awake();
            _rewardScreenPreparedHandle = Broadcaster.Instance.Register<RewardScreenPreparedEvent>(OnRewardScreenPrepared);
        }

        protected override void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_rewardScreenPreparedHandle);
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// The title and subtitle come from the private constants; onClosed becomes UIManager's
        /// close action and is not kept on this instance.
        /// </summary>
        public static void Show(Action onSpectate, Action onClosed, int rewiredMap = 5)
        {
            UIManager.Instance.ShowScreen<EliminatedSquadEarlyScreenViewModel>(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Default,
                RewiredMap = rewiredMap,
                Transition = ScreenTransitionType.None,
                Data = new Data
                {
                    TitleId = ELIMINATED_BANNER_TITLE_ID,
                    SubtitleId = ELIMINATED_BANNER_SUBTEXT_ID,
                    OnSpectate = onSpectate
                },
                OnClosedAction = onClosed
            });
        }
        #endregion

        #region Properties
        public string TitleId
        {
            get => _titleId;
            set
            {
                _titleId = value;
                RaisePropertyChanged(nameof(TitleId));
            }
        }

        public string SubtitleId
        {
            get => _subtitleId;
            set
            {
                _subtitleId = value;
                RaisePropertyChanged(nameof(SubtitleId));
            }
        }

        private Action OnSpectate { get; set; }
        #endregion

        #region ScreenViewModel Methods
        /// <summary>
        /// Anything other than Data is ignored after the base call, so the title, subtitle,
        /// callback and timer keep their previous values.
        /// </summary>
        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is Data eData)
            {
                TitleId = eData.TitleId;
                SubtitleId = eData.SubtitleId;
                if (eData.OnSpectate != null)
                {
                    // Replaces any earlier callback, so repeated SetData calls do not stack callbacks.
                    OnSpectate = eData.OnSpectate;
                }
                // Re-arms on every valid SetData. Example: a second call 2 seconds into a
                // 3.5-second countdown restarts it at 3.5.
                _timerEnabled = _eliminatedMessageTime > 0f;
                _timerRemainingTime = _eliminatedMessageTime;
            }
        }

        protected override void Update()
        {
            base.Update();
            CheckTimer();
        }

        /// <summary>
        /// Spectate availability is refreshed only while the screen has focus; the countdown in
        /// Update uses the last cached value.
        /// </summary>
        protected override void InFocusUpdate()
        {
            base.InFocusUpdate();
            CheckCanSpectateGame();
        }
        #endregion

        #region Event Handlers
        private void CheckCanSpectateGame()
        {
            // NOTE: there is about 1-2 seconds for a brief while when the game is ended, you haven't been eliminated, but game end hasn't been received.
            // We are choosing to show the "SPECTATE" button during this time, which while correct when in the TAB (Esc) menu confuses players on the score screen
            // as they are already in the spectate view.

            // We also need to handle the Level Editor and back out valid Spectate button state for this.
            if(MIVAREX.Utility.Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
            {
                // In the level editor spectating is never offered and no prompt event is raised,
                // so expiry hides the screen.
                _canSpectateGame = false;
            }
            else 
            {
                bool previousCanSpectateGameState = _canSpectateGame;

                _canSpectateGame = !FG.Common.GameStateView.Instance.IsGameEnded;

                // Comparing against the previous value keeps the NavPromptChanged broadcast to one
                // per transition.
                if (previousCanSpectateGameState != _canSpectateGame)
                {
                    var quitPrompt = MIVAREX.Utility.Singleton<LeaveMatchPopupManager>.Instance.GetAppropriateLeaveMatchPrompt(LeaveMatchPopupManager.PopupContext.None);

                    if (_canSpectateGame)
                    {
                        Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new System.Collections.Generic.Dictionary<NavPrompt, Action>
                        {
                            { NavPrompt.Spectate, OnSpectateClick },
                            { quitPrompt.Key, quitPrompt.Value }
                        }));
                    }
                    else
                    {
                        Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new System.Collections.Generic.Dictionary<NavPrompt, Action>
                        {
                            { quitPrompt.Key, quitPrompt.Value }
                        }));
                    }
                }
            }
        }
        #endregion

        #region Timer
        private void CheckTimer()
        {
            if (_timerEnabled)
            {
                // Real-time countdown that is unaffected by Time.timeScale. Example: 3.5 seconds
                // at 30 fps takes about 105 frames.
                _timerRemainingTime -= Time.unscaledDeltaTime;

                if (_timerRemainingTime <= 0f)
                {
                    if (_canSpectateGame)
                    {
                        GoToSpectate();
                    }
                    else
                    {
                        HideScreen();
                    }
                    // Prevents the expiry branch from repeating on later frames.
                    _timerEnabled = false;
                }
            }
        }
        #endregion

        protected override void OnOpened()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 1f);
        }

        /// <summary>
        /// Resets audio and disarms the timer so a late expiry cannot act on a closed screen.
        /// </summary>
        protected override void OnClosed()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 0f);

            _timerEnabled = false;

            HideScreen();
        }

        #region Commands
        public void OnSpectateClick()
        {
            GoToSpectate();
        }

        /// <summary>
        /// Reached from the Spectate prompt or from timer expiry. The timer is disarmed before the
        /// callback runs, and the screen hides even when no callback was supplied.
        /// </summary>
        private void GoToSpectate()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 0f);

            _timerEnabled = false;

            OnSpectate?.Invoke();

            HideScreen();
        }

        public void OnQuitClick()
        {
            LeaveMatchPopupManager.Instance.ShowScreen(LeaveMatchPopupManager.PopupContext.None);
        }

        /// <summary>
        /// Hides immediately on the broadcast regardless of the countdown; the event argument is
        /// unused.
        /// </summary>
        public void OnRewardScreenPrepared(RewardScreenPreparedEvent evt)
        {
            HideScreen();
        }
        #endregion




        /// <summary>
        /// Carries the two localisation keys and the spectate callback from Show into SetData.
        /// </summary>
        public class Data
        {
            public string TitleId;

            public string SubtitleId;

            public Action OnSpectate { get; set; }
        }
    }
}
