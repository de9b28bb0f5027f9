/*
 * Asset holding a single string, DisplayNameID, and no behaviour.
 */
using UnityEngine;

public class ThemeOption : ScriptableObject
{
    public string DisplayNameID;
}
