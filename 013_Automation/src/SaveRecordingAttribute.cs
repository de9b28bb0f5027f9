/*
 * Declares a marker attribute with no data that can only be applied to methods.
 */
using System;

[AttributeUsage(AttributeTargets.Method)]
public class SaveRecordingAttribute : Attribute
{
    public SaveRecordingAttribute()
    {
    }
}
