namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    /// <summary>
    /// Asset holding the carousel entry (placeable object data) in focus, so it can be shared between objects.
    /// </summary>
    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/PlaceableObjectDataVariable", fileName = "PlaceableObjectDataVariable")]
    public class PlaceableObjectDataVariable : ScriptableObjectVariable<TreeView.VariantTreeElement> { }
}
