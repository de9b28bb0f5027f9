/*
 * Pachinko pillar that registers no remote methods beyond its common base.
 */
using UnityEngine;

public class LevelEditorCommonPachinkoPillar : LevelEditorActiveObjectCommonBase
{
    protected override void RegisterRemoteMethods()
    {
    }
}
