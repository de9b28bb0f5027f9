/*
 * Active-object base subclass whose remote-method registration is deliberately empty.
 */
using FG.Common;
using UnityEngine;

public class LevelEditorCommonFaceArch : LevelEditorActiveObjectCommonBase
{
    protected override void RegisterRemoteMethods()
    {}
}
