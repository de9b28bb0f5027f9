/*
 * Rainbow arch that registers no remote methods beyond its common base.
 */
using UnityEngine;

public class LevelEditorCommonRainbowArch : LevelEditorActiveObjectCommonBase
{
    protected override void RegisterRemoteMethods()
    {
    }
}
