/*
 * A coroutine wait that ends after a duration or as soon as a condition returns true, whichever
 * comes first.
 */
using System;
using System.Collections;
using UnityEngine;

public class WaitForSecondsOrCondition : IEnumerator
{
    public float Duration { get; private set; }
    public Func<bool> Condition { get; private set; }

    public object Current => null;

    /// <summary>
    /// Null until the first MoveNext, so timing starts when the coroutine first polls the wait, not
    /// at construction.
    /// </summary>
    private float? _startTime;

    public float ElapsedSeconds => (Time.time - _startTime) ?? 0f;

    public WaitForSecondsOrCondition(float seconds, Func<bool> condition)
    {
        Duration = seconds;
        Condition = condition;
        Reset();
    }

    public bool MoveNext()
    {
        if (!_startTime.HasValue)
        {
            _startTime = Time.time;
        }

        // Calling Reset on finish lets the same instance be yielded again.
        if (ElapsedSeconds > Duration || Condition())
        {
            Reset();
            return false;
        }

        return true;
    }

    public void Reset()
    {
        _startTime = null;
    }
}
