namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    /// <summary>
    /// Asset holding a world-space UI element, so it can be shared between objects.
    /// </summary>
    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/WorldSpaceUIVariable", fileName = "WorldSpaceUIVariable")]
    public class WorldSpaceUIVariable : ScriptableObjectVariable<global::LevelEditorWorldSpaceUI> { }
}
