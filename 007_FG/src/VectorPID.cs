/*
 * PID controller for Vector3 values, applying the same gains to each axis. One Update overload
 * computes the error as setpoint minus actual, and the other takes the error directly. Both
 * overloads share the integral and last-error state, so mixing them feeds one history. The first
 * call after creation or Reset compares against a zero error, and a timeFrame of zero gives
 * infinite or NaN derivatives.
 */
using System;
using UnityEngine;

[Serializable]
public class VectorPID
{
    public float pFactor;
    public float iFactor;
    public float dFactor;

    private Vector3 _integral = new Vector3(0, 0, 0);
    private Vector3 _lastError = new Vector3(0, 0, 0);

    public Vector3 Update(Vector3 setpoint, Vector3 actual, float timeFrame)
    {
        Vector3 present = setpoint - actual;
        _integral += present * timeFrame;
        Vector3 deriv = (present - _lastError) / timeFrame;
        _lastError = present;
        return present * pFactor + _integral * iFactor + deriv * dFactor;
    }

    public Vector3 Update(Vector3 error, float timeFrame)
    {
        _integral += error * timeFrame;
        Vector3 deriv = (error - _lastError) / timeFrame;
        _lastError = error;
        return error * pFactor + _integral * iFactor + deriv * dFactor;
    }

    public void Reset()
    {
        _lastError = Vector3.zero;
        _integral = Vector3.zero;
    }
}
