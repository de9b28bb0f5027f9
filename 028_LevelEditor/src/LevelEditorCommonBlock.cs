/*
 * Level editor block that registers no remote methods beyond its common base.
 */
using FG.Common;

public class LevelEditorCommonBlock : LevelEditorActiveObjectCommonBase
{
    protected override void RegisterRemoteMethods()
    {
    }
}
