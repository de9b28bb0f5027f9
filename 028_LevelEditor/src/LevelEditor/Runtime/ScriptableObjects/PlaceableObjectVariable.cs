namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    /// <summary>
    /// Asset holding a placed object, so it can be shared between objects.
    /// </summary>
    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/PlaceableObjectVariable", fileName = "PlaceableObjectVariable")]
    public class PlaceableObjectVariable : ScriptableObjectVariable<global::LevelEditorPlaceableObject> { }
}
