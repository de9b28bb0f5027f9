namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    /// <summary>
    /// Asset holding a set of placed objects, so it can be shared between objects.
    /// </summary>
    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/PlaceableObjectArrayVariable", fileName = "PlaceableObjectArrayVariable")]
    public class PlaceableObjectArrayVariable : ScriptableObjectVariable<global::LevelEditorPlaceableObject[]> { }
}
