/*
 * Abstract root of level-editor active objects. It exposes serialized static-geometry and
 * LOD-target references and a StartActiveObject that does nothing until subclasses override it.
 */
#pragma warning disable 1591

using FG.Common;
using FG.Common.Network;
using UnityEngine;

public abstract class LevelEditorActiveObjectCommonBase : RMIBehaviour
{
    [SerializeField] private GameObject[] _staticGeometry;
    [SerializeField] private GameObject _multiplayLodToObject;
    public bool SkipObstacleConversion;

    public GameObject[] StaticGeometry => _staticGeometry;
    public GameObject MultiplayLodToObject => _multiplayLodToObject;

    public virtual void StartActiveObject(bool newState)
    {

    }
}
