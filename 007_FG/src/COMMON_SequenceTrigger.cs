/*
 * Serializable step data for a timed sequence; TimedEvent gives Unity a serializable float event.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class SequenceEvent
{
    public float Duration;
    public TimedEvent Event;
    public UnityEvent OnSequenceStepStart;
    public UnityEvent OnSequenceStepEnd;
}

[System.Serializable]
public class TimedEvent : UnityEvent<float> { }
