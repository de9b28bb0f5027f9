/*
 * Uses the generic obstacle wrapper for PressurePlate without adding anything.
 */
using FG.Common.LevelEditor.Serialization;
using Levels.Obstacles;
using UnityEngine;

public class LevelEditorPressurePlateWrapper : LevelEditorObstacleWrapper<PressurePlate>
{

}
