using System.Collections.Generic;
using MIVAREX.Managers;
using MIVAREX.Utility;
using UnityEngine;
using FG.Common;
using FG.Common.LevelEditor;
using FG.Common.Utils;
using BrisaRa;
using Albenia.Framework;

/// <summary>
/// Shared base that spawns sub-objects, finalises them into the placeable, and tears down editor
/// state before regeneration.
/// </summary>
public class CompoundObjectBase : LevelEditorActiveObjectBase
{
    public enum GenerateHint
    {
        Full,   // A full initial physical setup
        Soft,   // A setup that can be toggled as much as possible without creating new geometry
        Partial // A setup that can be used for finalising; only minimal adjustments
    }

    protected LevelEditorGroup _group;

    protected List<Renderer> _rendererArr = new List<Renderer>();
    protected List<Rigidbody> _rigidBodyArr = new List<Rigidbody>();
    protected List<Collider> _colliderArr = new List<Collider>();
    protected List<LevelEditorActiveObjectBase> _activeObjectArr = new List<LevelEditorActiveObjectBase>();
    private bool _highlightOnFinalise = false;

    /// <summary>
    /// The generate step utilising the updated layer structure.
    /// </summary>
    public virtual bool Generate(GenerateHint hint)
    {
        return true;
    }

    /// <summary>
    /// The step that finalises the object into something usable in game.
    /// </summary>
    public void FinaliseObject(GameObject go, IReadOnlyList<LevelEditorTransmitter> relinkTransmitterList = null, bool filterRendererList = false, bool filterColliderList = false)
    {
        // Finalising is skipped entirely when no placeable object is cached or found on this
        // object.
        if (_placeableObject.IsNotNull() || TryGetComponent(out _placeableObject))
        {
            List<Renderer> rendererList = null;
            if (filterRendererList)
            {
                rendererList = new List<Renderer>(_rendererArr);
                // Filtering works on a copy, so the cached lists keep hidden pieces for later
                // toggles.
                rendererList.RemoveAll(r => !r.gameObject.activeInHierarchy);
            }
            SetOutlineRenderers(_placeableObject, filterRendererList ? rendererList : _rendererArr);
            _placeableObject.SetLevelEditorRenderers(filterRendererList ? rendererList : _rendererArr);
            _placeableObject.AddToShadowCache(filterRendererList ? rendererList : _rendererArr);

            List<Collider> colliderList = null;
            if (filterColliderList)
            {
                colliderList = new List<Collider>(_colliderArr);
                // Disabled colliders are dropped along with those on inactive objects.
                colliderList.RemoveAll(c => !c.gameObject.activeInHierarchy || (c.enabled == false));
            }
            _placeableObject.ProcessColliders(filterColliderList ? colliderList : _colliderArr);
            // Registration happens after processing, so the colliders that were just set are the
            // ones registered.
            LevelEditorPlaceableObject.RegisterAllCollidersForPlaceable(_placeableObject);
            _placeableObject.CorrectColliders();

            // Restores a hover outline that TearDownGeneratedObjects found active before teardown.
            if (_highlightOnFinalise)
            {
                LevelEditorOutlineManager levelEditorOutlineManager = LevelEditorOutlineManager.Instance;
                if (levelEditorOutlineManager.IsNotNull())
                {
                    levelEditorOutlineManager.EnableOutline(true, LevelEditorOutlineManager.Instance.ColorHover, go, _placeableObject.OutlineRenderers);
                }
            }
            if (_placeableObject.Helper.IsNotNull())
            {
                _placeableObject.Helper.LocateSnappableComponents();
            }
            if (!_activeObjectArr.IsNullOrEmpty())
            {
                for (int i = 0, sizei = _activeObjectArr.Count; i < sizei; ++i)
                {
                    // Generated active objects are pointed at this compound's placeable so that
                    // transmitters relink to it.
                    _activeObjectArr[i]._placeableObject = _placeableObject;
                }
            }
            if (relinkTransmitterList.IsNotNull())
            {
                _placeableObject.RelinkTransmitters(relinkTransmitterList, _activeObjectArr);
            }

            _placeableObject.OnApplicationStateChanged();
        }
    }

    protected virtual void SetOutlineRenderers(LevelEditorPlaceableObject po, List<Renderer> renderersToUse = null)
    {
        if (renderersToUse == null)
        {
            po.CacheOutlineRenderersNoWalls();
        }
        else
        {
            po.CacheOutlineRenderersNoWalls(renderersToUse);
        }
    }

    public virtual void TearDownGeneratedObjects()
    {
        LevelEditorPlaceableObject po = GetComponent<LevelEditorPlaceableObject>();
        if (po.IsNotNull())
        {
            LevelEditorOutlineManager levelEditorOutlineManager = LevelEditorOutlineManager.Instance;
            if (levelEditorOutlineManager.IsNotNull() && po.OutlineRenderers.Length != 0)
            {
                // Remembered here so FinaliseObject can turn the outline back on after the
                // regeneration.
                _highlightOnFinalise = levelEditorOutlineManager.IsOutlineEnabled(po.gameObject, out _);
                levelEditorOutlineManager.EnableOutline(false, default, po.gameObject, po.OutlineRenderers);
            }

            LevelEditorPlaceableObject.UnregisterAllCollidersFromPlaceable(po);
            po.ClearOutlines();
            po.ClearLevelEditorRenderers();
            po.ClearLevelEditorObjectColliders();
        }
    }

    protected virtual GameObject SpawnSubObject(GameObject obj, Transform parentObj, Vector3 localPos, int childToRotate, Quaternion rot, Vector3 additionalForwardOffset, ref bool success)
    {
        GameObject compoundObjInstance = Instantiate(obj);

        if (compoundObjInstance.IsNotNull())
        {
            Transform transform = compoundObjInstance.transform;
            transform.parent = parentObj;
            transform.localPosition = localPos;

            // Rotation is built from the group, then the placeable, then the given rot, so pieces
            // follow the compound's orientation.
            Quaternion groupRotatation = _group == null ? Quaternion.identity : _group.transform.localRotation;

            // A non-negative index rotates only that child, and the spawned root keeps its
            // rotation.
            if (childToRotate >= 0)
            {
                transform.GetChild(childToRotate).localRotation = groupRotatation * _placeableObject.transform.localRotation * rot;
            }
            else
            {
                transform.localRotation = groupRotatation * _placeableObject.transform.localRotation * rot;
            }

            // The offset is added in world space after parenting and local placement.
            transform.position = transform.position.FastAdd(additionalForwardOffset);
        }
        else
        {
            // Reports failure only through the ref flag; the flag is never set back to true.
            success = false;
        }

        return compoundObjInstance;
    }
}
