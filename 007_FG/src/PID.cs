/*
 * Scalar PID controller: each Update takes the error as setpoint minus actual, adds error times
 * timeFrame to the integral, and divides the change from the last error by timeFrame for the
 * derivative. The first Update after creation or Reset compares against an error of zero, and a
 * timeFrame of zero makes the derivative infinite or NaN.
 */
using System;
using UnityEngine;

[Serializable]
public class PID
{
    public float pFactor;
    public float iFactor;
    public float dFactor;
 
    private float integral;
    private float lastError;
 
    public PID(float pFactor, float iFactor, float dFactor)
    {
        this.pFactor = pFactor;
        this.iFactor = iFactor;
        this.dFactor = dFactor;
    }
 
    public float Update(float setpoint, float actual, float timeFrame)
    {
        float present = setpoint - actual;
        integral += present * timeFrame;
        float deriv = (present - lastError) / timeFrame;
        lastError = present;
        return present * pFactor + integral * iFactor + deriv * dFactor;
    }

    public void Reset()
    {
        integral = 0f;
        lastError = 0f;
    }
}
