/*
 * Tracks a round's session state and its clocks: a real-time session clock advanced in Update, a
 * fixed-step clock advanced in FixedUpdate while playing, and start and end round times that bound
 * the countdown and the time left. Update measures real time between calls with DateTime.UtcNow,
 * advances the clock in Countdown and Playing, and switches to Playing once the clock reaches the
 * start time. ClockPaused and RoundTimerPaused push the end time forward so time does not run out.
 * Every state change goes through SetSessionState, which raises OnGameSessionStateChange, resets
 * the time in state and calls the subclass hook. SetPhysicsSimulator must be called before pausing
 * or reaching Playing.
 */
using System;
using System.Linq;
using Rennelor.Strings;
using MIVAREX.Utility;
using UnityEngine;
using CGCharacter = FG.Common.Character;


namespace FG.Common
{
    public static class GameSessionStateExtension
    {
        /// <summary>
        /// True for Precountdown, Countdown and Playing; Unknown and every later state return
        /// false.
        /// </summary>
        public static bool IsPlayersSpawnPossible(this GameSession.SessionState state)
        {
            return state == GameSession.SessionState.Precountdown ||
                   state == GameSession.SessionState.Countdown ||
                   state == GameSession.SessionState.Playing;
        }
    }

    /**
     * The primary responsibility of GameSession is to control the session state.
     **/
    public class GameSession
    {
        /// <summary>
        /// Declaration order matters because properties compare states with &lt; and &gt;. GameOver
        /// and every state after it, the replay states included, count as game over.
        /// </summary>
        public enum SessionState
        {
            Unknown,
            Precountdown, // Pre-round lobby.
            Countdown, // In-round Countdown - not sim-ing players
            Playing, // In-round playing state
            GameOver, // Round completed, waiting for results
            Results, // Results popups showing, preparing to transition to next flow step
            Finished, // Everything is done, this session has completed
            // Replay steps after a round (replay is disabled in this client, so nothing enters them).
            PostGamePreReplayInit,
            NetworkReplayInit,
            PostGamePostReplay,

            // The names the client's game manager compares the session state with.
            GameLoaded = Precountdown,
            ResultsState = Results,
            GameResults = Results,
        }

        // Use this to prevent timer running down (ex: while debugging)
        // Note this is only considered if GameSession.ClockPaused is not true
        public static bool RoundTimerPaused = false;
        /// <summary>
        /// These two bracket each Update so the step is real elapsed time rather than a frame
        /// delta.
        /// </summary>
        private DateTime _currentTime;
        private DateTime _lastTime;

        /// <summary>
        /// Set to -5 by the constructor and advanced only in Countdown and Playing.
        /// </summary>
        protected float _sessionClock = 0f;

        //This is a discrete clock tied to the physics step.
        private float _discreteSessionClock = 0f;

        /// <summary>
        /// Round times are in session clock seconds. Countdown ends when the clock reaches the
        /// start time, and the time remaining is the end time minus the clock.
        /// </summary>
        private float _startRoundTime = 0.0f;
        private float _endRoundTime = 0.0f;
        /// <summary>
        /// Set when Playing begins, as end minus start. Until then it is 0, so both round
        /// proportions return 0.
        /// </summary>
        private float _defaultRoundLength = 0.0f;

        // Only start showing countdown timer when time is remaining is less
        // than this amount. Start at infinity for initial flush of
        // NetworkGameData, later set in constructor
        private readonly float _gameCountdownTimerVisibilityTime = Mathf.Infinity;

        public GameSession.SessionState CurrentSessionState { get; private set; }

        private float _timeInState = 0f;

        /// <summary>
        /// States up to and including GameOver report the live clock; Results and every later state
        /// report 0.
        /// </summary>
        public virtual float SimulationTimeRound => (int)CurrentSessionState <= (int)GameSession.SessionState.GameOver ? _sessionClock : 0;
        /// <summary>
        /// Returns the clock only in Playing and from GameOver on, so this is 0 during Countdown
        /// even though the clock is moving.
        /// </summary>
        public virtual float SimulationTime => (IsGamePlaying || IsGameOver) ? _sessionClock : 0;
        public virtual float SimulationFixedTime => (IsGamePlaying || IsGameOver) ? _discreteSessionClock : 0;
        public float TimeInState => _timeInState;
        public bool ClockPaused { get; set; }

        public bool IsCountdownOrPlaying => CurrentSessionState == SessionState.Countdown ||
                                            CurrentSessionState == SessionState.Playing;

        public bool IsPlayingOrGameOver => CurrentSessionState == SessionState.Playing ||
                                           CurrentSessionState == SessionState.GameOver;

        public bool IsStartCountdownActive => GameSession.SessionState.Countdown == CurrentSessionState;

        public float StartRoundTime => _startRoundTime;
        public float EndRoundTime => _endRoundTime;

        public float StartCountdownTimeRemaining
        {
            get
            {
                // Example: a start time of 3 with the clock at 1 gives 2 seconds left. In any
                // state other than Countdown this returns 0.
                return IsStartCountdownActive ? Mathf.Max(Mathf.Abs(_startRoundTime - SimulationTimeRound), 0f) : 0f;
            }
        }

        public bool IsGamePlaying
        {
            get { return GameSession.SessionState.Playing == CurrentSessionState; }
        }

        /// <summary>
        /// Relies on enum order, so every state after Countdown, the replay states included, counts
        /// as finished.
        /// </summary>
        public bool HasCountdownFinished => CurrentSessionState > SessionState.Countdown;

        // How much of the game time is remaining
        public float GamePlayingTimeRemaining
        {
            get
            {
                // Once the clock passes the end time, this stays at 0 instead of going negative.
                return Mathf.Max(_endRoundTime - SimulationTimeRound, 0f);
            }
        }

        public float RoundProportionElapsed
        {
            get
            {
                if (DefaultRoundLength <= 0f)
                {
                    return 0f;
                }

                // Example: a clock of 30 with a round length of 120 gives 0.25. Values past the
                // end clamp to 1.
                return Mathf.Clamp(SimulationTimeRound / DefaultRoundLength, 0.0f, 1.0f);
            }
        }

        public float DiscreteRoundProportionElapsed
        {
            get
            {
                if (DefaultRoundLength <= 0f)
                {
                    return 0f;
                }

                // Uses the fixed-step clock, which advances only in Playing, so this can differ
                // from the real-time ratio.
                return Mathf.Clamp(SimulationFixedTime / DefaultRoundLength, 0.0f, 1.0f);
            }
        }

        public float DefaultRoundLength => _defaultRoundLength;

        public delegate void EndRoundTimeChanged();

        public delegate void GameSessionStateChange();

        public void SetStartRoundTime(float startTime)
        {
            _startRoundTime = startTime;
        }

        public void IncreasePlayingTime(float amountSeconds)
        {
            SetEndRoundTime(_endRoundTime + amountSeconds);
        }

        public void DecreasePlayingTime(float amountSeconds)
        {
            // Clamped so the end time never drops below 0. Both changes go through
            // SetEndRoundTime, so listeners are told of each one.
            SetEndRoundTime(Mathf.Max(_endRoundTime - amountSeconds, 0));
        }

        public void SetEndRoundTime(float gameTime)
        {
            _endRoundTime = gameTime;
            // Raised on every call, even when the value is unchanged. While a clock pause extends
            // the round, this happens on every Update.
            OnEndRoundTimeChanged?.Invoke();
        }

        bool _isOvertime = false;
        bool _hasUsedOvertime = false;
        bool _isSuddenDeath = false;

        public void SetIsOvertime(bool overtime)
        {
            _isOvertime = overtime;
            // Sticky: once set, _hasUsedOvertime stays true even after overtime is turned off.
            _hasUsedOvertime |= overtime;
        }

        public void SetIsSuddenDeath(bool suddenDeath)
        {
            _isSuddenDeath = suddenDeath;
        }

        public event GameSessionStateChange OnGameSessionStateChange;
        public event EndRoundTimeChanged OnEndRoundTimeChanged;

        public bool ShouldDisplayTimeRemainingNow
        {
            // Hidden during sudden death, outside Playing and GameOver, and until the time left
            // drops below the visibility threshold taken from the game options.
            get { return !_isSuddenDeath && IsPlayingOrGameOver && GamePlayingTimeRemaining < _gameCountdownTimerVisibilityTime; }
        }

        public bool IsOvertime => _isOvertime;
        public bool HasUsedOvertime => _hasUsedOvertime;

        public bool IsGameOver
        {
            get { return CurrentSessionState >= SessionState.GameOver; }
        }

        public bool IsInResultsState
        {
            get
            {
                return CurrentSessionState == SessionState.Results;
            }
        }

        public bool IsFinished
        {
            get
            {
                return CurrentSessionState == SessionState.Finished;
            }
        }

        /// <summary>
        /// Unlike ClockPaused, the client can change this at any time.
        /// </summary>
        public bool IsPaused { get; set; }

        protected GameSession()
        {
            _lastTime = DateTime.UtcNow;
            // The clock first moves in Countdown, starting from -5. With a start round time of 0,
            // that gives a 5 second countdown.
            _sessionClock = -5f;
            // Both values are read from the current game options, which must be loaded before a
            // session is constructed.
            _endRoundTime = NetworkGameData.currentGameOptions_._gameDuration._initialGameDuration;
            _gameCountdownTimerVisibilityTime = NetworkGameData.currentGameOptions_._gameDuration._gameTimerVisibility;

            CurrentSessionState = SessionState.Precountdown;
        }

        protected void SetSessionState(SessionState newState)
        {
            Debug.Log(MTString.Format("[GameSession] Changing state from {0} to {1}", CurrentSessionState, newState));

            // Listeners run after the new state is set but before _timeInState resets and before
            // HandleSessionStateChanged, so they see the new state with the old time in state.
            CurrentSessionState = newState;
            OnGameSessionStateChange?.Invoke();
            _timeInState = 0.0f;

            HandleSessionStateChanged(newState);
        }

        /// <summary>
        /// Derived classes can override this method to perform an action when the session state changes
        /// </summary>
        protected virtual void HandleSessionStateChanged(SessionState newState)
        {
        }

        private void SwitchToPlayingState()
        {
            RoundTimerPaused = false;
            // Fixed when Playing begins. Later end time changes alter the time remaining, but not
            // this length or the divisor of the proportions.
            _defaultRoundLength = _endRoundTime - _startRoundTime;
            SetSessionState(SessionState.Playing);

            // From Playing on, physics runs automatically, so _physicsSimulator must be set by
            // this point.
            _physicsSimulator.RunAutomatically = true;
            GDbg.assert(IsGamePlaying);

            OnSwitchToPlayingState();
        }

        protected virtual void OnSwitchToPlayingState()
        {
        }

        protected virtual void OnStartCountdown()
        {
        }

        public void StartCountdown()
        {
            GDbg.assert(CurrentSessionState == SessionState.Precountdown,
                $"State expected to be Precountdown, was actually {CurrentSessionState}");

            SetSessionState(SessionState.Countdown);

            OnStartCountdown();
        }

        public void SetPhysicsSimulator (PhysicsSimulator physicsSimulator)
        {
            _physicsSimulator = physicsSimulator;
        }

        // Forcibly sets the pause state of the game (which is intended for use during debugging).
        // Differs from framework's GameSession.ClockPaused which is expected to be set by server
        // to guarantee all players are in sync.
        public void SetGameSessionPaused(bool isPaused)
        {
            GDbg.assert(_physicsSimulator != null, $"No Physics Simulator available when trying to pause physics");
            // Pausing stops automatic physics, sets every tracked animator's speed to 0 and
            // deactivates tracked motor agents. Unpausing sets the speed to 1 and reactivates
            // them.
            _physicsSimulator.RunAutomatically = !isPaused;
            if (_animatorComponentTracker != null)
            {
                _animatorComponentTracker.ForEachInstance(animator => { animator.speed = isPaused ? 0.0f : 1.0f; });
            }
            if (_motorAgentTracker != null)
            {
                _motorAgentTracker.ForEachInstance(motorAgent => { motorAgent.SetActive(!isPaused); });
            }

            IsPaused = isPaused;
        }
        
        public void StepPhysics(int numSteps)
        {
            _physicsSimulator.StepPhysics(numSteps);
        }

        public void StepPhysicsDuration(float duration)
        {
            _physicsSimulator.StepPhysicsDuration(duration);
        }
        
        protected SpawnedComponentTracker<Animator> _animatorComponentTracker = null;
        protected SpawnedComponentTracker<CGCharacter.MotorSystem.MotorAgent> _motorAgentTracker = null;
        private PhysicsSimulator _physicsSimulator = null;

        protected void Update()
        {
            if (IsPaused)
            {
                // Keeping _lastTime current while paused means the paused span is not counted when
                // updates resume.
                _lastTime = DateTime.UtcNow;
                return;
            }
            _currentTime = DateTime.UtcNow;
            // Real seconds elapsed since the previous Update.
            float deltaMs = (float)(_currentTime - _lastTime).TotalSeconds;
            _lastTime = _currentTime;

            _timeInState += deltaMs;
            switch (CurrentSessionState)
            {
            case SessionState.Precountdown:
                break;
            case SessionState.Countdown:
                    // While ClockPaused is set in Countdown, the start and end times both move
                    // forward by the step, so the remaining countdown and the round length are
                    // unchanged even though the clock runs.
                    _sessionClock += deltaMs;
                    if (ClockPaused)
                    {
                        _startRoundTime += deltaMs;
                        IncreasePlayingTime(deltaMs);
                    }
                    else
                    {
                        // Example: with a start time of 0 and the clock at -5, the switch to
                        // Playing happens on the first unpaused Update at or past 0.
                        if (SimulationTimeRound >= _startRoundTime)
                        {
                            SwitchToPlayingState();
                        }
                    }

                    break;
                case SessionState.Playing:
                    _sessionClock += deltaMs;
                    if (ClockPaused)
                    {
                        // Either pause pushes the end time forward by the step, so the time
                        // remaining holds steady while the clock keeps running. RoundTimerPaused
                        // is checked only when ClockPaused is false.
                        IncreasePlayingTime(deltaMs);
                    }
                    else if (RoundTimerPaused)
                    {
                        IncreasePlayingTime(deltaMs);
                    }
                    
                    break;
                case SessionState.GameOver:
                    // handled by GameSessionSimulator
                    break;
                case SessionState.Results:
                    // handled by other classes
                    break;
                case SessionState.Finished:
                    // handled by other classes
                    break;

                default:
                    {
                        Debug.LogError("Unexpected CurrentSessionState=" + CurrentSessionState);
                        break;
                    }
            }

        }

        public void FixedUpdate(float fixedDeltaTime)
        {
            // Only Playing advances this clock, so SimulationFixedTime keeps its last value from
            // GameOver on.
            if (CurrentSessionState == SessionState.Playing)
            {
                // the value tracked for CommonGameSimulationData
                _discreteSessionClock += fixedDeltaTime;
            }
        }

        /// <summary>
        /// Reactivates every tracked motor agent. Physics and animator speeds are left as they are.
        /// </summary>
        public void EndSession()
        {
            if (_motorAgentTracker != null)
            {
                // reenable the motor agents as the game is ending.
                _motorAgentTracker.ForEachInstance(motorAgent => { motorAgent.SetActive(true); });
            }
        }
    }
}
