using System.Collections.Generic;
using UnityEngine;
using Albenia.Framework;

/// <summary>
/// Sits on a group's root placeable object and keeps the placeable objects parented to it. A floor
/// group's first member is its floor piece, which stands for the whole group.
/// </summary>
[DisallowMultipleComponent]
public class LevelEditorGroup : MonoBehaviour
{
    private readonly List<LevelEditorPlaceableObject> _members = new List<LevelEditorPlaceableObject>();

    public List<LevelEditorPlaceableObject> Members => _members;

    /// <summary>
    /// The member that joined first (a floor group's floor piece), or null while the group is empty.
    /// </summary>
    public LevelEditorPlaceableObject GetMainPlaceableObject()
    {
        return _members.Count > 0 ? _members[0] : null;
    }

    public void OnObjectAddedToGroup(LevelEditorPlaceableObject member)
    {
        if (!_members.Contains(member))
        {
            _members.Add(member);
        }
    }

    public void OnObjectRemovedFromGroup(LevelEditorPlaceableObject member)
    {
        _members.Remove(member);
    }

    /// <summary>
    /// A floor group's root stands for its floor piece; any other object stands for itself.
    /// </summary>
    public static LevelEditorPlaceableObject FloorGroupMainOrSelf(LevelEditorPlaceableObject placeable)
    {
        if (placeable.IsNotNull() && placeable.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
        {
            LevelEditorGroup group = placeable.ObjectGroup;
            if (group.IsNotNull())
            {
                LevelEditorPlaceableObject main = group.GetMainPlaceableObject();
                if (main.IsNotNull())
                {
                    return main;
                }
            }
        }

        return placeable;
    }

    /// <summary>
    /// A member of a floor group stands for the group's root; any other object stands for itself.
    /// </summary>
    public static LevelEditorPlaceableObject FloorGroupRootOrSelf(LevelEditorPlaceableObject placeable)
    {
        if (placeable.IsNotNull())
        {
            LevelEditorPlaceableObject parent = placeable.ParentObject;
            if (parent.IsNotNull() && parent.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
            {
                return parent;
            }
        }

        return placeable;
    }
}

public static class LevelEditorGroupExtensions
{
    public static LevelEditorPlaceableObject FloorGroupMainOrSelf(this LevelEditorPlaceableObject placeable) => LevelEditorGroup.FloorGroupMainOrSelf(placeable);

    public static LevelEditorPlaceableObject FloorGroupRootOrSelf(this LevelEditorPlaceableObject placeable) => LevelEditorGroup.FloorGroupRootOrSelf(placeable);
}
