using System;
using FG.Common;
using LevelEditor;
using MIVAREX.Utility;
using ScriptableObjects;
using UnityEngine;
using Albenia;
using Albenia.Framework;

/// <summary>
/// Base class that all level editor drawable objects should inherit from.
/// Provides functionality for:
/// - Grouping this object with the object it is attached to
/// - Ungrouping and restoring a previous grouping
/// - Managing visual indicators (outlines)
/// </summary>
public class LevelEditorDrawableBase : MonoBehaviour
{
    public const string DrawableObjectTag = "OnFloorObject";

    private LevelEditorPlaceableObject _placeableObject; // Cached reference to this object's placeable data component
    private LevelEditorObjectCollider _groupedWithCollider;
    private bool _ungrouped = false;

    /// <summary>
    /// Cached PlaceableObject so we don't have to use GetComponent multiple times
    /// NEVER TOUCH THIS FROM BELOW IN THE STACK - ONLY USE AS AN ACCESSOR
    /// </summary>
    protected LevelEditorPlaceableObject PlaceableObject
    {
        get
        {
            if (Helpers.IsNull(_placeableObject))
            {
                CacheComponents();
            }
            return _placeableObject;
        }
    }

    /// <summary>
    /// Searches for the LevelEditorPlaceableObject component on this object, or on its root if not found.
    /// </summary>
    private void CacheComponents()
    {
        _placeableObject = transform.GetComponent<LevelEditorPlaceableObject>();

        // If it's null, then we're likely on a wall that's attached to the tile below, so get placable object from root
        if (Helpers.IsNull(_placeableObject))
            _placeableObject = transform.root.GetComponent<LevelEditorPlaceableObject>();
    }

    public LevelEditorDrawableData DrawableAttachedTo { get; private set; } = null;

    /// <summary>
    /// Establishes a parent-child relationship between this object and the object collider, applies visual effects, and ensures no double-parenting occurs.
    /// </summary>
    /// <param name="objectCollider">The object collider we're linking to.</param>
    protected virtual void LinkObjects(LevelEditorObjectCollider objectCollider)
    {
        LevelEditorPlaceableObject attachedPlaceableObject = objectCollider.GetAttachedPlaceableObject();
        LevelEditorPlaceableObject childPlaceableObject = PlaceableObject;

        // Only link if the objects are not already properly connected
        if (attachedPlaceableObject.ParentObject != childPlaceableObject.ParentObject ||
            Helpers.IsNull(childPlaceableObject.ParentObject))
        {
            // Link to existing grouped object on collider
            if (Helpers.IsNotNull(attachedPlaceableObject.ParentObject))
            {
                // Preserve the child's local rotation but if the parent is rotated, the visual result will be different
                childPlaceableObject.transform.parent = attachedPlaceableObject.ParentObject.transform;
                // Only the yaw survives; any pitch or roll left from the old parent is dropped so
                // the child stays upright on the group.
                childPlaceableObject.transform.localRotation = Quaternion.Euler(0, childPlaceableObject.transform.localEulerAngles.y, 0);
                childPlaceableObject.RotationData.CurrentRotation = childPlaceableObject.transform.localEulerAngles;
                childPlaceableObject.ParentObject = attachedPlaceableObject.ParentObject;
            
            }
            // Else, it's the first time linking these objects, so group the drawables together
            else
            {
                // try to get the group from currently loaded params
                GameObject newWrapperObj = LevelIO.GetGameObject(LevelEditorRecordChanges.groupGuid);
                // True when the group was found among loaded objects, meaning its properties came
                // from saved data and it only needs activating.
                bool newWrapper = true; // whether we need to initialize the group or not in it's due course

                if (Helpers.IsNull(newWrapperObj))
                { // we're not reading from parameters, so we need to initialize the object ourselves
                    // A fresh group from the prefab; newWrapper goes false so the saved-group
                    // activation below is skipped.
                    newWrapperObj = Instantiate(LevelEditorManager.Instance.GroupPrefab);
                    newWrapper = false;
                }

                // The group sits at the floor piece's position but takes the collider's rotation,
                // so children get local rotations relative to that collider.
                newWrapperObj.transform.SetPositionAndRotation(attachedPlaceableObject.transform.position, objectCollider.transform.rotation);
                LevelEditorPlaceableObject parentPlaceableObject = newWrapperObj.GetComponent<LevelEditorPlaceableObject>();
                parentPlaceableObject.ObjectGroupType = LevelEditorPlaceableObject.GroupType.FloorGroup;

                // The floor piece joins the group first and records its local rotation, so its
                // stored rotation is relative to the group, not the world.
                attachedPlaceableObject.transform.parent = newWrapperObj.transform;
                attachedPlaceableObject.ParentObject = parentPlaceableObject;
                attachedPlaceableObject.RotationData.CurrentRotation = attachedPlaceableObject.transform.localEulerAngles;
                childPlaceableObject.transform.parent = newWrapperObj.transform;
                childPlaceableObject.transform.localRotation = Quaternion.Euler(0, childPlaceableObject.transform.localEulerAngles.y, 0);
                childPlaceableObject.RotationData.CurrentRotation = childPlaceableObject.transform.localEulerAngles;
                childPlaceableObject.ParentObject = parentPlaceableObject;

                if (newWrapper)
                {
                    newWrapperObj.SetActive(true);
                }
                else if (LevelEditorRecordChanges.groupGuid != Guid.Empty)
                {
                    // If we already have a group to read from, we assume the properties to this object
                    // were set when reading from params, so we can just set up the guid to match
                    parentPlaceableObject.SetGuid(LevelEditorRecordChanges.groupGuid);
                }

                LevelEditorManager.Instance.RegisterObject(parentPlaceableObject, true, true, true);
            }

            DrawableAttachedTo = attachedPlaceableObject.DrawableData;

            // After an ungroup the first collider is kept, so RevertUngroup can restore the
            // original grouping rather than a later one.
            if (!_ungrouped)
                _groupedWithCollider = objectCollider;
            
            // Only apply visual effects if we're in the level editor
            if (ShouldOutline())
            {
                childPlaceableObject.SetOutlined(true, LevelEditorOutlineManager.Instance.ColorInHandAndValid, true);
            }
        }
    }

    /// <summary>
    /// Severs the parent-child relationship with any linked wall or gridmap ground, cleaning up visual effects and preserving other child objects.
    /// </summary>
    public virtual void UnlinkObject()
    {
        LevelEditorPlaceableObject childPlaceableObject = PlaceableObject;
        LevelEditorPlaceableObject parentPlaceableObject = childPlaceableObject.ParentObject;
        
        if (Helpers.IsNotNull(parentPlaceableObject))
        {
            // Remove visual effects from the parent but do not remove the outlined effect from the WallItem
            if (ShouldOutline())
            {
                    parentPlaceableObject.SetOutlined(false, LevelEditorOutlineManager.Instance.ColorInHandAndInvalid, true);
                    childPlaceableObject.SetOutlined(true, LevelEditorOutlineManager.Instance.ColorInHandAndInvalid, false);
            }

            // Parent has more than 2 children, standard operation - just take this child object out of the group
            if (parentPlaceableObject.transform.childCount > 2)
            {
                childPlaceableObject.transform.parent = null;
                childPlaceableObject.ParentObject = null;
            }
            else
            {
                // Two children or fewer: the group would be left with one piece, so every child is
                // released and the group is dissolved.
                for (int i = 0; i < parentPlaceableObject.transform.childCount; i++)
                {
                    Transform child = parentPlaceableObject.transform.GetChild(i);
                    if (Helpers.IsNotNull(child) && child.TryGetComponent(out LevelEditorPlaceableObject so))
                    {
                        so.ParentObject = null;
                    }
                }

                // The main object is taken before DetachChildren, while it is still reachable
                // through the group.
                LevelEditorPlaceableObject mainPlaceableObject = parentPlaceableObject.ObjectGroup.GetMainPlaceableObject();

                parentPlaceableObject.transform.DetachChildren();

                // Once detached, the main object's world rotation becomes its stored rotation,
                // since it no longer has a group parent.
                PlaceableObjectRotationHandler.SetRotation(mainPlaceableObject.RotationData,
                    mainPlaceableObject.transform.eulerAngles, true);

                // The group is no longer needed
                LevelEditorManager.Instance.DisableObject(parentPlaceableObject, false, false, false);
            }

            // Set even when the group survives, so HasBeenUngrouped reports any unlink that
            // actually happened.
            _ungrouped = true;

            // Delete since we're no longer using it
            parentPlaceableObject.ResetGroupedObjects();
        }
    }

    /// <summary>
    /// For documentation, see RevertUngroup()
    /// </summary>
    public bool HasBeenUngrouped()
    {
        return _ungrouped;
    }
    
    public void ClearUngrouped()
    {
        _ungrouped = false;
    }

    /// <summary>
    /// Restores the grouping held before the last ungroup: unlinks from any current group, then
    /// links again with the first recorded collider.
    /// </summary>
    public void RevertUngroup()
    {
        if (Helpers.IsNull(_groupedWithCollider))
        {
            GDbg.DebugLogError($"RevertUngroup() called on {name} but _groupedWithCollider is null.");
            return;
        }

        if (Helpers.IsNotNull(PlaceableObject.ParentObject))
            UnlinkObject();
        
        LinkObjects(_groupedWithCollider);
        
        _ungrouped = false;
    }
    
    /// <summary>
    /// Outlines are only drawn inside the level editor, and never while a multi-selection is being
    /// deleted in wall deletion mode.
    /// </summary>
    protected bool ShouldOutline()
    {
        if (!Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInLevelEditor)
            return false;

        // Check if group deletion is currently happening on the scene
        LevelEditorMultiSelectionHandler multiSelector = LevelEditorManager.Instance.GetMultiselectHandler();

        return !(Helpers.IsNotNull(multiSelector) && multiSelector.GetSelectionCount() > 0 && multiSelector.WallDeletionMode);
    }
}
