using System;
using UnityEngine;

/// <summary>
/// Shows the field in the inspector only while the named member is true, or equals the given value.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class ShowIfAttribute : PropertyAttribute
{
    public string MemberName { get; }
    public object Value { get; }
    public bool HasValue { get; }

    public ShowIfAttribute(string memberName)
    {
        MemberName = memberName;
    }

    public ShowIfAttribute(string memberName, object value)
    {
        MemberName = memberName;
        Value = value;
        HasValue = true;
    }
}

/// <summary>
/// Hides the field in the inspector while the named member is true, or equals the given value.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HideIfAttribute : PropertyAttribute
{
    public string MemberName { get; }
    public object Value { get; }
    public bool HasValue { get; }

    public HideIfAttribute(string memberName)
    {
        MemberName = memberName;
    }

    public HideIfAttribute(string memberName, object value)
    {
        MemberName = memberName;
        Value = value;
        HasValue = true;
    }
}

/// <summary>
/// Marks a field whose change in the inspector makes the component validate itself again.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class OnValueChangedAttribute : PropertyAttribute
{
}

/// <summary>
/// Hides the field from the normal inspector; the debug inspector still shows it.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class HideInNormalInspectorAttribute : PropertyAttribute
{
}
