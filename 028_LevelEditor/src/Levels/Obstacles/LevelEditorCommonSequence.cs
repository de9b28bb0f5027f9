/*
 * Plays a list of timed SequenceEvents in order while the child LevelEditorActiveObjectBase is
 * active or a finishing move is underway. FixedUpdate first waits out an optional initial delay.
 * After that, it advances time and calls DoSequenceIteration: on every tick in Normal mode, and in
 * Triggered mode only while triggers are pending. DoSequenceIteration reports progress from 0 to 1
 * to the current step and moves on once the step's Duration has passed. At the end of the list the
 * sequence loops if repeating or triggered; otherwise the component destroys itself. ApplySpeed
 * and SetDuration rewrite step durations.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Albenia.Framework;
using Levels.Obstacles;
using Debug = System.Diagnostics.Debug;

namespace Levels.Obstacles
{
    public class LevelEditorCommonSequence : FGBehaviour
    {
        #region Fields

        [SerializeField]
        private SequenceMode _sequenceMode = SequenceMode.Normal;
        [SerializeField]
        private bool _repeatSequence;
        [SerializeField]
        private float _initialDelayTime = 0;
        [SerializeField]
        private List<SequenceEvent> _sequence;
        [SerializeField]
        [Tooltip("Sequence indexes that the speed parameter should apply to")]
        private List<int> _speedModifiableSequenceIndexes;

        private SequenceEvent _currentSequenceEvent;
        /// <summary>
        /// Captured once in Awake. Steps added to or removed from _sequence afterwards are not seen
        /// by the end-of-list check.
        /// </summary>
        private int _sequenceEventCount;
        private int _currentSequenceIndex = 0;
        /// <summary>
        /// Time spent in the current step. Overshoot carries into the next step instead of being
        /// lost.
        /// </summary>
        private float _currentSequenceTimeElapsed = 0;
        private float _initialDelayTimeElapsed = 0;
        private bool _hasSequenceStarted;
        private LevelEditorActiveObjectBase _activeObjectBase;
        /// <summary>
        /// Each ActivateTrigger adds one, and each completed pass in Triggered mode uses one. At
        /// zero, a triggered sequence pauses in FixedUpdate.
        /// </summary>
        private int _unhandledTriggersReceived = 0;
        /// <summary>
        /// When set, the sequence keeps running after the object becomes inactive until the current
        /// step's time is up. The flag then clears without advancing, so an inactive object stops
        /// there.
        /// </summary>
        private bool _finishingMovement = false;
        
        private float _baseSpeed = 2f;

        #endregion

        #region Public Methods

        public SequenceMode SequenceModeType => _sequenceMode;
        
        public void Wait(float proportion)
        {
        }
        
        public void ActivateTrigger()
        {
            _unhandledTriggersReceived++;
        }

        public void StartFinishing()
        {
            _finishingMovement = true;
        }
        
        private bool IsFinishingMovement()
        {
            return _finishingMovement;
        }

        /// <summary>
        /// Leaves the step index and trigger count alone. The next run calls
        /// InitialiseSequenceStart, which goes back to step 0, and the initial delay is waited out
        /// again.
        /// </summary>
        public void ResetSequence()
        {
            _hasSequenceStarted = false;
            _initialDelayTimeElapsed = 0;
            _currentSequenceTimeElapsed = 0;
        }

        /// <summary>
        /// If baseSpeed is true, 2 × multiplier becomes the new base and is applied. Otherwise the
        /// current base is scaled but not stored. Example: ApplySpeed(1.5, true) sets the base and
        /// durations to 3, and a following ApplySpeed(0.5, false) gives 1.5 while keeping the base
        /// at 3. A larger multiplier means longer steps.
        /// </summary>
        public void ApplySpeed(float multiplier, bool baseSpeed)
        {
            float duration;

            if (baseSpeed)
            {
                duration = _baseSpeed = 2 * multiplier;
            }
            else
            {
                duration = _baseSpeed * multiplier;
            }

            foreach (int index in _speedModifiableSequenceIndexes)
            {
                // Indexes past the end of the list are skipped rather than throwing.
                if (index > _sequence.Count - 1)
                    continue;
                
                _sequence[index].Duration = duration;
            }
        }

        /// <summary>
        /// The index is not checked, so an out-of-range index throws ArgumentOutOfRangeException.
        /// </summary>
        public void SetDuration(int index, float duration)
        {
            _sequence[index].Duration = duration;
        }
        
        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            _sequenceEventCount = _sequence.Count;
            GDbg.assert(_sequenceEventCount > 0, $"[COMMON_Sequence] Must have more than a single sequence event");
            // The lookup searches this object and its children. FixedUpdate does nothing if none
            // is found.
            _activeObjectBase = GetComponentInChildren<LevelEditorActiveObjectBase>();
        }

        private void FixedUpdate()
        {
            if (_activeObjectBase.IsNotNull() && (_activeObjectBase.IsObjectCurrentlyActive() || IsFinishingMovement()))
            {
                // The initial delay must finish before any step starts, including in Triggered
                // mode.
                if (_initialDelayTimeElapsed < _initialDelayTime)
                {
                    HandleInitialDelay();
                    return;
                }

                if (_sequenceMode == SequenceMode.Normal || (_sequenceMode == SequenceMode.Triggered && _unhandledTriggersReceived > 0))
                {
                    if (!_hasSequenceStarted)
                    {
                        InitialiseSequenceStart();
                    }
                    
                    // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so timing
                    // follows physics ticks.
                    _currentSequenceTimeElapsed += Time.deltaTime;

                    DoSequenceIteration();
                }
            }
        }

        private void InitialiseSequenceStart()
        {
            _currentSequenceIndex = 0;
            _currentSequenceEvent = _sequence[0];
            // OnSequenceStepStart fires for step 0 before its first progress update.
            _currentSequenceEvent.OnSequenceStepStart.Invoke();
            _hasSequenceStarted = true;
        }

        private void HandleInitialDelay()
        {
            // The method returns right after accumulating, so the first step only begins on the
            // next fixed step.
            _initialDelayTimeElapsed += Time.deltaTime;

            // Once we are past the actual delay time, add the remnants to the currentSequenceTimeElapsed
            if (_initialDelayTimeElapsed > _initialDelayTime)
            {
                _currentSequenceTimeElapsed = _initialDelayTimeElapsed - _initialDelayTime;
            }
        }

        private void DoSequenceIteration()
        {
            float timeProportion;
            float previousSequenceDuration = _currentSequenceEvent.Duration;
            // A zero Duration counts as complete at once (proportion 1), which avoids dividing by
            // zero. Such a step then finishes on the same tick.
            if (previousSequenceDuration.Equals(0))
            {
                timeProportion = 1;
            }
            else
            {
                // Example: Duration 2 with 0.5 elapsed gives 0.25. Progress is clamped at 1 once
                // time passes the duration.
                timeProportion = Mathf.Clamp(_currentSequenceTimeElapsed / previousSequenceDuration, 0, 1);
            }

            _currentSequenceEvent.Event.Invoke(timeProportion);

            if (_currentSequenceTimeElapsed >= previousSequenceDuration)
            {
                if (IsFinishingMovement())
                {
                    _finishingMovement = false;
                }
                else MoveToNextSequenceEvent(previousSequenceDuration);
            }
        }
        private void MoveToNextSequenceEvent(float previousSequenceDuration)
        {
            // Example: with durations 1 and 2 and 1.3 elapsed, the next step starts at 0.3 and its
            // first progress value is 0.15.
            _currentSequenceTimeElapsed -= previousSequenceDuration;
            _currentSequenceIndex++;

            if (_currentSequenceIndex == _sequenceEventCount)
            {
                // A triggered sequence always loops, whatever _repeatSequence is set to. Wrapping
                // back to step 0 also uses one pending trigger.
                if (_repeatSequence || _sequenceMode == SequenceMode.Triggered)
                {
                    _currentSequenceIndex = 0;
                    _unhandledTriggersReceived--;
                }
                else
                {
                    // Destroy(this) removes only this component. Because of the early return, the
                    // last step's OnSequenceStepEnd is not invoked here.
                    Destroy(this);
                    return;
                }
            }

            _currentSequenceEvent.OnSequenceStepEnd.Invoke();
            _currentSequenceEvent = _sequence[_currentSequenceIndex];
            _currentSequenceEvent.OnSequenceStepStart.Invoke();

            // The recursive call lets a single tick pass through several steps when the elapsed
            // time exceeds more than one duration.
            DoSequenceIteration();
        }
        #endregion

        public enum SequenceMode
        {
            Normal,
            Triggered,
        }
    }
}
