/*
 * Adds references to a breakable tile, a falling platform and a multiplayer starting position.
 * Each is null until assigned.
 */
using FG.Common;
using UnityEngine;

public class LevelEditorBreakableStartTileObject : LevelEditorCompoundSpawnObject
{
  [Header("Compound Start Tile Object")]
  public LevelEditorBreakableTile BreakableTileComp = null;
  public Levels.FloorFall.FloorFall_FallingPlatform FallingPlatformComp = null;
  public MultiplayerStartingPosition StartPosition = null;
}
