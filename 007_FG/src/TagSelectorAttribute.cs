/*
 * A property attribute with a flag for choosing the default tag field drawer.
 */
using UnityEngine;

public class TagSelectorAttribute : PropertyAttribute
{
    public bool UseDefaultTagFieldDrawer = false;
}
