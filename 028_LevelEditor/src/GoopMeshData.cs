/*
 * Serializable pairing of a mesh renderer with flags that swap and invert its axes.
 */
using UnityEngine;

[System.Serializable]
public struct GoopMeshData
{
    public MeshRenderer Mesh;
    [Tooltip("Flip X with Z")]
    public bool FlipDirecitons;
    public bool InvertFirstDir;
    public bool InvertSecondDir;
}
