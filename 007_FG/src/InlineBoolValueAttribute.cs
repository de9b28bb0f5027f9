/*
 * Inspector property attribute holding one flag, true by default, that marks the value disabled
 * while its bool is false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MIVAREX.Utility;
using UnityEngine;
using Object = System.Object;

public class InlineBoolValueAttribute : PropertyAttribute
{
    public bool DisableValueIfBoolFalse { get; private set; }
    public InlineBoolValueAttribute(bool disableValueIfboolFalse = true)
    {
        DisableValueIfBoolFalse = disableValueIfboolFalse;
    }
}
