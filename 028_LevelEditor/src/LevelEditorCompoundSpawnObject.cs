/*
 * Holds public lists of the renderers, colliders, rigidbodies and active objects of a compound
 * spawned object. Each list starts empty, and derived classes add more references.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelEditorCompoundSpawnObject : MonoBehaviour
{
    #region PUBLIC

    [Header("Compound Spawn Objects")]
    public List<MeshRenderer> Renderers = new List<MeshRenderer>();
    public List<LevelEditorBaseObjectCollider> Colliders = new List<LevelEditorBaseObjectCollider>();
    public List<Rigidbody> RigidBodies = new List<Rigidbody>();
    public List<LevelEditorActiveObjectBase> ActiveObjects = new List<LevelEditorActiveObjectBase>();

    #endregion PUBLIC
}
