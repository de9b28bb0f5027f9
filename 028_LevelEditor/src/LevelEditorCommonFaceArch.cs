using FG.Common.FaceArch;
using FG.Common;
using TMPro;
using UnityEngine;

/// <summary>
/// Registers no remote methods.
/// </summary>
public class LevelEditorCommonFaceArch : LevelEditorActiveObjectCommonBase
{
    protected override void RegisterRemoteMethods()
    {}
}
