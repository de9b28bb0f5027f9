using MIVAREX.Utility;

/// <summary>
/// Takes back the gizmos shown on placed objects: for one object when it is removed, for all of them when
/// the level is tested.
/// </summary>
public class LevelEditorGizmoManager : Singleton<LevelEditorGizmoManager>
{
    public void ReturnAllGizmosForObject(LevelEditorHelper helper)
    {
        helper.HideGizmosForObject();
    }

    public void ReturnAllGizmos()
    {
        foreach (LevelEditorHelper helper in FindObjectsOfType<LevelEditorHelper>())
        {
            ReturnAllGizmosForObject(helper);
        }
    }
}
