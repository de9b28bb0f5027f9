/*
 * Steps through a list of timed events on each fixed step, passing each one a progress value from
 * 0 to 1 and calling start and end hooks when it moves between steps. In Normal mode the list runs
 * continuously after an initial delay. In Triggered mode it makes one full pass for each trigger
 * received, counted in _unhandledTriggersReceived. A cooldown set through SetCooldown replaces the
 * duration of any step whose persistent listeners include a method named Wait. At the end of the
 * list it loops when repeating or triggered, and otherwise removes itself.
 */
using System;
using System.Collections.Generic;
using FG.Common;
using UnityEngine;
using UnityEngine.Events;

using MIVAREX.Utility;

namespace Levels.Obstacles
{
public class COMMON_Sequence: FGBehaviour, IParameterStartDelayResponder, IParameterCooldownResponder
{
    public enum SequenceMode
    {
        Normal,
        Triggered
    }

    [SerializeField] private SequenceMode _sequenceMode = SequenceMode.Normal;
    
    [SerializeField] private float _initialDelayTime = 0.0f;
    
    /// <summary>
    /// Awake copies this into the current index; StopSequence and ResetState both reset to 0
    /// instead.
    /// </summary>
    [SerializeField] private int _initialSequenceIndex = 0;

    [SerializeField] private bool _repeatSequence;
    [SerializeField] private List<SequenceEvent> sequence;

    private int _currentSequenceIndex = 0;
    private float _currentSequenceTimeElapsed = 0f;
    /// <summary>
    /// Added to the elapsed time of the current step only; it is set by ActivateTrigger(offset) and
    /// cleared at each step change, so a trigger can start partway through a step.
    /// </summary>
    private float _currentSequenceTimeElapsedOffset = 0f;
    private float _initialDelayTimeElapsed = 0f;
    private int _unhandledTriggersReceived = 0;
    private bool _isFirstSequence = false; 

    private SequenceEvent _currentSequenceEvent;
    private int _sequenceEventCount;
    private bool _hasSequenceStarted = false;
    /// <summary>
    /// -1 means no override; any value of 0 or more replaces the duration of Wait steps.
    /// </summary>
    private float _creativeCooldown = -1;

    /// <summary>
    /// Matched by name against persistent listeners in DoSequenceIteration, which is why the empty
    /// public Wait method exists.
    /// </summary>
    private const string _waitMethodName = "Wait";

    public SequenceMode SequenceModeType => _sequenceMode;

    private void Awake()
    {
        _sequenceEventCount = sequence.Count;
        // An empty list would make the sequence[...] lookups throw once a step starts.
        GDbg.assert(_sequenceEventCount > 0, "[COMMON_Sequence] [" + gameObject.name + "] Must have more than a single sequence event", this);
        _currentSequenceIndex = _initialSequenceIndex;
    }

    private void FixedUpdate()
    {
        if (!CanExecute)
            return;
        
        // initial delay
        
        if (_initialDelayTimeElapsed < _initialDelayTime)
        {
            // The step on which the delay finishes does not also advance the sequence.
            HandleInitialDelay();
            return;
        }

        // In Triggered mode nothing runs until at least one trigger is pending.
        if (_sequenceMode == SequenceMode.Normal || (_sequenceMode == SequenceMode.Triggered && _unhandledTriggersReceived > 0))
        {
            if (!_hasSequenceStarted)
            {
                InitialiseSequenceStart();   
            }

            _currentSequenceTimeElapsed += GameState.SimulationFixedDeltaTime;
            DoSequenceIteration();
        }
    }

    private void InitialiseSequenceStart()
    {
        // The sequence starts at the current index; the initial index set in Awake chooses the
        // first step.
        _currentSequenceEvent = sequence[_currentSequenceIndex];
        _currentSequenceEvent.OnSequenceStepStart.Invoke();
        _hasSequenceStarted = true;
        _isFirstSequence = true;
        _currentSequenceTimeElapsed = 0f;
    }

    private void HandleInitialDelay()
    {
        _initialDelayTimeElapsed += GameState.SimulationFixedDeltaTime;
        if (_initialDelayTimeElapsed > _initialDelayTime)
        {
            _currentSequenceTimeElapsed = _initialDelayTimeElapsed - _initialDelayTime;
        }
    }

    private void DoSequenceIteration()
    {
        float duration = 0;
        // Only listeners assigned in the inspector are persistent; listeners added at runtime are
        // not scanned.
        var persistentEventCount = _currentSequenceEvent.Event.GetPersistentEventCount();
        var containsWaitMethod = false;
        for (var eventIndex = 0; eventIndex < persistentEventCount; eventIndex++)
        {
            if (_currentSequenceEvent.Event.GetPersistentMethodName(eventIndex) == _waitMethodName)
            {
                containsWaitMethod = true;
                break;
            }
        }

        var overrideWaitDuration = containsWaitMethod && _creativeCooldown >= 0;
        // The first step after a start uses its own Duration, or zero when overridden, so an
        // overridden Wait step finishes at once.
        if (_isFirstSequence)
        {
            _isFirstSequence = false;
            duration = overrideWaitDuration ? 0 : _currentSequenceEvent.Duration;
        }
        else
        {
            duration = overrideWaitDuration ? _creativeCooldown : _currentSequenceEvent.Duration;
        }

        float progress;
        // A zero duration gives progress 1 and ends the step in the same call, which also avoids
        // dividing by zero.
        if (duration.Equals(0))
        {
            progress = 1;
        }
        else
        {
            // Example: a duration of 2 with 0.5 elapsed and a 0.5 offset gives a progress of 0.5.
            progress = Mathf.Clamp01((_currentSequenceTimeElapsed+_currentSequenceTimeElapsedOffset) / duration);
        }
        
        _currentSequenceEvent.Event.Invoke(progress);
        
        if (_currentSequenceTimeElapsed + _currentSequenceTimeElapsedOffset >= duration)
        {
            MoveToNextSequenceEvent(duration);
        }
    }

    private void MoveToNextSequenceEvent(float previousSequenceDuration)
    {
        // Subtracting rather than zeroing keeps the overshoot: a duration of 2 with 2.3 elapsed
        // leaves 0.3 for the next step.
        _currentSequenceTimeElapsed -= previousSequenceDuration;
        _currentSequenceIndex++;
        _currentSequenceTimeElapsedOffset = 0;

        if (_currentSequenceIndex == _sequenceEventCount)
        {
            if (_repeatSequence || _sequenceMode == SequenceMode.Triggered)
            {
                _currentSequenceIndex = 0;
                // In a repeating Normal sequence this counter goes below zero, but it is only read
                // in Triggered mode.
                _unhandledTriggersReceived--;

                if (_sequenceMode == SequenceMode.Triggered)
                {
                    // A triggered pass ends here; the next pending trigger restarts from index 0
                    // through InitialiseSequenceStart.
                    _currentSequenceEvent.OnSequenceStepEnd.Invoke();
                    _hasSequenceStarted = false;
                    return;
                }
            }
            else
            {
                // A non-repeating Normal sequence removes the component without calling the last
                // step's end hook.
                Destroy(this);
                return;
            }
        }

        _currentSequenceEvent.OnSequenceStepEnd.Invoke();
        _currentSequenceEvent = sequence[_currentSequenceIndex];
        _currentSequenceEvent.OnSequenceStepStart.Invoke();
        
        // Evaluates the next step in the same fixed step, so zero-duration steps chain through,
        // each using the remaining elapsed time.
        DoSequenceIteration();
    }

    public void Wait(float proportion)
    {
    }

    public void ActivateTrigger()
    {
        _unhandledTriggersReceived++;
    }

    public void ActivateTrigger(float offset)
    {
        _currentSequenceTimeElapsedOffset = offset;
        ActivateTrigger();
    }

    public void RushToNextSequenceEvent()
    {
        // Ends the current step by subtracting its configured Duration, not the cooldown; before
        // any step has started, this counts as a trigger instead.
        if (_currentSequenceEvent != null)
            MoveToNextSequenceEvent(_currentSequenceEvent.Duration);
        else
            this.ActivateTrigger();
    }

    public void StopSequence()
    {
        // Elapsed time and the current event are left as they are; InitialiseSequenceStart resets
        // them on the next start.
        _currentSequenceIndex = 0;
        _unhandledTriggersReceived = 0;
        _hasSequenceStarted = false;
    }

    public float GetSequenceEventDuration(int sequenceEventIndex)
    {
        return sequence[sequenceEventIndex].Duration;
    }

    public float GetSequenceCurrentEventDuration()
    {
        return GetSequenceEventDuration(_currentSequenceIndex);
    }

    public void ResetState()
    {
        // reset state for the begining
        _initialDelayTimeElapsed = 0f;
        // Pending triggers and the offset are kept, so in Triggered mode a pending trigger
        // restarts the run after the delay.
        _currentSequenceEvent = sequence[0];
        _hasSequenceStarted = false;
        _isFirstSequence = false;
        _currentSequenceTimeElapsed = 0f;
        _currentSequenceIndex = 0;
    }

    public void SetStartDelay(float startDelay)
    {
        _initialDelayTime = startDelay;
    }

    public void SetCooldown(float cooldown)
    {
        _creativeCooldown = cooldown;
    }

    public void SetRandomCooldown(float minCooldown, float maxCooldown)
    {
    }
}
}
