/*
 * Marks a field with an inspector property attribute that can carry a Type; Type stays null when
 * the parameterless constructor is used.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, Inherited = true)]
public class DefaultToFirstInstanceAttribute : PropertyAttribute
{
    public Type Type { get; private set; } = null;

    public DefaultToFirstInstanceAttribute()
    {
    }

    public DefaultToFirstInstanceAttribute(Type type)
    {
        Type = type;
    }
}
