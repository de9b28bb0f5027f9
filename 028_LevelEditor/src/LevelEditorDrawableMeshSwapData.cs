/*
 * Holds per-mesh drawable settings (default size, shader scale locks, offsets and renderer and
 * collider references), exposed through read-only properties where a field is private. It also
 * keeps a list of snap points to update. UpdateMagnetismPositions walks that list in order. For
 * each entry with a snappable, it copies the target transform's position and optionally its
 * rotation, then overrides plane or bar sizes from the entry's size values.
 */
using System.Collections.Generic;
using UnityEngine;
using LevelEditor;
using Albenia.Framework;

public class LevelEditorDrawableMeshSwapData : MonoBehaviour
{
    [System.Serializable]
    public struct SnappableMoveChanges
    {
        public LevelEditorSnappableBase MagnetismObj;
        public Transform NewTransform;
        public bool UseTranformRotation;
        public float NewSizeFirstVar;
        public float NewSizeSecondVar;
    }

    [SerializeField] private Vector3 _defaultDrawableSize;

    public GameObject HeightScalingPivot;
    public Vector3 DefaultDrawableSize { get => _defaultDrawableSize; }
    public bool MeshShaderScaleXLocked = false;
    public bool MeshShaderScaleYLocked = false;
    public bool MeshShaderScaleZLocked = false;

    public bool UseCollider = true;

    [SerializeField] public bool UseHeightScalingPivot = true;
    public MeshCollider MeshCollider;
    public MeshRenderer MeshRenderer;
    public MeshFilter MeshFilter;
    [SerializeField] private Vector3 _painterDrawOffset = Vector3.zero;
    public Vector3 PainterDrawOffset { get => _painterDrawOffset; }
    [SerializeField] private Vector3 _boxColliderOffset = Vector3.zero;
    public Vector3 BoxColliderOffset { get => _boxColliderOffset; }
    [SerializeField] private Vector3 _boundsOffset = Vector3.zero;
    public Vector3 BoundsOffset { get => _boundsOffset; }
    [SerializeField] private Vector3 _wsUIOffset = Vector3.zero;
    public Vector3 WSUIOffset { get => _wsUIOffset; }
    [SerializeField] private Vector3 _outwardWSUIOffset = Vector3.zero;
    public Vector3 OutwardWSUIOffset { get => _outwardWSUIOffset; }

    /// <summary>
    /// Each entry pairs a snappable with its target transform and the sizes to apply.
    /// </summary>
    [SerializeField] private List<SnappableMoveChanges> _magnetismObjects = new List<SnappableMoveChanges>();

    public void UpdateMagnetismPositions()
    {
        for (int i = 0, imax = _magnetismObjects.Count; i < imax; i++)
        {
            // The struct is copied, but MagnetismObj and NewTransform are references, so the
            // writes below still reach the scene objects.
            SnappableMoveChanges changes = _magnetismObjects[i];
            if (changes.MagnetismObj.IsNotNull())
            {
                if (changes.NewTransform.IsNotNull())
                {
                    changes.MagnetismObj.transform.position = changes.NewTransform.position;
                    if (changes.UseTranformRotation)
                    {
                        changes.MagnetismObj.transform.rotation = changes.NewTransform.rotation;
                    }
                }
                
                if (changes.MagnetismObj is LevelEditorSnappablePlane plane)
                {
                    // A negative size value means keep the current one, for example -1 leaves
                    // Width unchanged while 0 sets it to 0.
                    plane.Width = (changes.NewSizeFirstVar >= 0f) ? changes.NewSizeFirstVar : plane.Width;
                    plane.Height = (changes.NewSizeSecondVar >= 0f) ? changes.NewSizeSecondVar : plane.Height;
                }

                if (changes.MagnetismObj is LevelEditorSnappableBar bar)
                {
                    // A bar uses only the first size value; NewSizeSecondVar is ignored here.
                    bar.Length = (changes.NewSizeFirstVar >= 0f) ? changes.NewSizeFirstVar : bar.Length;
                }
            }
        }
    }
}
