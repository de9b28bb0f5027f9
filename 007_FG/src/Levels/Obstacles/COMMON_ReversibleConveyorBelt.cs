/*
 * Drives a conveyor belt through a repeating cycle of accelerating, holding full speed,
 * decelerating and pausing, and turns it the other way each time a pause ends. Each Update
 * subtracts the simulation delta from a shared countdown and passes control to the current state
 * object. That state writes speed and scroll values back through SetStateProgressionValue and,
 * when its test passes, loads the next countdown and swaps in the next state. For the interaction
 * type, the full-speed state waits for OnButtonPressed instead of the timer. During each pause a
 * coroutine blends a shader value toward the coming direction.
 */
using System;
using System.Collections;
using FG.Common;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_ReversibleConveyorBelt : COMMON_ConveyorBelt
    {
        public bool IsMovingForward => _currentDirection == Direction.Forwards;
        public bool IsMovingBackwards => _currentDirection == Direction.Backwards;
    
        [SerializeField] private ConveyorType _type;
        [SerializeField] private Direction _startingDirection;
        [SerializeField] private float _maxSpeed;
        [SerializeField] private float _acceleratingDuration;
        [SerializeField] private float _maxSpeedDuration;
        [SerializeField] private float _deceleratingDuration;
        [SerializeField] private float _pausedDuration;
        [SerializeField] private AnimationCurve _acceleratingCurve;
        [SerializeField] private COMMON_Button _button;
        [SerializeField] private ReversibleConveyorAudio _reversibleConveyorAudio;
        
        /// <summary>
        /// Countdown in simulation seconds until the current state may advance; each state's
        /// MoveToNextState reloads it with the duration of the state that follows.
        /// </summary>
        private float _timeForNextState;
        private ReversibleConveyorBeltState _currentState;
        private Direction _currentDirection;
        /// <summary>
        /// Survives the Neutral pause so Paused knows which way to turn; it keeps its default of
        /// Forwards until set, so a belt that starts Neutral first accelerates Backwards.
        /// </summary>
        private Direction _lastMovingDirection;
        /// <summary>
        /// Inspector scroll rate, captured before CheckInitialDirection overwrites
        /// _visualScrollScalar; progression values scale from zero up to this copy.
        /// </summary>
        private float _originalVisualScrollScalar;
        private float _progressionValue;
        
        private float _shaderTransitionValue;
        /// <summary>
        /// Shader property that blends the belt visuals between the Forwards value 1 and the
        /// Backwards value 0.
        /// </summary>
        private readonly int ShaderTransitionValueId = Shader.PropertyToID("_TransitionValue");
        private const float ShaderForwardValue = 1;
        private const float ShaderBackwardsValue = 0;
        /// <summary>
        /// Running blend coroutine, kept so that a new pause can stop the old blend before starting
        /// another.
        /// </summary>
        private Coroutine _shaderTransitionRoutine;

        protected override void Awake()
        {
            base.Awake();
            // A Random starting direction returns early from SetDirection, so until
            // HandleRandomisation runs the belt keeps the default Forwards direction.
            SetDirection(_startingDirection, true);
            _originalVisualScrollScalar = _visualScrollScalar;
            CheckInitialDirection();

            
            // Zeroed after the initial state is chosen, so the first full-speed countdown still
            // uses the inspector value; the interaction Max state ignores the countdown, and later
            // Accelerating-to-Max transitions load zero.
            if(_type == ConveyorType.ReversibleByInteraction)
                _maxSpeedDuration = 0;
        }

        private Material GetFirstConveyorSharedMaterial()
        {
            Material sharedMat = null;
            if(!_conveyorRenderers.IsNullOrEmpty())
                sharedMat = _conveyorRenderers[0].sharedMaterial;
            return sharedMat;
        }

        /// <summary>
        /// Only a Random starting direction is rerolled: the drawn integer is cast onto the enum
        /// order Forwards 0, Neutral 1, Backwards 2, and the state, speed and countdown are rebuilt
        /// to match.
        /// </summary>
        public override string HandleRandomisation(FGRandom rand) {
            if (_startingDirection == Direction.Random) {
                SetDirection((Direction)rand.Range(0, 3), true);
                CheckInitialDirection();
                return $"Conveyor direction: {_currentDirection}";

            }

            
            
            return "";
        }

        protected override void Update()
        {
            // The countdown and the states freeze while the game is not playing; base.Update runs
            // after the state has written this frame's speed and scroll scalar.
            if (!GameState.IsGamePlaying) {
                return;
            }
            _timeForNextState -= GameState.SimulationDeltaTime;
            _currentState.Update(this);
            base.Update();
        }

        /// <summary>
        /// Forwarded to the current state; only Max reacts, and only for the interaction type.
        /// </summary>
        public void OnButtonPressed()
        {
            _currentState.OnButtonPressed(this);
        }

        /// <summary>
        /// Maps a 0..1 progression to speed and scroll rate, then signs the speed by direction:
        /// with _maxSpeed 4 and value 0.5 the speed is 2, or -2 going Backwards, and the audio
        /// receives 0.5.
        /// </summary>
        private void SetStateProgressionValue(float value)
        {
            _speed = Mathf.Lerp(0, _maxSpeed, value);
            _visualScrollScalar = Mathf.Lerp(0, _originalVisualScrollScalar, value);

            if (_currentDirection == Direction.Backwards)
            {
                _speed *= -1;
            }

            if (_reversibleConveyorAudio != null)
            {
                _reversibleConveyorAudio.SetSpeed(Mathf.Abs(_speed) / _maxSpeed);
            }
        }

        /// <summary>
        /// Builds a fresh state object on every transition; T needs a public parameterless
        /// constructor, which each nested state has by default.
        /// </summary>
        private void ChangeState<T>() where T : ReversibleConveyorBeltState
        {
            _currentState = (T)Activator.CreateInstance(typeof(T));
        }

        /// <summary>
        /// Sets a state, speed and countdown that match the direction without running an
        /// acceleration: Forwards and Backwards start in Max at full speed, and anything else
        /// starts Paused at rest.
        /// </summary>
        private void CheckInitialDirection() //Used on Awake to set inital current state
        {
            if (_currentDirection == Direction.Forwards)
            {
                // Checking for inital direction will make current state automatically Forwards
                ChangeState<Max>();
                
                // Ensure speed is set correctly if starting Forwards
                _speed = _maxSpeed;
                _visualScrollScalar = _originalVisualScrollScalar;

                // Ensure time for next state is set correctly
                _timeForNextState = _maxSpeedDuration;
                return;
            }

            if (_currentDirection == Direction.Backwards) {
                // Checking for inital direction will make current state automatically Backwards
                ChangeState<Max>();
                
                // Ensure speed is set correctly if starting Backwards
                _speed = -_maxSpeed;
                _visualScrollScalar = -_originalVisualScrollScalar;
                
                // Ensure time for next state is set correctly
                _timeForNextState = _maxSpeedDuration;

                return;
            }
            
            ChangeState<Paused>();
            
            // Ensure speed is set correctly if starting Paused
            _speed = 0;
            _visualScrollScalar = 0;

            _timeForNextState = _pausedDuration;
        }

        private void SetDirection(Direction direction, bool settingStartingDirection = false)
        {

            // Neutral starts the pause blend; the moving directions only record themselves so that
            // the pause after them knows which way to turn.
            switch (direction) {
                case Direction.Forwards: 
                    _lastMovingDirection = Direction.Forwards;
                    break;
                case Direction.Neutral:
                    if (_shaderTransitionRoutine != null) 
                        StopCoroutine(_shaderTransitionRoutine);
                    
                    // Aims at the value of the direction the belt is about to take, since Paused
                    // turns to the opposite of the last moving direction.
                    float shaderValueTarget = _lastMovingDirection == Direction.Forwards ? ShaderBackwardsValue : ShaderForwardValue;
                    _shaderTransitionRoutine = StartCoroutine(ProgressCoveyorTilingAmount(direction: direction,
                        duration: _pausedDuration,
                        transitionTarget: shaderValueTarget));

                    
                    break;
                case Direction.Backwards:
                    _lastMovingDirection = Direction.Backwards;
                    break;
                case Direction.Random:
                    // Random is not a real direction and leaves every field unchanged.
                    return;
            }

            _currentDirection = direction;
            
            // Startup snaps the shader straight to the current direction; Neutral falls on the
            // Backwards value here.
            if (settingStartingDirection) {
                SetAndUpdatePropertyBlockTransitionValue(_currentDirection == Direction.Forwards ? ShaderForwardValue : ShaderBackwardsValue);
            }
            
            // The direction-change sound plays only for runtime turns into a moving direction, not
            // at startup or when pausing.
            if (!settingStartingDirection && direction != Direction.Neutral && _reversibleConveyorAudio != null) {
                _reversibleConveyorAudio.ChangedDirection();
            }
        }

        /// <summary>
        /// Blends linearly from the property block's current value to the target over the duration
        /// in simulation time, one step per frame, then writes the target exactly; a zero duration
        /// skips the loop and writes the target at once.
        /// </summary>
        private IEnumerator ProgressCoveyorTilingAmount(Direction direction, float duration, float transitionTarget)
        {
            _shaderTransitionValue = _conveyorPropertyBlock.GetFloat(ShaderTransitionValueId);
            
            float startingValue = _shaderTransitionValue;
            float startTime = GameState.SimulationTime;
            while (GameState.SimulationTime < startTime + duration) {
                float normalizedTime = (GameState.SimulationTime - startTime) / duration;
                SetAndUpdatePropertyBlockTransitionValue(Mathf.Lerp(startingValue, transitionTarget, normalizedTime));
                yield return CoroutineUtils.WaitForEndOfFrame;
            }
            SetAndUpdatePropertyBlockTransitionValue(transitionTarget);


        }
        
        private void SetAndUpdatePropertyBlockTransitionValue(float value)
        {
            _conveyorPropertyBlock.SetFloat(ShaderTransitionValueId, value);
            SetAllConveyorPropertyBlocks();
        }
        
        private enum ConveyorType
        {
            Loop,
            ReversibleByInteraction
        }

        private enum Direction
        {
            Forwards,
            Neutral,
            Backwards,
            Random
        }

        /// <summary>
        /// Base of the state objects, which hold no data and work only on the conveyor passed in.
        /// </summary>
        private abstract class ReversibleConveyorBeltState
        {
            public abstract void MoveToNextState(COMMON_ReversibleConveyorBelt conveyor);
            
         
            /// <summary>
            /// Allows for extra buttons that aren't supported in base class
            /// </summary>
            /// <param name="conveyor"></param>
            public virtual void OnButtonPressed(COMMON_ReversibleConveyorBelt conveyor) {}

            /// <summary>
            /// Optional function. Not every state needs it but it always applied when the state is updated in the Update function.
            /// </summary>
            /// <param name="conveyor"></param>
            public virtual void SetProgressionValue(COMMON_ReversibleConveyorBelt conveyor) {}

            public virtual bool ShouldAutomaticallyMoveToNextState(COMMON_ReversibleConveyorBelt conveyor)
            {
                return conveyor._timeForNextState <= 0;
            }

            /// <summary>
            /// Progression is written before the transition test, so on the frame a state ends, its
            /// last value is still applied.
            /// </summary>
            public virtual void Update(COMMON_ReversibleConveyorBelt conveyor)
            {
                SetProgressionValue(conveyor);
                if (ShouldAutomaticallyMoveToNextState(conveyor))
                    MoveToNextState(conveyor);
            }
        }

        private class Accelerating : ReversibleConveyorBeltState
        {
            /// <summary>
            /// Entering Max; for the interaction type the button is reset so that it can be pressed
            /// again to start the next deceleration.
            /// </summary>
            public override void MoveToNextState(COMMON_ReversibleConveyorBelt conveyor)
            {
                conveyor._timeForNextState = conveyor._maxSpeedDuration;
                conveyor.ChangeState<Max>();
                if (conveyor._type == ConveyorType.ReversibleByInteraction)
                {
                    conveyor._button.ResetButton(conveyor.GameState.SimulationFixedTime);
                }
            }

            public override void SetProgressionValue(COMMON_ReversibleConveyorBelt conveyor)
            {
                // Progress grows as the countdown falls: with _acceleratingDuration 2 and 1.5 s
                // left, 1 - 0.75 gives 0.25, which the curve then reshapes.
                conveyor._progressionValue = Mathf.Clamp01(1 - (conveyor._timeForNextState / conveyor._acceleratingDuration));
                conveyor.SetStateProgressionValue(conveyor._acceleratingCurve.Evaluate(conveyor._progressionValue));
            }
        }

        private class Max : ReversibleConveyorBeltState
        {
            public override void MoveToNextState(COMMON_ReversibleConveyorBelt conveyor)
            {
                conveyor._timeForNextState = conveyor._deceleratingDuration;
                conveyor.ChangeState<Decelerating>();
            }

            public override void SetProgressionValue(COMMON_ReversibleConveyorBelt conveyor)
            {
                conveyor.SetStateProgressionValue(1);
            }

            /// <summary>
            /// The interaction type holds full speed until a button press; the loop type advances
            /// once the countdown drops strictly below zero.
            /// </summary>
            public override bool ShouldAutomaticallyMoveToNextState(COMMON_ReversibleConveyorBelt conveyor) {
                if(conveyor._type == ConveyorType.ReversibleByInteraction)
                    return false;
                
                return conveyor._timeForNextState < 0;
            }

            public override void OnButtonPressed(COMMON_ReversibleConveyorBelt conveyor)
            {
                // Calls through _currentState, which is this Max instance while it receives the
                // press.
                if(conveyor._type == ConveyorType.ReversibleByInteraction)
                    conveyor._currentState.MoveToNextState(conveyor);
            }
        }

        private class Decelerating : ReversibleConveyorBeltState
        {
            public override void MoveToNextState(COMMON_ReversibleConveyorBelt conveyor)
            {
                // Entering the pause sets the direction to Neutral, which starts the shader blend
                // over _pausedDuration.
                conveyor._timeForNextState = conveyor._pausedDuration;
                conveyor.SetDirection(Direction.Neutral);
                conveyor.ChangeState<Paused>();
            }

            public override void SetProgressionValue(COMMON_ReversibleConveyorBelt conveyor)
            {
                // Progress shrinks with the countdown and reuses the accelerating curve: with
                // _deceleratingDuration 2 and 0.5 s left, the curve is sampled at 0.25.
                conveyor._progressionValue = Mathf.Clamp01(conveyor._timeForNextState / conveyor._deceleratingDuration);
                conveyor.SetStateProgressionValue(conveyor._acceleratingCurve.Evaluate(conveyor._progressionValue));
            }
        }

        private class Paused : ReversibleConveyorBeltState
        {
            public override void MoveToNextState(COMMON_ReversibleConveyorBelt conveyor)
            {
                conveyor._timeForNextState = conveyor._acceleratingDuration;
                // Turns to the opposite of the last moving direction, which also plays the
                // direction-change sound.
                conveyor.SetDirection(conveyor._lastMovingDirection == Direction.Forwards ? Direction.Backwards : Direction.Forwards);
                conveyor.ChangeState<Accelerating>();
            }

            public override void SetProgressionValue(COMMON_ReversibleConveyorBelt conveyor)
            {
                conveyor.SetStateProgressionValue(0);
            }
        }
    }
}
