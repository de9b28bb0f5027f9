/*
 * Moves this object to the last sibling on every OnGUI call, so that it draws after its siblings.
 */
using Rewired;
using UnityEngine;

public class OnGUISetLastInHierarchy : MonoBehaviour
{
    void OnGUI ()
    {
        SetLastInHierarchy();
    }

    private void SetLastInHierarchy()
    {
        var siblingCount = transform.parent.childCount;
        transform.SetSiblingIndex(siblingCount - 1);
    }
}
