/*
 * Declares a marker attribute with no data that can only be applied to methods.
 */
using System;

[AttributeUsage(AttributeTargets.Method)]
public class DisableRecordingAttribute : Attribute
{
    public DisableRecordingAttribute()
    {
    }
}
