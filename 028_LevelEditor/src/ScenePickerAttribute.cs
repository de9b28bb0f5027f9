/*
 * Holds no data; it only marks a field so a matching Unity PropertyDrawer can change how the
 * inspector draws it.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class ScenePickerAttribute : PropertyAttribute
{
}
