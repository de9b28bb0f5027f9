/*
 * Small Transform helpers that reparent only when the parent actually changes, and that count
 * siblings or children while ignoring those inactive in the hierarchy.
 */
using UnityEngine;

public static class TransformUtils
{
    public static void SetParentIfDifferent(Transform current, Transform newParent, bool worldPositionStays = true)
    {
        if (current.parent == newParent)
        {
            return;
        }
        current.SetParent(newParent, worldPositionStays);
    }

    /// <summary>
    /// Subtracts the number of inactive siblings before this transform from its raw sibling index,
    /// stopping the scan once the transform is found. Example: children A (inactive), B (active), C
    /// (current) give 2 minus 1, so 1. Requires a parent.
    /// </summary>
    public static int GetSiblingIndexWithoutCountDisabled(this Transform current)
    {
        var disabledItemsBeforeCurrentIndex = 0;
        var foundCurrent = false;

        for (int i = 0; !foundCurrent && i < current.parent.childCount; i++)
        {
            var childAtI = current.parent.GetChild(i);

            if (childAtI == current)
            {
                foundCurrent = true;
            }
            else
            {
                // activeInHierarchy is used, so under an inactive parent every sibling counts as
                // disabled.
                if (!childAtI.gameObject.activeInHierarchy)
                {
                    disabledItemsBeforeCurrentIndex++;
                }
            }
        }

        return current.GetSiblingIndex() - disabledItemsBeforeCurrentIndex;
    }

    public static int GetChildCountWithoutCountDisabled(this Transform current)
    {
        var disabledItems = 0;
        int count = current.childCount;

        for (int i = 0; i < count; i++)
        {
            var childAtI = current.GetChild(i);

            if (!childAtI.gameObject.activeInHierarchy)
            {
                disabledItems++;
            }
        }

        return count - disabledItems;
    }
}
