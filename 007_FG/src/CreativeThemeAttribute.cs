using UnityEngine;

/// <summary>
///     Marks a string field as holding the ID of a creative level theme, for the inspector to offer the themes.
/// </summary>
public class CreativeThemeAttribute : PropertyAttribute { }
