/*
 * Shows the elimination banner as a screen and then, after a configurable delay in unscaled time,
 * either hands the player over to spectating or closes. Show packs the title key, an optional
 * time-attack payload and the spectate callback into a Data object, and UIManager passes that
 * object back through SetData. SetData arms the countdown and forwards the payload to the nested
 * time-attack result view model. While focused, InFocusUpdate works out whether spectating is
 * possible and republishes the navigation prompts only when that answer changes. Update drives the
 * countdown, and on expiry the cached answer picks GoToSpectate or HideScreen. A
 * reward-screen-prepared broadcast hides the screen early, and the in-game message audio parameter
 * is 1 while the screen is open and 0 once it closes or spectating begins.
 */
using UnityEngine;

using BrisaRa.UI.Core;

using MIVAREX.Utility;

using System;

using global::Events;


namespace BrisaRa
{
    public class EliminatedScreenViewModel : ScreenViewModel
    {
        // Specifically here for the localisation key id
        public const string ELIMINATED_BANNER_TITLE_ID = "eliminated";

        #region Serialized Fields
        /// <summary>
        /// Seconds of unscaled time before the timer acts. Zero or below disables the auto-dismiss,
        /// so the screen stays until a prompt, a close or the reward event hides it.
        /// </summary>
        [SerializeField] private float _eliminatedMessageTime = 3.5f;
        /// <summary>
        /// Receives the raw TimeAttackData in SetData. It must be assigned in the inspector,
        /// because SetData dereferences it whenever valid Data arrives.
        /// </summary>
        [SerializeField] private TimeAttackResultViewModel _timeAttackResultViewModel;
        #endregion

        #region Private Fields
        /// <summary>
        /// Kept so OnDestroy can deregister the subscription made in Awake.
        /// </summary>
        private EventSystem.Handle? _rewardScreenPreparedHandle;

        /// <summary>
        /// Gates CheckTimer. Expiry, GoToSpectate and OnClosed all clear it, so the expiry action
        /// runs at most once per SetData.
        /// </summary>
        private bool _timerEnabled;
        private float _timerRemainingTime;

        /// <summary>
        /// Starts false, so the first focused check outside the level editor while the game is
        /// running counts as a change and publishes prompts. The timer also reads it at expiry.
        /// </summary>
        private bool _canSpectateGame;

        private bool _showTimeAttackResult;
        /// <summary>
        /// Bindings use this to show or hide the time-attack panel. It is true only when SetData
        /// received Data with non-null TimeAttackData.
        /// </summary>
        public bool ShowTimeAttackResult
        {
            get => _showTimeAttackResult;
            set
            {
                _showTimeAttackResult = value;

                RaisePropertyChanged(nameof(ShowTimeAttackResult), _showTimeAttackResult);
            }
        }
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
        /// Opens the screen on the default stack with no transition. The arguments reach SetData
        /// inside a Data instance, and onClosed goes to UIManager as the close action rather than
        /// being stored here.
        /// </summary>
        public static void Show(string titleId, Action onSpectate, Action onClosed, object timeAttackData = null, int rewiredMap = 5)
        {
            UIManager.Instance.ShowScreen<EliminatedScreenViewModel>(new ScreenMetaData
            {
                ScreenStack = ScreenStackType.Default,
                RewiredMap = rewiredMap,
                Transition = ScreenTransitionType.None,
                Data = new Data
                {
                    TitleId = titleId,
                    TimeAttackData = timeAttackData,
                    OnSpectate = onSpectate
                },
                OnClosedAction = onClosed
            });
        }
        #endregion

        #region Properties
        private string _titleId;
        public string TitleId
        {
            get => _titleId;
            set
            {
                _titleId = value;
                RaisePropertyChanged(nameof(TitleId));
            }
        }

        private Action OnSpectate { get; set; }
        #endregion

        #region ScreenViewModel Methods
        /// <summary>
        /// Example: with _eliminatedMessageTime at 3.5, valid Data arms a 3.5-second countdown; at
        /// 0, _timerEnabled becomes false. A non-Data argument only hides the time-attack panel and
        /// leaves the title, callback and timer as they were.
        /// </summary>
        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is Data eData)
            {
                TitleId = eData.TitleId;
                if (eData.OnSpectate != null)
                {
                    // Replaces any handler already present, so only the latest callback is kept.
                    OnSpectate = eData.OnSpectate;
                }
                _timerEnabled = _eliminatedMessageTime > 0f;
                _timerRemainingTime = _eliminatedMessageTime;

                // Called even when TimeAttackData is null, so the child receives null in that case
                // while the panel is hidden just after.
                _timeAttackResultViewModel.SetData(eData.TimeAttackData);

                ShowTimeAttackResult = eData.TimeAttackData != null;
            }
            else
            {
                ShowTimeAttackResult = false;
            }
        }

        /// <summary>
        /// The countdown advances from Update, but the spectate flag is refreshed only from
        /// InFocusUpdate, so expiry acts on whatever the last focused check cached.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            CheckTimer();
        }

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
                // No prompt event is raised here; because the flag is forced false, the timer will
                // hide the screen rather than spectate.
                _canSpectateGame = false;
            }
            else 
            {
                // The previous state is kept so that prompt events fire only on transitions, not
                // on every focused frame.
                bool previousCanSpectateGameState = _canSpectateGame;

                _canSpectateGame = !FG.Common.GameStateView.Instance.IsGameEnded;

                if (previousCanSpectateGameState != _canSpectateGame)
                {
                    // The leave prompt is looked up fresh on each transition and is included in
                    // both branches; Spectate, bound to OnSpectateClick, is added only while the
                    // game has not ended.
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
                // Unscaled delta keeps the countdown in real time even when Time.timeScale is
                // changed or zero. Example: at 60 fps each frame subtracts about 0.0167, so 3.5
                // seconds expire after roughly 210 frames.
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
                    // Cleared so the expiry branch cannot run again on later frames.
                    _timerEnabled = false;
                }
            }
        }
        #endregion

        protected override void OnOpened()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 1f);
        }

        protected override void OnClosed()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 0f);

            // Disarms the countdown so it cannot trigger spectating or hiding after the screen has
            // closed.
            _timerEnabled = false;

            HideScreen();
        }

        #region Commands
        public void OnSpectateClick()
        {
            GoToSpectate();
        }

        /// <summary>
        /// Shared by the Spectate prompt and timer expiry. The audio reset and timer disarm come
        /// before the callback, and a null callback still hides the screen.
        /// </summary>
        private void GoToSpectate()
        {
            AudioManager.SetGlobalParam(AudioManager.EventMasterData.InGameMessageParam, 0f);

            _timerEnabled = false;

            OnSpectate?.Invoke();

            HideScreen();
        }

        /// <summary>
        /// Opens the leave-match popup without hiding this screen.
        /// </summary>
        public void OnQuitClick()
        {
            LeaveMatchPopupManager.Instance.ShowScreen(LeaveMatchPopupManager.PopupContext.None);
        }

        /// <summary>
        /// Hides the screen on any reward-screen-prepared broadcast, whatever the timer state; the
        /// event contents are ignored.
        /// </summary>
        public void OnRewardScreenPrepared(RewardScreenPreparedEvent evt)
        {
            HideScreen();
        }
        #endregion




        /// <summary>
        /// Payload carried from Show to SetData. TimeAttackData is untyped and passed straight to
        /// the child view model.
        /// </summary>
        public class Data
        {
            public string TitleId;

            public object TimeAttackData;

            public Action OnSpectate { get; set; }
        }
    }
}
