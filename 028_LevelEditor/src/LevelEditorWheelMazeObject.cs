/*
 * Adds a list of rotators and a configuration reference to the compound spawn object's lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelEditorWheelMazeObject : LevelEditorCompoundSpawnObject
{
    [Header("Wheelmaze Compound")]
    public List<LevelEditorCommonRotator> Rotators = new List<LevelEditorCommonRotator>();
    public LevelEditorObjectConfiguration Config = null;
}
