/*
 * A ScriptableObject asset that holds a float value and can be created from the asset menu.
 */
namespace LevelEditor.Runtime.ScriptableObjects
{
    using Albenia.Framework.ScriptableObjects.Variable;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Variables/FloatVariable", fileName = "FloatVariable")]
    public class FloatVariable : ScriptableObjectVariable<float> { }
}
