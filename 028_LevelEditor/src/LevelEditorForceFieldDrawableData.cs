/*
 * Lets a level-editor drawable surface resize a COMMON_Forcefield: the size set in the editor goes
 * through Abs and is passed on as the field's length from x and depth from z. The other surface
 * callbacks do nothing, the magnetism offset is zero, and the components are always reported
 * valid.
 */
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using UnityEngine;
using Levels.Obstacles;


public class LevelEditorForceFieldDrawableData : MonoBehaviour, ILevelEditorDrawableSurface, ILevelEditorOnlyComponent
{
    [SerializeField] private COMMON_Forcefield _commonForcefield;

    public bool ComponentsValid()
    {
        return true;
    }

    public float GetTopMagnetismOffset()
    {
        return 0.0f;
    }

    public void SetUnseparatedSize(Vector3 unseparatedSize)
    {
        if (_commonForcefield.IsNotNull())
        {
            unseparatedSize = unseparatedSize.Abs();
            _commonForcefield.UpdateForcefieldLength(unseparatedSize.x);
            _commonForcefield.UpdateForcefieldDepth(unseparatedSize.z);
        }
    }

    public void Initialize(LevelEditorPlaceableObject lepo)
    {

    }

    public void OnObjectTilted(LevelEditorPlaceableObject lepo, Vector3 shaderScale)
    {

    }

    public void ScaleSecondaryColliders(Vector3 newSize, Vector3 shaderScale)
    {

    }

    public void UpdateSharedMeshbounds(Vector3 newSize)
    {

    }
}
