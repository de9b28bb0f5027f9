/*
 * Drives the in-game timer HUD each frame from the game state view. It formats the remaining time
 * as mm:ss and plays the last-minute and last-seconds cues. It switches the panel between its
 * normal, red-alert and overtime looks, and fades the overtime banner. Two other inputs arrive as
 * events: a round-ending countdown broadcast, which runs a coroutine until a simulation-time
 * deadline, and the CGMDespatcher overtime event, which sets the overtime flags. Update reads the
 * elapsed time before the other checks because the overtime fade and the ShouldShowOvertime setter
 * both use it.
 */
using Events;
using FG.Common;
using MIVAREX.Utility;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    public class GameplayTimerViewModel : GameplayViewModel
    {
        #region Const Strings
        private const string TimeAttackTimeRemainingStartAnim = "UI_HUD_TimeAttack_TimeRemaining_Start";
        #endregion Const Strings

        #region Sub Properties

        private Color _primaryBackgroundColor;
        public Color PrimaryBackgroundColor
        {
            get => _primaryBackgroundColor;
            set
            {
                _primaryBackgroundColor = value;
                RaisePropertyChanged( "PrimaryBackgroundColor", value, false );
            }
        }

        private Color _secondaryBackgroundColor;
        public Color SecondaryBackgroundColor
        {
            get => _secondaryBackgroundColor;
            set
            {
                _secondaryBackgroundColor = value;
                RaisePropertyChanged( "SecondaryBackgroundColor", value, false );
            }
        }

        private Sprite _timeRemainingBackgroundSprite;
        public Sprite TimeRemainingBackgroundSprite
        {
            get => _timeRemainingBackgroundSprite;
            set
            {
                _timeRemainingBackgroundSprite = value;
                RaisePropertyChanged( "TimeRemainingBackgroundSprite", value, false );
            }
        }

        [SerializeField]
        private bool _shouldShowTimeAnim = false;

        private bool _shouldShowTimeRemaining;
        public bool ShouldShowTimeRemaining
        {
            get => _shouldShowTimeRemaining;
            set
            {
                if( _shouldShowTimeRemaining != value )
                {
                    _shouldShowTimeRemaining = value;
                    // The view binds the small and big variants, which both derive from this flag,
                    // so those two are notified rather than the flag itself.
                    RaisePropertyChanged( "ShouldShowSmallTimeRemaining", ShouldShowSmallTimeRemaining, false );
                    RaisePropertyChanged( "ShouldShowBigTimeRemaining", ShouldShowBigTimeRemaining, false );
                }
            }
        }

        public bool ShouldShowBigTimeRemaining => ShouldShowTimeRemaining && !ShouldShowSmallTimeRemaining;
        /// <summary>
        /// Selects the small timer when the qualification progress or the squad UI also needs
        /// screen space. ShouldShowBigTimeRemaining is the exact complement whenever the timer is
        /// shown.
        /// </summary>
        public bool ShouldShowSmallTimeRemaining => ShouldShowTimeRemaining && ( ShowQualificationProgress || HasToShowSquadUI() );

        public string TimeRemainingText
        {
            set => RaisePropertyChanged( "TimeRemainingText", value, true );
        }

        /// <summary>
        /// Returns false when the squad UI applies. When the timer is shown, the squad UI and this
        /// progress are the two cases that select the small timer.
        /// </summary>
        public bool ShowQualificationProgress => _clientGameManager != null && !HasToShowSquadUI() && ( _clientGameManager.CanShowQualifiedCountUI() || _clientGameManager.GameRules.ShowEliminatedCountUI );

        private bool _shouldShowOvertime;
        public bool ShouldShowOvertime
        {
            get => _shouldShowOvertime;
            set
            {
                if( _shouldShowOvertime != value )
                {
                    // Records the elapsed time on every change, including a change back to false.
                    // The fade in DetermineOvertimeVisibilityState measures from this value.
                    _overtimeDisplayStartTime = _gameplayTimeElapsed;
                    _shouldShowOvertime = value;
                    RaisePropertyChanged( "ShouldShowOvertime", _shouldShowOvertime, false );
                }
            }
        }

        public string OvertimeText
        {
            set => RaisePropertyChanged( "OvertimeText", value, true );
        }

        public Color OvertimeColour
        {
            set => RaisePropertyChanged( "OvertimeColour", value, true );
        }

        private string _countdown;
        public string Countdown
        {
            get => _countdown;
            set
            {
                if( value != _countdown )
                {
                    _countdown = value;
                    RaisePropertyChanged( "Countdown", _countdown, false );
                }
            }
        }

        private IGameStateView GameState => GameStateView.Instance;

        [SerializeField, DefaultToFirstInstance( typeof( LocalisedStrings ) )]
        private LocalisedStrings _localisedStrings = null;
        [SerializeField]
        private Sprite _normalBackground;
        [SerializeField]
        private Sprite _redAlertBackground;
        [SerializeField]
        private Sprite _overtimeBackground;
        [Header( "Top right Backgrounds" ), Space( 10 ), SerializeField]
        private Color _defaultPrimaryColor = new Color( 0.13f, 0.14f, 0.15f );
        [SerializeField]
        private Color _defaultSecondaryColor = new Color( 0.99f, 0.16f, 0.58f );

        [SerializeField]
        private Color _overtimePrimaryColory = new Color( 0.96f, 0.08f, 0.27f );
        [SerializeField]
        private Color _overtimeSecondaryColor = new Color( 0.13f, 0.14f, 0.15f );

        [SerializeField]
        private Color _runningOutPrimaryColor = new Color( 0.13f, 0.14f, 0.15f );
        [SerializeField]
        private Color _runningOutSecondaryColor = new Color( 0.96f, 0.08f, 0.27f );

        [SerializeField]
        private TextMeshProUGUI _timeRemainingTextMesh = null;
        [SerializeField]
        private TextMeshProUGUI _timeRemainingTextMeshBig = null;
        [SerializeField]
        private Material _textRedOutlineMaterial = null;
        [SerializeField]
        private Material _textOutlineMaterial = null;
        [SerializeField]
        private Animation _timeAttackTimeRemainingAnimation = null;
        /// <summary>
        /// Starts as true so that the first Initialise calls ResetRedAlert, which assigns the
        /// normal outline material to both text meshes.
        /// </summary>
        private bool _isCurrentDisplayingRedAlert = true;

        private float _gameplayTimeElapsed;
        #endregion //Sub Properties

        public override void Initialise( ClientGameManager clientGameManager )
        {
            base.Initialise( clientGameManager );

            // CGMDespatcher is static, so Cleanup has to remove this handler. The broadcaster
            // handle is added to _eventHandles, which the base Cleanup deregisters.
            CGMDespatcher.HandleServerGameTimeAddOvertime += HandleGameTimeAddOvertime;
            _eventHandles.Add( Broadcaster.Instance.Register<UICountdownMessageNetworkData>( StartRoundEndingCountdown ) );

            ShouldShowTimeRemaining = false;

            TimeRemainingBackgroundSprite = _normalBackground;
            PrimaryBackgroundColor = _defaultPrimaryColor;
            SecondaryBackgroundColor = _defaultSecondaryColor;

            _shouldShowOvertime = false;
            _hasShownOvertime = false;
            // MaxValue makes the first CreateTimeRemaining call see a smaller whole-second value,
            // so the text is always written once.
            _lastTimeRemaining = int.MaxValue;

            if( _isCurrentDisplayingRedAlert )
            {
                ResetRedAlert();
            }
        }

        private void Update()
        {
            _gameplayTimeElapsed = GameState.GameplayTimeElapsed;
            DetermineTimeRemainingState();
            DetermineOvertimeVisibilityState();
        }

        #region Time remaining

        /// <summary>
        /// Determines if any of the ingame time remaining elements need to be displayed and then sets the correpsonding underlying properties.
        /// </summary>
        private void DetermineTimeRemainingState()
        {
            float timeLeft = GameState.GameplayTimeRemaining;

            // An infinite or NaN remaining time hides the timer and skips the formatting and
            // red-alert checks.
            if( float.IsInfinity( timeLeft ) || float.IsNaN( timeLeft ) )
            {
                ShouldShowTimeRemaining = false;
                return;
            }

            // When the animation is enabled in time attack, the session's EndRoundTime replaces
            // the game state value, and the ShouldDisplayTimeRemainingNow check is not made. The
            // start animation plays only when the timer changes from hidden to shown. The code
            // after this block then refreshes the text and the alert state every frame.
            if( _shouldShowTimeAnim && _clientGameManager.GameRules.IsTimeAttackGameMode && _clientGameManager?.CurrentGameSession != null )
            {
                timeLeft = _clientGameManager.CurrentGameSession.EndRoundTime;

                if( !ShouldShowTimeRemaining )
                {
                    ShouldShowTimeRemaining = true;
                    CreateTimeRemaining( timeLeft );
                    _timeAttackTimeRemainingAnimation.Play( TimeAttackTimeRemainingStartAnim );
                }
            }
            else if( !GameState.ShouldDisplayTimeRemainingNow )
            {
                ShouldShowTimeRemaining = false;
                return;
            }

            ShouldShowTimeRemaining = true;
            CreateTimeRemaining( timeLeft );

            CheckRedAlertStatus( timeLeft );
        }

        /// <summary>
        /// Determines if the Overtime graphic needs to be displayed and, if so, it ensures that opacity is updated accordingly
        /// </summary>
        private void DetermineOvertimeVisibilityState()
        {
            if( ShouldShowOvertime )
            {
                // With a one-second duration, 0.25 s after the start gives an opacity of (1 -
                // 0.25) / 1 = 0.75. Past the duration the banner is hidden, and that hiding
                // records a new start time.
                if( _gameplayTimeElapsed <= _overtimeDisplayStartTime + ( _ovetimeDisplayDuration ) )
                {
                    float opacity = ( 1f - ( _gameplayTimeElapsed - _overtimeDisplayStartTime ) ) / _ovetimeDisplayDuration; // Opacity for Overtime should decreese over time
                    OvertimeColour = new Color( 1f, 1f, 1f, opacity );
                }
                else
                {
                    ShouldShowOvertime = false;
                }
            }
        }

        private void ResetRedAlert()
        {
            TimeRemainingBackgroundSprite = _normalBackground;
            PrimaryBackgroundColor = _defaultPrimaryColor;
            SecondaryBackgroundColor = _defaultSecondaryColor;

            _timeRemainingTextMesh.fontMaterial = _textOutlineMaterial;
            _timeRemainingTextMeshBig.fontMaterial = _textOutlineMaterial;

            _hasShownOvertime = false;

            _isCurrentDisplayingRedAlert = false;
        }

        private void CheckRedAlertStatus( float timeLeft )
        {
            // Zero or negative time leaves the current look in place.
            if( timeLeft <= 0f )
            {
                return;
            }

            // Overtime takes priority and reapplies its look every frame. It also sets the
            // red-alert flag, so the red check below is then skipped.
            if( _hasShownOvertime )
            {
                // If ovetime is displayed, the HUD should also update accordingly
                TimeRemainingBackgroundSprite = _overtimeBackground;
                PrimaryBackgroundColor = _overtimePrimaryColory;
                SecondaryBackgroundColor = _overtimeSecondaryColor;

                _isCurrentDisplayingRedAlert = true;
            }
            else
            {
                // Red is applied once and then held by the flag. In the code shown, only
                // ResetRedAlert clears the flag, and only Initialise calls it.
                if( !_isCurrentDisplayingRedAlert )
                {
                    bool shouldShowRed = _clientGameManager.GameRules.ShouldShowTimeLeftRedAlert( timeLeft, ClientGameManager.LocalPlayerTeamId );
                    if( shouldShowRed )
                    {
                        TimeRemainingBackgroundSprite = _redAlertBackground;
                        PrimaryBackgroundColor = _runningOutPrimaryColor;
                        SecondaryBackgroundColor = _runningOutSecondaryColor;
                        _timeRemainingTextMesh.fontMaterial = _textRedOutlineMaterial;
                        _timeRemainingTextMeshBig.fontMaterial = _textRedOutlineMaterial;
                        _isCurrentDisplayingRedAlert = true;
                    }
                }
            }
        }

        private void StartRoundEndingCountdown( UICountdownMessageNetworkData data )
        {
            // The running countdown is stopped first, so a newer broadcast replaces it instead of
            // adding a second one that writes to Countdown.
            if( _countdownRoutine != null )
            {
                StopCoroutine( _countdownRoutine );
            }

            // Unity cannot start a coroutine on an inactive GameObject, so while the HUD is hidden
            // the countdown is skipped.
            if( gameObject.activeInHierarchy )
            {
                _countdownRoutine = StartCoroutine( RoundEndingCountdownCoroutine( data ) );
            }
        }

        private IEnumerator RoundEndingCountdownCoroutine( UICountdownMessageNetworkData data )
        {
            while( GameState.SimulationTime < data.CountdownEndSimulationTime )
            {
                // This takes whole seconds to the deadline, capped at the expected duration. For
                // example, with the end at 100, the current time at 96.3 and an expected duration
                // of 5, it gives floor(3.7) = 3.
                int time = (int)Mathf.Min( Mathf.Floor( data.CountdownEndSimulationTime - GameState.SimulationTime ), data.ExpectedCountdownDuration );
                string countdown = data.PrefixString + time.ToString();
                if( countdown != Countdown )
                {
                    // A tick sound plays once per change of the displayed string. At 2 seconds the
                    // ending cue plays as well.
                    if( time == _CountdownWarningValue )
                    {
                        AudioManager.PlayOneShot( AudioManager.EventMasterData.MatchFallSecondCountdownEnding );
                    }
                    AudioManager.PlayOneShot( AudioManager.EventMasterData.MatchFallSecondCountdown );
                    Countdown = countdown;
                }
                yield return null;                                                      // Must be null, What's returned means nothing.  It just yeilds until the next frame.
            }

            _countdownRoutine = null;
        }
        #endregion //Time remaining

        #region Overtime

        private void HandleGameTimeAddOvertime( float endRoundTime )
        {
            GDbg.DebugLog( $"[StateGameInProgress] in overtime, displaying overtime message" );
            OvertimeText = string.IsNullOrEmpty( _clientGameManager.GameRules.OvertimeText ) ? _localisedStrings.GetString( "overtime" ) : _localisedStrings.GetString( _clientGameManager.GameRules.OvertimeText );
            // With sudden-death overtime the banner appears only the first time. Otherwise it
            // appears for every added overtime.
            if( !_hasShownOvertime || !_clientGameManager.GameRules.SuddenDeathOvertime )
            {
                ShouldShowOvertime = true;
                _hasShownOvertime = true;
            }
            // Overtime raises the remaining time. Without this reset, CreateTimeRemaining would
            // ignore the larger value and keep showing the old one.
            _lastTimeRemaining = int.MaxValue;
        }
        #endregion //Overtime

        #region Countdown

        private const int _CountdownWarningValue = 2;

        private const float _ovetimeDisplayDuration = 1f;

        private int _lastTimeRemaining;

        private bool _hasShownOvertime;

        private float _overtimeDisplayStartTime;

        private Coroutine _countdownRoutine;
        #endregion //Countdown

        #region Helpers


        /// <summary>
        /// Rounds up to whole seconds and acts only when that value falls below the last one shown,
        /// so cues fire once per second and a rise is ignored. For example, 65.4 s gives a key of
        /// 66 and the text 01:05 (floor of 65.4 / 60 = 1, floor of 5.4 = 5). A value of 59.5 gives
        /// the key 60, so the one-minute case fires while the text shows 00:59.
        /// </summary>
        private void CreateTimeRemaining( float timeLeft )
        {
            int roundTimeLeft = Mathf.CeilToInt( timeLeft );
            if( roundTimeLeft != _lastTimeRemaining )
            {
                // Display countdown.
                if( roundTimeLeft < _lastTimeRemaining )
                {
                    string audioEvent = null;
                    string countDownString = string.Empty;
                    switch( roundTimeLeft )
                    {
                        case 60:

                            // The one-minute warning is limited to time attack players whose
                            // session is not over. It adds a two-second overlay message to the
                            // audio cue.
                            if( _clientGameManager.GameRules.IsTimeAttackGameMode
                                && !_clientGameManager.IsSpectatorMode
                                && !_clientGameManager.CurrentGameSession.IsGameOver )
                            {
                                countDownString = _localisedStrings.GetString( "timeattack_minute_left", 1 );
                                audioEvent = AudioManager.EventMasterData.TimeAttackLastMinute;
                            }
                            break;
                        case 6:
                            audioEvent = AudioManager.EventMasterData.LastSecondsSix;
                            break;
                        case 5:
                            audioEvent = AudioManager.EventMasterData.LastSecondsFive;
                            break;
                        case 4:
                            audioEvent = AudioManager.EventMasterData.LastSecondsFour;
                            break;
                        case 3:
                            audioEvent = AudioManager.EventMasterData.LastSecondsThree;
                            break;
                        case 2:
                            audioEvent = AudioManager.EventMasterData.LastSecondsTwo;
                            break;
                        case 1:
                            audioEvent = AudioManager.EventMasterData.LastSecondsOne;
                            break;
                    }

                    if( audioEvent != null )
                    {
                        AudioManager.PlayOneShot( audioEvent );
                    }

                    if( countDownString != string.Empty )
                    {
                        Broadcaster.Instance.Broadcast( new ShowLocalUIOverlayMessageEvent( countDownString, null, null, 2f, false, UIOverlayMessageFormat.Info ) );
                    }

                    int remainingMinutes = Mathf.FloorToInt( timeLeft / 60 );
                    int remainingSeconds = Mathf.FloorToInt( timeLeft - ( remainingMinutes * 60 ) );
                    string timeString = string.Format( "{0:00}:{1:00}", remainingMinutes, remainingSeconds );
                    TimeRemainingText = timeString;
                    _lastTimeRemaining = roundTimeLeft;
                }
            }
        }

        private bool HasToShowSquadUI()
        {
            // Returns false when the game is not alive or when the manager or its rules are
            // missing. This also keeps the qualification check from reaching null rules.
            if( !GameState.IsGameAlive || _clientGameManager == null || _clientGameManager.GameRules == null )
            {
                return false;
            }

            return _clientGameManager.GameRules.HasToShowPositionAndSquadScoreUI( GlobalGameStateClient.Instance.IsSquadShow );

        }
        #endregion Helpers

        public override void Cleanup()
        {
            base.Cleanup();
            // Unsubscribes the static overtime handler added in Initialise. The base Cleanup
            // deregisters the countdown broadcaster handle.
            CGMDespatcher.HandleServerGameTimeAddOvertime -= HandleGameTimeAddOvertime;
        }
    }
}
