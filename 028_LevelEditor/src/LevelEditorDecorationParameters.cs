/*
 * Replaces the mesh of the mesh filter it is given with the mesh passed in.
 */
using UnityEngine;
public class LevelEditorDecorationParameters : MonoBehaviour, IParameterMeshSwapResponder
{
    public void SetMesh(MeshFilter meshFilter, Mesh mesh)
    {
        meshFilter.mesh = mesh;
    }
}
