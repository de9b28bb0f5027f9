/*
 * Adds nothing to its common active-object base and registers no remote methods.
 */
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;
using Object = UnityEngine.Object;

public class LevelEditorCommonRainbow :  LevelEditorActiveObjectCommonBase
{
    protected override void RegisterRemoteMethods()
    {
    }
}
