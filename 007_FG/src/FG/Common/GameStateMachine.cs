using System;
using MIVAREX.Utility;
using Debug = UnityEngine.Debug;

namespace FG.Common
{
    /**
     * A very simple state machine that provides a central point of "where am I" for the overall game.
     * Each displayed game screen is associated with one IGameState object instance which
     * tackles all the input for that screen and may replace the current state with another.
     **/
    public class GameStateMachine
    {
        
        /// <summary>
        /// One instance per displayed screen; the machine calls Initialise on activation and
        /// Teardown on replacement.
        /// </summary>
        public interface IGameState
        {
            // Called when this state is first activated. Setup GUI hierarchy/state here.
            void Initialise();
            void ProcessDebugInput();

            void ProcessInput();

            // This client was/has disconnected.
            void OnDisconnect();

            // Called once per frame, animate the screen etc
            void Update(float deltaTime);

            void FixedUpdate(float fixedDeltaTime);

            // Just before this state is removed
            void Teardown();
        }

        // callback when the state changes
        public event Action<IGameState> OnStateChanged;

        public IGameState CurrentState => _currentState;

        public bool IsInState<T>() where T : IGameState
        {
            return _currentState is T;
        }
        
        public void Update(float deltaTime)
        {
            // Order per frame: debug input, then normal input, then the state's own update.
            // Assumes a state has already been set.
            _currentState.ProcessDebugInput();
            _currentState.ProcessInput();
            _currentState.Update(deltaTime);
        }

        public void ReplaceCurrentState(IGameState newState)
        {
            bool triggerCallback = false;

            GDbg.assert(newState != null);
            if (newState == null)
            {
                Debug.LogError("[GameStateMachine] Trying to set state to null");
                return;
            }

            if (_currentState != null)
            {
                // Teardown old state
                try
                {
                    // A throwing Teardown is logged, not rethrown, so the new state is still
                    // installed.
                    _currentState.Teardown();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }

                // OnStateChanged fires only when the type changes; a new instance of the same
                // type, or the first state, raises no event.
                if (newState.GetType() != _currentState.GetType())
                {
                    triggerCallback = true;
                    Debug.LogFormat("[GameStateMachine] Replacing {0} with {1}", _currentState, newState);
                }
                else
                {
                    Debug.LogWarningFormat(
                        "[GameStateMachine] State is being replaced with a new instance of the same type: {0}",
                        newState);
                }
            }
            else
            {
                Debug.LogFormat("[GameStateMachine] Setting initial state to {0}", newState);
            }

            _currentState = newState;
            // Initialise runs before the callback, so listeners see a set-up state.
            _currentState.Initialise();

            if (triggerCallback)
            {
                OnStateChanged?.Invoke(newState);
            }

            CatapultAnalytics.NavigationEvent.TrackEvent(_currentState.ToString(), CatapultAnalyticsService.EventPriority.Low);
        }

        public void FixedUpdate(float fixedDeltaTime){
            _currentState.FixedUpdate(fixedDeltaTime); 
        }

        public void OnDisconnect()
        {
            _currentState.OnDisconnect();
        }

        private IGameState _currentState = null;
    }
}
