/*
 * An asset holding extra element entries that are appended after the modes or themes built from
 * game data.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Element Dummy Data", menuName = "Albenia/Scriptable Objects/Round Theme Dummy Data")]
public class LevelEditorThemeRoundSelectDummyData : ScriptableObject
{
    public List<LevelEditorCreateElementData> DummyData;
}
